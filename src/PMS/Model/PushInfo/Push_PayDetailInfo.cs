/*
 * Holds one payment detail from the AddMonToTmpDealTemp table for pushing. Amounts and time are
 * non-nullable here, unlike the matching nullable fields in AddMonToTmpDealTemp.
 */
using System;

namespace PMS.Model.PushInfo
{
    /// <summary>
    /// 推送用缴费明细（AddMonToTmpDealTemp 表）
    /// </summary>
    public class Push_PayDetailInfo
    {
        public string ParkID { get; set; }
        public string cd_id { get; set; }
        /// <summary>
        /// Non-nullable, so an unset amount reads as 0.
        /// </summary>
        public decimal addMonLater { get; set; }
        public decimal addMonReal { get; set; }
        /// <summary>
        /// 缴费时间（addmsg3）
        /// </summary>
        public DateTime AddMsg { get; set; }
        /// <summary>
        /// 缴费方式
        /// </summary>
        public string Remark { get; set; }
    }
}
