/*
 * Loads one normal rate standard from table RateInfoList1.
 */
using PMS.Common;
using PMS.Model.businessSetting;

namespace PMS.BLL.businessSetting
{
    /// <summary>
    /// 普通收费标准（表 RateInfoList1）
    /// </summary>
    public class RateInfoList1Business
    {
        public RateInfoList1 GetModel(int id)
        {
            // Returns null when no rate has this id.
            return DbHelperSQLite.GetModel<RateInfoList1>("SELECT * FROM RateInfoList1 WHERE id=@id", "@id", id);
        }
    }
}
