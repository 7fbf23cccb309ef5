/*
 * Describes the platform's payment-completed notice and the park's reply. Request carries the
 * record, order and amounts in fen. Result sends back a status and the order number.
 */
namespace PMS.Model.ThirdService.BC
{
    /// <summary>
    /// 支付完成通知（平台下发，金额单位：分）
    /// </summary>
    public class AfterPay : InfoBase_BC
    {
        public class Request
        {
            /// <summary>
            /// 流水号-车场编号
            /// </summary>
            public string recordId { get; set; }
            public string getTimes { get; set; }
            public string payTime { get; set; }
            public string orderNo { get; set; }
            /// <summary>
            /// realCharge and profitCharge are integer fen, so 8.50 arrives as 850.
            /// </summary>
            public int realCharge { get; set; }
            public int profitCharge { get; set; }
            public int profitTime { get; set; }
        }

        public class Result : ResultBase
        {
            /// <summary>
            /// success / fail
            /// </summary>
            public string status { get; set; }
            /// <summary>
            /// orderNo appears in both Request and Result.
            /// </summary>
            public string orderNo { get; set; }
        }
    }
}
