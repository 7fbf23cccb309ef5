/*
 * One temporary vehicle visit. It holds the entry and exit plates, times, pictures and devices,
 * the dealTag state and stay minutes, should-pay and real-pay, and the discount as amount and as
 * minutes. It also holds pay time, payTag, paying PC, the order number in remarks, and the latest
 * leave time in deadline.
 */
using System;

namespace PMS.Model.parkCharges
{
    /// <summary>
    /// 临时车进出记录（TmpCdInOutInfoTemp 表）
    /// </summary>
    public class TmpCdInOutInfoTemp
    {
        public string serialNum { get; set; }
        public string cd_id { get; set; }
        public string inCarNo { get; set; }
        public string outCarNo { get; set; }
        public DateTime inTm { get; set; }
        public DateTime outTm { get; set; }
        public string inPic { get; set; }
        public string outPic { get; set; }
        public string inDevAdr { get; set; }
        public string outDevAdr { get; set; }
        /// <summary>
        /// 0 在场，1 已出场
        /// </summary>
        public int dealTag { get; set; }
        /// <summary>
        /// 停留时长（分钟）
        /// </summary>
        public int leaveTm { get; set; }
        public decimal shouldPay { get; set; }
        public decimal realPay { get; set; }
        /// <summary>
        /// 优惠金额
        /// </summary>
        public decimal ptickets { get; set; }
        /// <summary>
        /// 优惠时长（分钟）
        /// </summary>
        public decimal other { get; set; }
        /// <summary>
        /// payTm cannot be null, so a vehicle still inside (dealTag 0) carries a default pay time
        /// unless one is assigned.
        /// </summary>
        public DateTime payTm { get; set; }
        /// <summary>
        /// 缴费方式，8 为线上支付
        /// </summary>
        public int payTag { get; set; }
        public string payPcAdr { get; set; }
        /// <summary>
        /// 订单号
        /// </summary>
        public string remarks { get; set; }
        /// <summary>
        /// 缴费后最迟离场时间
        /// </summary>
        public DateTime deadline { get; set; }
    }
}
