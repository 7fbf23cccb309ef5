/*
 * Reads the image storage root from table InitTktInfo.
 */
using PMS.Common;

namespace PMS.BLL.sysSetting
{
    /// <summary>
    /// 初始化参数（表 InitTktInfo）
    /// </summary>
    public class InitTktInfo
    {
        /// <summary>
        /// 图片存放根目录，无记录返回空串
        /// </summary>
        public string GetImageAdr()
        {
            object adr = DbHelperSQLite.GetSingle("SELECT ImageAdr FROM InitTktInfo LIMIT 1");
            // Both a missing row and a NULL value give an empty string.
            return adr == null ? string.Empty : adr.ToString();
        }
    }
}
