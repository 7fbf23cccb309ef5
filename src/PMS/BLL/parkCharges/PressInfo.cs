/*
 * Tracks the latest state of each ground-loop sensor in table PressInfo, writing one state per
 * loop and reading back the most recent one.
 */
using PMS.Common;
using System;
using System.Data;

namespace PMS.BLL.parkCharges
{
    /// <summary>
    /// 地感状态（PressInfo 表，每个地感一行：1 入口，2 出口）
    /// </summary>
    public class PressInfo
    {
        /// <summary>
        /// 记下地感 loopType 的状态，返回其设备地址（无记录返回空串）
        /// </summary>
        public string Add_Loop(int loopType, bool state)
        {
            // The state is stored as 1 or 0 with the current time, and Get_Loop orders by that
            // time.
            DbHelperSQLite.ExecuteSql("UPDATE PressInfo SET state=@state, doTm=@doTm WHERE loopType=@loopType",
                "@state", state ? 1 : 0, "@doTm", DateTime.Now, "@loopType", loopType);
            object devAdr = DbHelperSQLite.GetSingle("SELECT devAdr FROM PressInfo WHERE loopType=@loopType", "@loopType", loopType);
            // When no row exists for this loop, the update changes nothing and the method returns
            // "".
            return devAdr == null ? "" : devAdr.ToString();
        }

        /// <summary>
        /// 最近一次状态为 state 的地感（loopType 为 0 时不限），返回 "地感|设备地址"，无记录返回空串
        /// </summary>
        public string Get_Loop(int loopType, bool state)
        {
            // The newest doTm wins; with loopType 0, every loop in the requested state is
            // considered.
            DataTable dt = DbHelperSQLite.Query(
                "SELECT loopType, devAdr FROM PressInfo WHERE state=@state AND (@loopType=0 OR loopType=@loopType) ORDER BY datetime(doTm) DESC LIMIT 1",
                "@state", state ? 1 : 0, "@loopType", loopType).Tables[0];
            if (dt.Rows.Count == 0)
                return "";
            // Builds text such as "2|devAdr"; a null device address adds nothing after the bar.
            return dt.Rows[0]["loopType"] + "|" + dt.Rows[0]["devAdr"];
        }
    }
}
