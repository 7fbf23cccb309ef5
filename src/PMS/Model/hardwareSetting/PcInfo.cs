namespace PMS.Model.hardwareSetting
{
    /// <summary>
    /// 控制机
    /// </summary>
    public class PcInfo
    {
        public string pcAdr { get; set; }
        /// <summary>
        /// 控制机 IP
        /// </summary>
        public string devCom { get; set; }
        /// <summary>
        /// 0 为控制机
        /// </summary>
        public int videoModel { get; set; }
    }
}
