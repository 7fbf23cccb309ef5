/*
 * Sets pushType to RealTime for force-open-barrier pushes built on this class. A subclass
 * constructor runs afterwards and may still change it.
 */
using CommunicationThirdService.Common;
using ThirdServiceLib.PushServer.FunctionOperate;
using PMS.Model.PushInfo;
using PMS.Model.ThirdService.BlackCat;

namespace ThirdServiceLib.PushServer.FunctionOperate.Push_ForceOpenBanister.BaseInfo
{
    public abstract class InfoBase : Push_ForceOpenBanisterBase
    {
        public InfoBase() : base()
        {
            pushType = (int)PushCommDeviceTypes.RealTime;
        }
    }
}
