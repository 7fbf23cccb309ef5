/*
 * Holds one monthly-card vehicle's entry and exit, read from the MonCdInOutInfoTemp table, for
 * pushing to a platform. Most fields are nullable, so a vehicle still inside (dealTag 0) can carry
 * no exit data.
 */
using System;

namespace PMS.Model.PushInfo
{
    /// <summary>
    /// 推送用月卡车进出记录（MonCdInOutInfoTemp 表）
    /// </summary>
    public class PushInfo_MonCdInOutInfoTemp
    {
        public string ParkID { get; set; }
        public string serialNum { get; set; }
        public string cdId { get; set; }
        /// <summary>
        /// Entry and exit plates are kept apart, so a plate read differently at exit keeps both
        /// values.
        /// </summary>
        public string inCarNo { get; set; }
        public string outCarNo { get; set; }
        public DateTime? inTm { get; set; }
        public DateTime? outTm { get; set; }
        public string inPic { get; set; }
        public string outPic { get; set; }
        public string inDevAdr { get; set; }
        public string outDevAdr { get; set; }
        public string outUserCode { get; set; }
        /// <summary>
        /// 停留时长（分钟）
        /// </summary>
        public int? leaveTm { get; set; }
        /// <summary>
        /// Nullable decimals, whereas OutInfo sends integer amounts in fen.
        /// </summary>
        public decimal? shouldPay { get; set; }
        public decimal? realPay { get; set; }
        /// <summary>
        /// 0 在场，1 已出场
        /// </summary>
        public int? dealTag { get; set; }
        /// <summary>
        /// 剩余车位
        /// </summary>
        public int? RemainSpace { get; set; }
    }
}
