/*
 * Sets pushType to 1 for the license plate pushers derived from this class. It runs after the base
 * constructor has set the table name to LicensePlate.
 */
using CommunicationThirdService.Common;
using PMS.Model.businessSetting;
using PMS.Model.ThirdService;
using PMS.Model.ThirdService.BlackCat;
using PMS.Model.ThirdService.SHLZJ;

namespace ThirdServiceLib.PushServer.FunctionOperate.Push_CertificateInfo
{
    /// <summary>
    /// 基础信息推送的车牌车辆
    /// </summary>
    public abstract class InfoBase : Push_CertificateInfoBase
    {
        public InfoBase()
        {
            pushType = 1;
        }
    }
}
