/*
 * Sets pushType to RealTime for month-card push variants built on this class. A subclass
 * constructor runs afterwards and may change it.
 */
using CommunicationThirdService.Common;
using ThirdServiceLib.PushServer.FunctionOperate;
using PMS.BLL.businessSetting;
using PMS.Model.businessSetting;
using PMS.Model.PushInfo;

namespace ThirdServiceLib.PushServer.FunctionOperate.Push_MontCardInfo.BaseInfo
{
    public abstract class InfoBase : Push_MontCardInfoBase
    {
        public InfoBase() : base()
        {
            pushType = (int)PushCommDeviceTypes.RealTime;
        }
    }
}
