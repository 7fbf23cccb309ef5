namespace PMS.Model.ThirdService.SHLZJ
{
    /// <summary>
    /// 报文公共字段：序号、业务代码
    /// </summary>
    public class CommBase
    {
        public int seqno { get; set; }

        /// <summary>
        /// 业务代码（011 车场，131 进场，132 出场，141 交易，161 车位）
        /// </summary>
        public string code { get; set; }
    }
}
