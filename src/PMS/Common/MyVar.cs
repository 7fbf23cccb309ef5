/*
 * Exposes application settings through one shared Config instance, created when MyVar is first
 * used, whose fields copy appSettings values at that moment.
 */
using System.Configuration;

namespace PMS.Common
{
    /// <summary>
    /// 全局变量
    /// </summary>
    public static class MyVar
    {
        /// <summary>
        /// Built once, so later config file edits are not seen; a missing key leaves its field
        /// null.
        /// </summary>
        public static readonly Config config = new Config();

        public class Config
        {
            /// <summary>
            /// 本机地址（PcPlateIdentify.pcAdr）
            /// </summary>
            public string PcAdr = ConfigurationManager.AppSettings["PcAdr"];

            /// <summary>
            /// 千方开关：0-3 位为四个接收队列，4 位为推送定时器
            /// </summary>
            public string IsInPower = ConfigurationManager.AppSettings["IsInPower"];
        }
    }
}
