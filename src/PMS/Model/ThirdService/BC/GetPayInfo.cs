/*
 * Describes the platform's query for a vehicle's unpaid fee and its two replies: ResultSuc adds
 * entry time and payCharge, ResultFail holds only plate and record IDs.
 */
namespace PMS.Model.ThirdService.BC
{
    /// <summary>
    /// 查询未支付费用（平台下发）
    /// </summary>
    public class GetPayInfo : InfoBase_BC
    {
        public class Request
        {
            public string plateId { get; set; }
            public string recordId { get; set; }
        }

        /// <summary>
        /// 成功应答（金额单位：分）
        /// </summary>
        public class ResultSuc : ResultBase
        {
            public string plateId { get; set; }
            public string recordId { get; set; }
            public string inTime { get; set; }
            /// <summary>
            /// Integer fen, so 12.50 is sent as 1250.
            /// </summary>
            public int payCharge { get; set; }
        }

        /// <summary>
        /// 失败应答
        /// </summary>
        public class ResultFail : ResultBase
        {
            public string plateId { get; set; }
            public string recordId { get; set; }
        }
    }
}
