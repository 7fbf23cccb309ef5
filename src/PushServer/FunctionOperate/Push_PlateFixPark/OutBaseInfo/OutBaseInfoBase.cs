/*
 * Marks every push built on this base with pushType 2; the table name comes from
 * Push_PlateFixParkBase.
 */
using CommunicationThirdService.Common;

using PMS.Model.ThirdService;
using PMS.Model.PushInfo;
namespace ThirdServiceLib.PushServer.FunctionOperate.Push_PlateFixPark.OutBaseInfo
{
    public abstract class OutBaseInfoBase : Push_PlateFixParkBase
    {
        public OutBaseInfoBase()
        {
            this.pushType = 2;
        }
    }
}
