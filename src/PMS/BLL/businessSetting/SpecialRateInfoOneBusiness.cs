/*
 * Loads one special rate standard from table SpecialRateInfoOne.
 */
using PMS.Common;
using PMS.Model.businessSetting;

namespace PMS.BLL.businessSetting
{
    /// <summary>
    /// 特殊收费标准（表 SpecialRateInfoOne）
    /// </summary>
    public class SpecialRateInfoOneBusiness
    {
        public SpecialRateInfoOne GetModel(int id)
        {
            // Returns null when no row has this id.
            return DbHelperSQLite.GetModel<SpecialRateInfoOne>("SELECT * FROM SpecialRateInfoOne WHERE id=@id", "@id", id);
        }
    }
}
