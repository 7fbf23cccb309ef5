/*
 * Stores the type of each plate number in table AllCdInfo.
 */
using PMS.Common;

namespace PMS.BLL.parkCharges
{
    /// <summary>
    /// 车牌类型总表（AllCdInfo 表）
    /// </summary>
    public class AllCdInfo
    {
        /// <summary>
        /// 设置车牌类型：1 白名单，-1 删除；第三个参数未使用
        /// </summary>
        public bool UpdateAllCdInfo(string cdId, string cdType, string other)
        {
            // INSERT OR REPLACE overwrites a row that conflicts on a unique key, so repeating a
            // call does not fail on a duplicate.
            return DbHelperSQLite.ExecuteSql(
                "INSERT OR REPLACE INTO AllCdInfo (cdId, cdType) VALUES (@cdId, @cdType)", "@cdId", cdId, "@cdType", cdType) > 0;
        }
    }
}
