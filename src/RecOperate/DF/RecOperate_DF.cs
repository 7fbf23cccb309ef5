/*
 * Maps the exact request name "OnlineStoredPay+Request" to a new RecOperate_DF_OnlineStoredPay
 * handler; any other name returns null, which callers must check.
 */
using CommunicationThirdService.PushTargetType;
using PMS.Model.ThirdService.DF;

namespace ThirdServiceLib.RecOperate.DF
{
    public abstract class RecOperate_DF : RecOperateBase
    {

    }

    public class RecOperateFactory
    {
        internal static RecOperate_DF CreatRecOperate(string OperateType)
        {
            RecOperate_DF res = null;

            if (OperateType == "OnlineStoredPay+Request")
            {
                res = new RecOperate_DF_OnlineStoredPay();
            }

            return res;
        }
    }


}
