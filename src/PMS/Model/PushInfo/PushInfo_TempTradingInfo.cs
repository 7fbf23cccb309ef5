/*
 * Holds one parking-lock trading record from the TempTradingInfo table for pushing to a platform,
 * with entry, payment and exit times, amounts and state flags.
 */
using System;

namespace PMS.Model.PushInfo
{
    /// <summary>
    /// 车位锁交易记录（TempTradingInfo 表）
    /// </summary>
    public class PushInfo_TempTradingInfo
    {
        public string TradingInfoID { get; set; }
        public string ParkID { get; set; }
        public string ParkLockNum { get; set; }
        public DateTime? InTm { get; set; }
        public DateTime? PayTm { get; set; }
        public DateTime? OutTm { get; set; }
        /// <summary>
        /// 停留时长（分钟）
        /// </summary>
        public int LeaveTm { get; set; }
        /// <summary>
        /// ShouldPay, RealPay and OddChange are non-nullable decimals, unlike the amounts in the
        /// vehicle records, so each is 0 when unset.
        /// </summary>
        public decimal ShouldPay { get; set; }
        public decimal RealPay { get; set; }
        public decimal OddChange { get; set; }
        public string PayAddress { get; set; }
        public string PayMode { get; set; }
        public string PayUser { get; set; }
        /// <summary>
        /// PayState, DealTag and StatTag are plain ints, 0 when unset.
        /// </summary>
        public int PayState { get; set; }
        public int DealTag { get; set; }
        public int StatTag { get; set; }
        public string Remark { get; set; }
        public string AddMsg1 { get; set; }
        public string AddMsg2 { get; set; }
        public string DiscountID { get; set; }
        public decimal Allpay { get; set; }
        public int IsChecked { get; set; }
    }
}
