/*
 * Monthly card top-up record. dealStyle tells a new card from a renewal. The record also holds the
 * card id, cashier, time, paying PC address, should-pay and real-pay as floats, and PresentPay
 * with the days added.
 */
using System;

namespace PMS.Model.businessSetting
{
    /// <summary>
    /// 月卡充值（新增/续费）记录
    /// </summary>
    public class MonCdAddMonInfoTemp
    {
        /// <summary>
        /// 0 新增，1 续费
        /// </summary>
        public int dealStyle { get; set; }
        public string cdId { get; set; }
        public string cashierCode { get; set; }
        public DateTime doTm { get; set; }
        public string payPcAdr { get; set; }
        public float shouldPay { get; set; }
        public float realPay { get; set; }
        /// <summary>
        /// 充值天数
        /// </summary>
        public int PresentPay { get; set; }
    }
}
