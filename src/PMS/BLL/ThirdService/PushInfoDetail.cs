/*
 * Reads batches from the PushInfoDetail queue and deletes single entries from it, with both
 * operations keyed on PushID.
 */
using PMS.Common;
using System.Collections.Generic;

namespace PMS.BLL.ThirdService
{
    /// <summary>
    /// 推送队列
    /// </summary>
    public class PushInfoDetail
    {
        /// <summary>
        /// 取某表某类型、目标平台为 targetType 的最早 topCount 条
        /// </summary>
        public List<PMS.Model.PushInfo.PushInfoDetail> GetModelListByPushType(string pushTableName, int pushType, string targetType, int topCount)
        {
            // Ascending PushID returns the oldest entries first, and targetType is compared with
            // the ServerID column.
            return DbHelperSQLite.GetList<PMS.Model.PushInfo.PushInfoDetail>(
                "SELECT * FROM PushInfoDetail WHERE PushTableName=@table AND PushType=@type AND ServerID=@server ORDER BY PushID LIMIT @top",
                "@table", pushTableName, "@type", pushType, "@server", targetType, "@top", topCount);
        }

        /// <summary>
        /// 按 PushID 删除
        /// </summary>
        public bool Delete(PMS.Model.PushInfo.PushInfoDetail model)
        {
            // Returns false when no row has that PushID, for example when the same entry is
            // deleted a second time.
            return DbHelperSQLite.ExecuteSql("DELETE FROM PushInfoDetail WHERE PushID=@id", "@id", model.PushID) > 0;
        }
    }
}
