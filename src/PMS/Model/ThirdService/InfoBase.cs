namespace PMS.Model.ThirdService
{
    /// <summary>
    /// 推送信息基类：每个平台的报文都从此派生
    /// </summary>
    public class InfoBase
    {
        /// <summary>
        /// 目标平台（PushServerInfo.ServerID）
        /// </summary>
        public string TargetType { get; set; }

        public string ParkID { get; set; }

        /// <summary>
        /// 请求内容，由各报文的 Request 类填充
        /// </summary>
        public object request { get; set; }

        /// <summary>
        /// 应答内容，各报文构造时放入其应答类型
        /// </summary>
        public ResultBase result { get; set; }
    }

    /// <summary>
    /// 应答基类
    /// </summary>
    public class ResultBase
    {
    }
}
