/*
 * Marks pushes built on this base with pushType 5, on top of the table name set by
 * Push_PlateFixParkBase.
 */
using CommunicationThirdService.Common;
using PMS.Model.ThirdService;

namespace ThirdServiceLib.PushServer.FunctionOperate.Push_PlateFixPark.OutPhoto
{
    public abstract class OutPhotoBase : Push_PlateFixParkBase
    {
        public OutPhotoBase()
        {
            this.pushType = 5;
        }
    }
}
