using PMS.Common;
using System.Data;

namespace PMS.BLL.hardwareSetting
{
    /// <summary>
    /// 设备所属控制机（表 PcPlateIdentify）
    /// </summary>
    public class PcPlateIdentify
    {
        /// <summary>
        /// 设备的控制机，列 "msg" 为控制机地址
        /// </summary>
        public DataSet GetList(string devAdr)
        {
            return DbHelperSQLite.Query("SELECT devAdr, pcAdr AS msg FROM PcPlateIdentify WHERE devAdr=@devAdr", "@devAdr", devAdr);
        }

        /// <summary>
        /// 控制机下的设备，表 "ds" 列 "devAdr"
        /// </summary>
        public DataSet GetListIP(string pcAdr)
        {
            return DbHelperSQLite.Query("SELECT devAdr FROM PcPlateIdentify WHERE pcAdr=@pcAdr ORDER BY devAdr", "@pcAdr", pcAdr);
        }
    }
}
