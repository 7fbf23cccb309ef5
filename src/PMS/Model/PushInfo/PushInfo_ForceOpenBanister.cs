/*
 * Holds one forced barrier-opening record from the ForceOpenBanister table for pushing to a
 * platform.
 */
using System;

namespace PMS.Model.PushInfo
{
    /// <summary>
    /// 强制开闸记录（ForceOpenBanister 表）
    /// </summary>
    public class PushInfo_ForceOpenBanister
    {
        public string id { get; set; }
        /// <summary>
        /// 设备类型，"出票机" 为入口
        /// </summary>
        public string devTag { get; set; }
        public string devAdr { get; set; }
        /// <summary>
        /// Non-nullable, unlike the times in the other push records.
        /// </summary>
        public DateTime doTm { get; set; }
        public string devPic { get; set; }
    }
}
