/*
 * Stores the weekday time limits attached to a monthly card type, one row per kd_id, in table
 * MonCdLimitTmInfo.
 */
using PMS.Common;
using System;

namespace PMS.BLL.businessSetting
{
    /// <summary>
    /// 月卡类型限时段（表 MonCdLimitTmInfo）
    /// </summary>
    public class MonCdLimitTmInfo
    {
        public bool Exists_KdId(int kdId)
        {
            // True when any row references this card type id.
            return Convert.ToInt32(DbHelperSQLite.GetSingle("SELECT COUNT(*) FROM MonCdLimitTmInfo WHERE kd_id=@kd_id", "@kd_id", kdId)) > 0;
        }

        public PMS.Model.businessSetting.MonCdLimitTmInfo GetModelByKdId(int kdId)
        {
            // Returns null when the type has no limits, or the first row if several exist.
            return DbHelperSQLite.GetModel<PMS.Model.businessSetting.MonCdLimitTmInfo>(
                "SELECT * FROM MonCdLimitTmInfo WHERE kd_id=@kd_id", "@kd_id", kdId);
        }

        /// <summary>
        /// 返回影响行数（1 成功）
        /// </summary>
        public int Add(PMS.Model.businessSetting.MonCdLimitTmInfo model)
        {
            // Saves one column per weekday together with the ParkID; the result is the number of
            // rows inserted.
            return DbHelperSQLite.ExecuteSql(
                "INSERT INTO MonCdLimitTmInfo (kd_id,Monday,Tuesday,Wednesday,Thursday,Friday,Saturday,Sunday,ParkID) " +
                "VALUES (@kd_id,@Monday,@Tuesday,@Wednesday,@Thursday,@Friday,@Saturday,@Sunday,@ParkID)",
                "@kd_id", model.kd_id, "@Monday", model.Monday, "@Tuesday", model.Tuesday, "@Wednesday", model.Wednesday,
                "@Thursday", model.Thursday, "@Friday", model.Friday, "@Saturday", model.Saturday, "@Sunday", model.Sunday,
                "@ParkID", model.ParkID);
        }
    }
}
