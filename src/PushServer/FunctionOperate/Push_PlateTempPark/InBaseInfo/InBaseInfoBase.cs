/*
 * Marks pushes built on this base with pushType 1; everything else comes from
 * Push_PlateTempParkBase.
 */
using PMS.Model.PushInfo;
using PMS.Model.ThirdService;

namespace  ThirdServiceLib.PushServer.FunctionOperate.Push_PlateTempPark.InBaseInfo
{
    public abstract class InBaseInfoBase : Push_PlateTempParkBase
    {
        public  InBaseInfoBase()
        {
            this.pushType = 1;
        }
    }
}
