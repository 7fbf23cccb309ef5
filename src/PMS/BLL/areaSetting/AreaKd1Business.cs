/*
 * Lists every first-level area stored in table AreaKd1.
 */
using PMS.Common;
using PMS.Model.areaSetting;
using System.Collections.Generic;

namespace PMS.BLL.areaSetting
{
    /// <summary>
    /// 一级区域（表 AreaKd1）
    /// </summary>
    public class AreaKd1Business
    {
        public List<AreaKd1> GetModelList()
        {
            // Rows are ordered by id, and an empty table gives an empty list rather than null.
            return DbHelperSQLite.GetList<AreaKd1>("SELECT * FROM AreaKd1 ORDER BY id");
        }
    }
}
