/*
 * Fetches the LicensePlate row for a plate number.
 */
using PMS.Common;

namespace PMS.BLL.businessSetting
{
    /// <summary>
    /// 证件车信息（表 LicensePlate）
    /// </summary>
    public class LicensePlateBusiness
    {
        public PMS.Model.businessSetting.LicensePlate GetModel(string carNo)
        {
            // Uses an exact match on CarNo and returns null when no row matches.
            return DbHelperSQLite.GetModel<PMS.Model.businessSetting.LicensePlate>(
                "SELECT * FROM LicensePlate WHERE CarNo=@CarNo", "@CarNo", carNo);
        }
    }
}
