/*
 * Parking-lock transaction upload for SPT, targeted at SR2. Request records one charge at a lock:
 * in, pay and out times, stay length, should-pay, real-pay and change, where and how payment was
 * made and who paid, pay state, deal and stat tags, remarks, three extra messages, a discount id,
 * allpay and a checked flag.
 */
using System;

namespace PMS.Model.ThirdService.SPT
{
    /// <summary>
    /// 车位锁交易信息上传
    /// </summary>
    public class uploadTradingInfo : InfoBase_SPT
    {
        public class Request
        {
            public string TradingInfoID { get; set; }
            public string ParkID { get; set; }
            public string ParkLockNum { get; set; }
            /// <summary>
            /// InTm, PayTm and OutTm cannot be null, so an unpaid record (PayState 0) still carries
            /// a PayTm value, DateTime.MinValue unless one is assigned.
            /// </summary>
            public DateTime InTm { get; set; }
            public DateTime PayTm { get; set; }
            public DateTime OutTm { get; set; }
            public int LeaveTm { get; set; }
            public decimal ShouldPay { get; set; }
            public decimal RealPay { get; set; }
            public decimal OddChange { get; set; }
            public string PayAddress { get; set; }
            public string PayMode { get; set; }
            public string PayUser { get; set; }
            /// <summary>
            /// 0未付款，1已付款，2已结算
            /// </summary>
            public int PayState { get; set; }
            public int DealTag { get; set; }
            public int StatTag { get; set; }
            public string Remark { get; set; }
            public string AddMsg1 { get; set; }
            public string AddMsg2 { get; set; }
            public string AddMsg3 { get; set; }
            public string DiscountID { get; set; }
            public decimal allpay { get; set; }
            public int IsChecked { get; set; }
        }
    }
}
