/*
 * Maps a server key to an IPushInfo implementation; the string match is case-sensitive and callers
 * must handle a null result.
 */
namespace CommunicationThirdService.PushTargetType
{
    /// <summary>
    /// 按键值创建推送目标：SR1/SR2/SR4/SR5/BC_Http 走 HTTP，SR3/Local 走 TCP，其他返回 null
    /// </summary>
    public static class IPushInfoFactory
    {
        public static IPushInfo CreateIPushInfo(string key, PMS.Model.PushInfo.PushServerInfo info)
        {
            // A missing server config yields null before the key is looked at.
            if (info == null)
                return null;
            switch (key)
            {
                case "SR1":
                case "SR2":
                case "SR4":
                case "SR5":
                case "BC_Http":
                    return new TargetType_Http(key, info);
                case "SR3":
                    return new TargetType_BC(info);
                // Local differs from SR3 only by isLocal, which switches the model namespace and
                // what RecMsgEvent passes as sender.
                case "Local":
                    return new TargetType_BC(info, true);
                default:
                    return null;
            }
        }
    }
}
