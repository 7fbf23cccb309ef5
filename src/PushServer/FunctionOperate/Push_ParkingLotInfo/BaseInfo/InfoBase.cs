/*
 * Sets pushType to 1 for every Push_ParkingLotInfoBase subclass.
 */
namespace ThirdServiceLib.PushServer.FunctionOperate.Push_ParkingLotInfo.BaseInfo
{
    public abstract class InfoBase : Push_ParkingLotInfoBase
    {
        public InfoBase()
        {
            pushType = 1;
        }
    }
}
