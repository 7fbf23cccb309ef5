/*
 * Push server "SR1" with three timers, the first built with the server ID. The base Start checks
 * the server status, creates the connection, hands it to each timer and starts them.
 */
using PMS.Common;
using ThirdServiceLib.PushServer.FunctionOperate.Push_ParkingLotInfo;
using ThirdServiceLib.PushServer.FunctionOperate.Push_PlateInOutInfo;
using ThirdServiceLib.PushServer.FunctionOperate.Push_PlateInOutPhotoInfo;

namespace ThirdServiceLib.ThirdServiceServer.TypeServer
{
    class TypeServer_ZTE : TypeServerBase
    {
        internal TypeServer_ZTE()
        {
            ServerID = "SR1";

            TimerList.Add(new ParkinglotInfoTm(ServerID));
            TimerList.Add(new PlateInOutInfoTm());
            TimerList.Add(new PlateInOutPhotoTm());
        }
    }
}
