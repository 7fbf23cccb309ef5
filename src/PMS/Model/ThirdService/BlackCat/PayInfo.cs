/*
 * Describes uploading payment records to BlackCat. Request holds PayPara entries with amounts in
 * integer fen and a millisecond timestamp. The constructor creates only Result.
 */
using System.Collections.Generic;

namespace PMS.Model.ThirdService.BlackCat
{
    /// <summary>
    /// 缴费记录
    /// </summary>
    public class PayInfo : InfoBase_BlackCat
    {
        public PayInfo()
        {
            result = new Result();
        }

        public class Request
        {
            /// <summary>
            /// Null until assigned, since the constructor does not create Request.
            /// </summary>
            public List<PayPara> list { get; set; }
        }

        /// <summary>
        /// AddMonToTmpDealTemp has all these fields except scheduling. For example, 15.00 due with
        /// 12.00 paid is fullFee 1500 and payFee 1200.
        /// </summary>
        public class PayPara
        {
            public string recordId { get; set; }
            public string carNo { get; set; }
            /// <summary>
            /// 应收（分）
            /// </summary>
            public int fullFee { get; set; }
            /// <summary>
            /// 实收（分）
            /// </summary>
            public int payFee { get; set; }
            /// <summary>
            /// 时间戳（毫秒）
            /// </summary>
            public string payTime { get; set; }
            /// <summary>
            /// payType, payReason and scheduling are integer codes, 0 when unset.
            /// </summary>
            public int payType { get; set; }
            public int payReason { get; set; }
            public int scheduling { get; set; }
        }

        public class Result : ResultBase
        {
            /// <summary>
            /// "0" 成功
            /// </summary>
            public string code { get; set; }
        }
    }
}
