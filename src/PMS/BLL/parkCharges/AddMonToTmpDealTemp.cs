/*
 * Reads payment records from AddMonToTmpDealTemp, either by id, through a caller-supplied WHERE
 * clause, or as a filtered page. The remark and time filters line up with what PayConfirmTo
 * writes: payTag as text in Remark and payTm in addmsg3.
 */
using PMS.Common;
using System.Collections.Generic;
using System.Data;

namespace PMS.BLL.parkCharges
{
    /// <summary>
    /// 缴费记录（AddMonToTmpDealTemp 表）
    /// </summary>
    public class AddMonToTmpDealTemp
    {
        public PMS.Model.PushInfo.AddMonToTmpDealTemp GetModel(string id)
        {
            // Returns null when no record has this id.
            return DbHelperSQLite.GetModel<PMS.Model.PushInfo.AddMonToTmpDealTemp>(
                "SELECT * FROM AddMonToTmpDealTemp WHERE id=@id", "@id", id);
        }

        /// <summary>
        /// strWhere 为调用方给出的条件
        /// </summary>
        public List<PMS.Model.PushInfo.AddMonToTmpDealTemp> GetModelList(string strWhere)
        {
            string sql = "SELECT * FROM AddMonToTmpDealTemp";
            // A null or empty condition returns every record.
            if (!string.IsNullOrEmpty(strWhere))
                sql += " WHERE " + strWhere;
            return DbHelperSQLite.GetList<PMS.Model.PushInfo.AddMonToTmpDealTemp>(sql + " ORDER BY id");
        }

        /// <summary>
        /// 分页查询缴费记录；空字符串或 -1 的条件不参与过滤，type 未使用
        /// </summary>
        public DataSet GetAddMonToTmpDealTemp(string startTm, string endTm, int type, int pageIndex, int pageSize, string serialNum, int remark, string userCode)
        {
            // Any page below 1 is treated as the first page.
            if (pageIndex < 1) pageIndex = 1;
            // The null-to-empty mapping matters: a NULL parameter would make "@start=''" unknown
            // and filter out every row. Page 3 with size 20 gives offset 40, which is rows 41–60.
            // A negative remark skips the Remark test; otherwise remark 1 is compared as the text
            // "1".
            return DbHelperSQLite.Query(
                "SELECT * FROM AddMonToTmpDealTemp WHERE (@start='' OR datetime(addmsg3)>=datetime(@start)) AND (@end='' OR datetime(addmsg3)<datetime(@end))" +
                " AND (@serialNum='' OR serialNum=@serialNum) AND (@remark<0 OR Remark=@remarkText) AND (@userCode='' OR addMonUserCode=@userCode)" +
                " ORDER BY id LIMIT @size OFFSET @offset",
                "@start", startTm ?? "", "@end", endTm ?? "", "@serialNum", serialNum ?? "", "@remark", remark, "@remarkText", remark.ToString(),
                "@userCode", userCode ?? "", "@size", pageSize, "@offset", (pageIndex - 1) * pageSize);
        }
    }
}
