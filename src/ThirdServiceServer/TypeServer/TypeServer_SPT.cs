/*
 * Push server "SR2" with two timers, one built with the server ID; the base Start and Stop run
 * them.
 */
using PMS.Model.monthlyMag;
using ThirdServiceLib.ThirdServiceServer.TestTm;
using PMS.Common;
using CommunicationThirdService.Common;

namespace ThirdServiceLib.ThirdServiceServer.TypeServer
{
	class TypeServer_SPT: TypeServerBase
    {
        internal TypeServer_SPT()
        {
            ServerID = "SR2";
            TimerList.Add(new ParkinglotInfoTm(ServerID));
            TimerList.Add(new ParkLockTempInfoTm());
        }
    }
}
