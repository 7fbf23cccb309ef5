using System;

namespace PMS.Model.PushInfo
{
    /// <summary>
    /// 缴费记录（AddMonToTmpDealTemp 表），后七项为日账单推送用
    /// </summary>
    public class AddMonToTmpDealTemp
    {
        public int id { get; set; }
        public string serialNum { get; set; }
        public string cd_id { get; set; }
        /// <summary>
        /// 应收
        /// </summary>
        public decimal? addMonLater { get; set; }
        /// <summary>
        /// 实收
        /// </summary>
        public decimal? addMonReal { get; set; }
        /// <summary>
        /// 优惠
        /// </summary>
        public decimal? ptickets { get; set; }
        /// <summary>
        /// 缴费方式，8 为线上支付
        /// </summary>
        public string Remark { get; set; }
        public string addMonUserCode { get; set; }
        /// <summary>
        /// 缴费时间
        /// </summary>
        public DateTime? addmsg3 { get; set; }

        public string carNo { get; set; }
        /// <summary>
        /// 应收（分）
        /// </summary>
        public int fullFee { get; set; }
        /// <summary>
        /// 实收（分）
        /// </summary>
        public int payFee { get; set; }
        public string recordId { get; set; }
        public int payReason { get; set; }
        /// <summary>
        /// 缴费时间戳（毫秒）
        /// </summary>
        public string payTime { get; set; }
        public int payType { get; set; }
    }
}
