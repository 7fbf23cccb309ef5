namespace PMS.Model.PushInfo
{
    /// <summary>
    /// 推送队列（PushInfoDetail 表）
    /// </summary>
    public class PushInfoDetail
    {
        public int PushID { get; set; }
        /// <summary>
        /// 待推送记录所在表
        /// </summary>
        public string PushTableName { get; set; }
        /// <summary>
        /// 推送类型：1 入场，2 出场，3 缴费 ...
        /// </summary>
        public int PushType { get; set; }
        /// <summary>
        /// 待推送记录的主键
        /// </summary>
        public string PushKey { get; set; }
        public string ParkID { get; set; }
        /// <summary>
        /// 目标平台（PushServerInfo.ServerID）
        /// </summary>
        public string ServerID { get; set; }
    }
}
