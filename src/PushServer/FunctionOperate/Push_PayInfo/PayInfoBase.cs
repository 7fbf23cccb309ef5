/*
 * Gives every pay-info push built on Push_PayInfoBase a pushType of 3.
 */
namespace ThirdServiceLib.PushServer.FunctionOperate.Push_PayInfo
{
    public abstract class PayInfoBase:Push_PayInfoBase
    {
        public PayInfoBase()
        {
            pushType = 3;
        }
    }
}
