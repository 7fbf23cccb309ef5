/*
 * Looks up the PushParkInfo row that links a local park to a push server.
 */
using PMS.Common;

namespace PMS.BLL.ThirdService
{
    /// <summary>
    /// 车场与平台车场的对应
    /// </summary>
    public class PushParkInfo
    {
        /// <summary>
        /// 无对应时返回 null
        /// </summary>
        public PMS.Model.PushInfo.PushParkInfo GetModel(string parkID, string serverID)
        {
            // Both parkID and serverID must match, and when several rows match, the first row
            // returned is used.
            return DbHelperSQLite.GetModel<PMS.Model.PushInfo.PushParkInfo>(
                "SELECT * FROM PushParkInfo WHERE ParkID=@park AND ServerID=@server", "@park", parkID, "@server", serverID);
        }
    }
}
