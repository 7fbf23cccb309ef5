/*
 * Sets pushType to OpeFeeRecord for month-card delete variants built on this class, instead of the
 * RealTime type that the BaseInfo variants use.
 */
using CommunicationThirdService.Common;
using ThirdServiceLib.PushServer.FunctionOperate;
using PMS.BLL.businessSetting;
using PMS.Model.businessSetting;
using PMS.Model.PushInfo;

namespace ThirdServiceLib.PushServer.FunctionOperate.Push_MontCardInfo.DeleteInfo
{
    public abstract class InfoBase : Push_MontCardInfoBase
    {
        public InfoBase() : base()
        {
            pushType = (int)PushCommDeviceTypes.OpeFeeRecord;
        }
    }
}
