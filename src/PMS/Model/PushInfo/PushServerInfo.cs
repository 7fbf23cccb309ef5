namespace PMS.Model.PushInfo
{
    /// <summary>
    /// 推送平台设置（PushServerInfo 表）
    /// </summary>
    public class PushServerInfo
    {
        /// <summary>
        /// SR1 ZTE, SR2 SPT, SR3 BC, SR4 BlackCat, SR5 SHLZJ, QF
        /// </summary>
        public string ServerID { get; set; }
        public string IPAddress { get; set; }
        public string Port { get; set; }
        /// <summary>
        /// 1 启用
        /// </summary>
        public int DataStatus { get; set; }
        public string AddMessage1 { get; set; }
        public string AddMessage2 { get; set; }
        public string AddMessage3 { get; set; }
    }
}
