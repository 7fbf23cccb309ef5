namespace PMS.Model.PushInfo
{
    /// <summary>
    /// 推送类型（PushInfoDetail.PushType）
    /// </summary>
    public enum PushCommDeviceTypes
    {
        /// <summary>
        /// 实时推送
        /// </summary>
        RealTime = 1,
        /// <summary>
        /// 删除/作废记录
        /// </summary>
        OpeFeeRecord = 2,
        /// <summary>
        /// 获取令牌（不入队列）
        /// </summary>
        GetToken = 9
    }
}
