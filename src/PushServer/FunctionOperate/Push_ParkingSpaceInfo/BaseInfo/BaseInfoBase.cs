/*
 * Declares an internal class with only an empty parameterless constructor.
 */
namespace ThirdServiceLib.PushServer.FunctionOperate.Push_ParkingSpaceInfo.BaseInfo
{
    class BaseInfoBase
    {
        public BaseInfoBase()
        {
        }
    }
}
