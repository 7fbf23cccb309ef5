/*
 * Describes an online-payment request and its reply, amounts in fen. The constructor creates both
 * request and result, so callers can set Request fields straight away.
 */
using System.Collections.Generic;

namespace PMS.Model.ThirdService.BC
{
    /// <summary>
    /// 线上支付请求（金额单位：分）
    /// </summary>
    public class OnlinePay : InfoBase_BC
    {
        /// <summary>
        /// Because result is created here, it is non-null even before a reply is read, until it is
        /// replaced.
        /// </summary>
        public OnlinePay()
        {
            request = new Request();
            result = new Result();
        }

        public class Request
        {
            public string recordId { get; set; }
            public string plateId { get; set; }
            /// <summary>
            /// All charges are integer fen, so 20.00 is sent as 2000.
            /// </summary>
            public int payCharge { get; set; }
            public int charge { get; set; }
            public int profitCharge { get; set; }
            public int profitTime { get; set; }
            /// <summary>
            /// Not created by the constructor, so it stays null until assigned.
            /// </summary>
            public List<string> profitCode { get; set; }
            public int onLineCharge { get; set; }
            public int offLineCharge { get; set; }
            public string parkId { get; set; }
        }

        public class Result : ResultBase
        {
            /// <summary>
            /// Null until filled, since the constructor creates Result but not Data.
            /// </summary>
            public Data datas { get; set; }
        }

        public class Data
        {
            /// <summary>
            /// 剩余应付
            /// </summary>
            public int payCharge { get; set; }
            /// <summary>
            /// 云端已付
            /// </summary>
            public int cloudCharge { get; set; }
            /// <summary>
            /// 订单号
            /// </summary>
            public string msg { get; set; }
        }
    }
}
