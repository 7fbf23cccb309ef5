/*
 * Sets pushType to 2 for every Push_ParkLockTempBase subclass derived from it.
 */
namespace ThirdServiceLib.PushServer.FunctionOperate.Push_ParkLockTemp.PayBaseInfo
{
    public abstract class PayBaseInfoBase: Push_ParkLockTempBase
    {
        public PayBaseInfoBase()
        {
            pushType = 2;
        }

    }
}
