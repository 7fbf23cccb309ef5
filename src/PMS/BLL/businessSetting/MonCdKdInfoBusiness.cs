/*
 * Reads and adds monthly card types in table MonCdKdInfo, looked up by name or by numeric id.
 */
using PMS.Common;
using PMS.Model.businessSetting;
using System;

namespace PMS.BLL.businessSetting
{
    /// <summary>
    /// 月卡类型（表 MonCdKdInfo）
    /// </summary>
    public class MonCdKdInfoBusiness
    {
        public bool Exists(string name)
        {
            // True when at least one type row carries this name.
            return Convert.ToInt32(DbHelperSQLite.GetSingle("SELECT COUNT(*) FROM MonCdKdInfo WHERE name=@name", "@name", name)) > 0;
        }

        public MonCdKdInfo GetModel(string name)
        {
            // Returns null for an unknown name, or the first row when names repeat.
            return DbHelperSQLite.GetModel<MonCdKdInfo>("SELECT * FROM MonCdKdInfo WHERE name=@name", "@name", name);
        }

        /// <summary>
        /// 按编号取类型
        /// </summary>
        public MonCdKdInfo GetModel(int id, int flag)
        {
            return DbHelperSQLite.GetModel<MonCdKdInfo>("SELECT * FROM MonCdKdInfo WHERE id=@id", "@id", id);
        }

        /// <summary>
        /// 新增类型，返回新编号，失败返回 0
        /// </summary>
        public int Add(MonCdKdInfo model)
        {
            // last_insert_rowid() is tracked per connection, so it must stay in the same command;
            // a separate helper call would open a new connection and not see this insert.
            object id = DbHelperSQLite.GetSingle(
                "INSERT INTO MonCdKdInfo (name,psbkSta,shouldPay,months,IntervalTm,feteDaySta,restDaySta,ParkID) " +
                "VALUES (@name,@psbkSta,@shouldPay,@months,@IntervalTm,@feteDaySta,@restDaySta,@ParkID); SELECT last_insert_rowid();",
                "@name", model.name, "@psbkSta", model.psbkSta, "@shouldPay", model.shouldPay, "@months", model.months,
                "@IntervalTm", model.IntervalTm, "@feteDaySta", model.feteDaySta, "@restDaySta", model.restDaySta,
                "@ParkID", model.ParkID);
            // A null result gives 0; otherwise the returned rowid becomes the new type's id.
            return id == null ? 0 : Convert.ToInt32(id);
        }
    }
}
