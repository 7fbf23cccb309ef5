namespace PMS.Model.hardwareSetting
{
    /// <summary>
    /// 设备所属区域及检测模块
    /// </summary>
    public class DevConnDevInfo
    {
        public string devAdr { get; set; }
        /// <summary>
        /// 二级区域编号
        /// </summary>
        public string cdDevAdr { get; set; }
        /// <summary>
        /// 检测模块 IP
        /// </summary>
        public string AlarmIP { get; set; }
    }
}
