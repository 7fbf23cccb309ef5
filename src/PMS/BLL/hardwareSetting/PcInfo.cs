/*
 * Loads one control machine record from table PcInfo.
 */
using PMS.Common;

namespace PMS.BLL.hardwareSetting
{
    /// <summary>
    /// 控制机（表 PcInfo）
    /// </summary>
    public class PcInfo
    {
        public PMS.Model.hardwareSetting.PcInfo GetModel(string pcAdr, string flag)
        {
            // Matches on pcAdr only and returns null when no row matches.
            return DbHelperSQLite.GetModel<PMS.Model.hardwareSetting.PcInfo>(
                "SELECT * FROM PcInfo WHERE pcAdr=@pcAdr", "@pcAdr", pcAdr);
        }
    }
}
