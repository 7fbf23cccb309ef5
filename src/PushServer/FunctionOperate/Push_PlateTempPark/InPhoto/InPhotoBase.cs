/*
 * Marks pushes built on this base with pushType 4, over Push_PlateTempParkBase.
 */
using PMS.Model.PushInfo;

namespace ThirdServiceLib.PushServer.FunctionOperate.Push_PlateTempPark.InPhoto
{
    public abstract class InPhotoBase : Push_PlateTempParkBase
    {
        public InPhotoBase()
        {
            this.pushType = 4;
        }
    }
}
