/*
 * Sets pushType to 1 for every area-space pusher derived from this class. It runs after the base
 * constructor has set the table name.
 */
using PMS.Model.businessSetting;
using PMS.Model.ThirdService;
using PMS.Model.ThirdService.BlackCat;
using PMS.Model.ThirdService.SHLZJ;

namespace ThirdServiceLib.PushServer.FunctionOperate.Push_AreaSpaceInfo.BaseInfo
{
    /// <summary>
    /// 基础信息推送的空间区域信息数据
    /// </summary>
    public abstract class InfoBase : Push_AreaSpaceInfoBase
    {
        public InfoBase()
        {
            pushType = 1;
        }
    }
}
