/*
 * Looks up a device's area and detection module in table DevConnDevInfo.
 */
using PMS.Common;

namespace PMS.BLL.hardwareSetting
{
    /// <summary>
    /// 设备所属区域及检测模块（表 DevConnDevInfo）
    /// </summary>
    public class DevConnDevInfo
    {
        public PMS.Model.hardwareSetting.DevConnDevInfo GetModel(string devAdr)
        {
            // Returns null when no row has this device address.
            return DbHelperSQLite.GetModel<PMS.Model.hardwareSetting.DevConnDevInfo>(
                "SELECT * FROM DevConnDevInfo WHERE devAdr=@devAdr", "@devAdr", devAdr);
        }
    }
}
