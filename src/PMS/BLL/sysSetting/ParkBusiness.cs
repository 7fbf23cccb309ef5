/*
 * Reads the parking lot rows stored in table Park.
 */
using PMS.Common;
using PMS.Model.sysSetting;
using System.Data;

namespace PMS.BLL.sysSetting
{
    /// <summary>
    /// 车场信息（表 Park）
    /// </summary>
    public class ParkBusiness
    {
        public DataSet GetList()
        {
            // The result holds its data in a table named "ds".
            return DbHelperSQLite.Query("SELECT * FROM Park");
        }

        /// <summary>
        /// 本车场（第一行），无记录返回 null
        /// </summary>
        public Park GetModel()
        {
            // Has no ORDER BY, so the row returned is whichever SQLite yields first.
            return DbHelperSQLite.GetModel<Park>("SELECT * FROM Park LIMIT 1");
        }
    }
}
