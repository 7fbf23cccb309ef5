/*
 * Online or stored-value payment message on the local channel. Request carries the serial number,
 * plate, charge, stay minutes and pay time, all as strings. Result echoes the serial number and
 * charge, and adds the remaining balance, the cloud-paid amount, an ACK/NACK verdict, an id and an
 * error code.
 */
namespace PMS.Model.ThirdService.DF
{
    /// <summary>
    /// 本地储值/线上支付请求（本地下发，金额单位：元）
    /// </summary>
    public class OnlineStoredPay : InfoBase_DF
    {
        public class Request
        {
            /// <summary>
            /// 流水号
            /// </summary>
            public string TranSerNum { get; set; }
            public string LicenseNumber { get; set; }
            public string Charge { get; set; }
            /// <summary>
            /// 停车时长（分钟）
            /// </summary>
            public string StayTm { get; set; }
            public string PayTime { get; set; }
        }

        /// <summary>
        /// Result derives from ResultBase, so an instance can sit in InfoBase.result.
        /// </summary>
        public class Result : ResultBase
        {
            public string TranSerNum { get; set; }
            public string Charge { get; set; }
            public string RemainCharge { get; set; }
            public string CloudPaid { get; set; }
            /// <summary>
            /// ACK / NACK
            /// </summary>
            public string Verdict { get; set; }
            public string ID { get; set; }
            public string Errorcode { get; set; }
        }
    }
}
