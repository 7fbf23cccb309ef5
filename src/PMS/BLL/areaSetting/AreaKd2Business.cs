/*
 * Reads second-level areas from table AreaKd2, either one by id, all rows under a parent area, or
 * the whole table as a DataSet.
 */
using PMS.Common;
using PMS.Model.areaSetting;
using System.Collections.Generic;
using System.Data;

namespace PMS.BLL.areaSetting
{
    /// <summary>
    /// 二级区域（表 AreaKd2）
    /// </summary>
    public class AreaKd2Business
    {
        public AreaKd2 GetModel(int id)
        {
            // Returns null when no row has this id.
            return DbHelperSQLite.GetModel<AreaKd2>("SELECT * FROM AreaKd2 WHERE id=@id", "@id", id);
        }

        /// <summary>
        /// 一级区域下的二级区域
        /// </summary>
        public List<AreaKd2> GetModelList(string areaKd1Id)
        {
            // A parent id that no row carries gives an empty list; matching rows come back ordered
            // by id.
            return DbHelperSQLite.GetList<AreaKd2>("SELECT * FROM AreaKd2 WHERE areaKd1_id=@areaKd1_id ORDER BY id", "@areaKd1_id", areaKd1Id);
        }

        /// <summary>
        /// 全部二级区域，表名 "AreaKd2"
        /// </summary>
        public DataSet GetAreaKd2List(int flag)
        {
            DataSet ds = DbHelperSQLite.Query("SELECT * FROM AreaKd2 ORDER BY id");
            // The helper names the table it fills "ds", so renaming it lets callers find it by the
            // name "AreaKd2".
            ds.Tables[0].TableName = "AreaKd2";
            return ds;
        }
    }
}
