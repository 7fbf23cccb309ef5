/*
 * Declares the base type for handlers of commands received from the cloud side. It also holds a
 * factory that turns a command name into a new handler of the matching type.
 */
using CommunicationThirdService.PushTargetType;
using PMS.Common;
using PMS.Model.parkCharges;
using PMS.Model.ThirdService.BC;

namespace ThirdServiceLib.RecOperate.BC
{
    /// <summary>
    /// 云服务端发送指令处理基类
    /// </summary>
    public abstract class RecOperate_BC : RecOperateBase
    {


    }

    public class RecOperateFactory
    {
        internal static RecOperate_BC CreatRecOperate(string OperateType)
        {
            RecOperate_BC res = null;

            // Names are matched exactly and with case; an unknown name returns null, so callers
            // must check the result before use.
            switch (OperateType)
            {
                case "GetPayInfo":
                    res = new RecOperate_BC_GetPayInfo();
                    break;
                case "AfterPay":
                    res = new RecOperate_BC_AfterPay();
                    break;
                case "WhiteList":
                    res = new RecOperate_BC_WhiteList();
                    break;
                case "ModifyDealType":
                    res = new RecOperate_BC_ModifyDealType();
                    break;
            }

            return res;
        }
    }
}
