/*
 * Sends a DAM status message to the BC target with the Normal send type. Every target is built
 * from one static PushServerInfo that all calls share.
 */
using PMS.Model.PushInfo;
using PMS.BLL.PushInfo;
using CommunicationThirdService.PushTargetType;
using PMS.Model.ThirdService.BC;

namespace ThirdServiceLib.PushServer.FunctionOperate.Push_DAMStatus
{
    public class DAMStatus_BC
    {
        public static PushServerInfo pushServerInfo = new PushServerInfo();
        public DAMStatus_BC()
        { }

        public static void process(Status_DAM info)
        {
            var target = new TargetType_BC(pushServerInfo);
            // This cast throws if info.request holds another type, so nothing is pushed in that
            // case.
            var request = (Status_DAM.Request)info.request;
            var response = target.InfoPush(info, InfoSendTypes.Normal);
        }
    }
}
