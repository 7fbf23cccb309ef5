/*
 * Loads the PushServerInfo settings row for one server ID.
 */
using PMS.Common;

namespace PMS.BLL.ThirdService
{
    /// <summary>
    /// 推送平台设置
    /// </summary>
    public class PushServerInfo
    {
        public PMS.Model.PushInfo.PushServerInfo GetModel(string serverID)
        {
            // Returns null when no row has this ServerID.
            return DbHelperSQLite.GetModel<PMS.Model.PushInfo.PushServerInfo>(
                "SELECT * FROM PushServerInfo WHERE ServerID=@id", "@id", serverID);
        }
    }
}
