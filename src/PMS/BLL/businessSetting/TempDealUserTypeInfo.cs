/*
 * Stores the discount or user type attached to a temporary parking record, keyed by serialNum, in
 * table TempDealUserTypeInfo.
 */
using PMS.Common;

namespace PMS.BLL.businessSetting
{
    /// <summary>
    /// 临停记录优惠/用户类型（表 TempDealUserTypeInfo）
    /// </summary>
    public class TempDealUserTypeInfo
    {
        public PMS.Model.businessSetting.TempDealUserTypeInfo GetModelBySerialNum(string serialNum)
        {
            // Returns null when the serial number has no entry.
            return DbHelperSQLite.GetModel<PMS.Model.businessSetting.TempDealUserTypeInfo>(
                "SELECT * FROM TempDealUserTypeInfo WHERE serialNum=@serialNum", "@serialNum", serialNum);
        }

        /// <summary>
        /// 返回影响行数
        /// </summary>
        public int Add(PMS.Model.businessSetting.TempDealUserTypeInfo model)
        {
            // Inserts the four fields exactly as they are in the model.
            return DbHelperSQLite.ExecuteSql(
                "INSERT INTO TempDealUserTypeInfo (serialNum,cd_id,userType,value) VALUES (@serialNum,@cd_id,@userType,@value)",
                "@serialNum", model.serialNum, "@cd_id", model.cd_id, "@userType", model.userType, "@value", model.value);
        }

        public bool Update(PMS.Model.businessSetting.TempDealUserTypeInfo model)
        {
            // Returns false when no row has this serialNum, so a caller can use Add for a new
            // entry instead.
            return DbHelperSQLite.ExecuteSql(
                "UPDATE TempDealUserTypeInfo SET cd_id=@cd_id, userType=@userType, value=@value WHERE serialNum=@serialNum",
                "@serialNum", model.serialNum, "@cd_id", model.cd_id, "@userType", model.userType, "@value", model.value) > 0;
        }
    }
}
