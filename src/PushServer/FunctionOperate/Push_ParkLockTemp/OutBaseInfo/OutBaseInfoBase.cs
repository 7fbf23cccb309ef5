/*
 * Sets pushType to 3 for every Push_ParkLockTempBase subclass derived from it.
 */
namespace ThirdServiceLib.PushServer.FunctionOperate.Push_ParkLockTemp.OutBaseInfo
{
    public abstract class OutBaseInfoBase : Push_ParkLockTempBase
    {
        public OutBaseInfoBase()
        {
            pushType = 3;
        }

    }
}
