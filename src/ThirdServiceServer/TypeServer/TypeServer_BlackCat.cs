/*
 * Push server "SR4" with seven timers in TimerList. The base Start checks its status, creates the
 * connection, hands it to each timer and starts them all.
 */
using CommunicationThirdService.Common;
using CommunicationThirdService.PushStyle;
using PMS.Common;
using ThirdServiceLib.RecOperate.BC;

namespace ThirdServiceLib.ThirdServiceServer.TypeServer
{
	class TypeServer_BlackCat : TypeServerBase
	{
		internal TypeServer_BlackCat()
		{
			ServerID = "SR4";
			TimerList.Add(new ParkLeftSpace());
			TimerList.Add(new ParkCatInOutInfo());
			TimerList.Add(new ParkCatInOutPhotoInfo());
			TimerList.Add(new ParkCatPayInfo());
			TimerList.Add(new ParkRecordBillInfo());
			TimerList.Add(new ParkCatCountFee());
			TimerList.Add(new ParkCatLocalFileInfo());
		}
	}
}
