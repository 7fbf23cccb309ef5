/*
 * Sets pushType to 1 for every Push_ParkLockTempBase subclass derived from it.
 */
namespace ThirdServiceLib.PushServer.FunctionOperate.Push_ParkLockTemp.InBaseInfo
{
    public abstract class InBaseInfoBase : Push_ParkLockTempBase
    {
        public InBaseInfoBase()
        {
            pushType = 1;
        }

    }
}
