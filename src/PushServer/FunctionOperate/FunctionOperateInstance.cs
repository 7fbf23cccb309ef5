/*
 * Singleton that pushes an already built InfoBase straight to a named server, outside the queue,
 * and reports true only on a SUCCESS reply. Its Process override returns true, so the inherited
 * row-by-row path would send whatever InfoModel already holds.
 */
using PMS.Model.PushInfo;
using PMS.Model.ThirdService;
using System;

namespace ThirdServiceLib.PushServer.FunctionOperate
{
    public class FunctionOperateInstance: FunctionOperateBase
    {
        public static readonly FunctionOperateInstance Instance = new FunctionOperateInstance();
        public virtual bool PushInfo(InfoBase detail, string ServerID)
        {
            // Returns false for a null detail, an unavailable server, a failed push or any
            // exception; unlike the queued path, no GetToken handler is attached here.
            bool isWork = false;
            CommunicationThirdService.PushTargetType.Rsp rsp = new CommunicationThirdService.PushTargetType.Rsp();
            CommunicationThirdService.PushTargetType.IPushInfo iPushInfo = null;
            try
            {
                try
                {
                    if (detail != null)
                    {
                        if (IsServerUseful(ref iPushInfo, ServerID))
                        {
                            rsp = iPushInfo.InfoPush(detail, CommunicationThirdService.PushTargetType.InfoSendTypes.NoFormat);
                        }
                    }
                }
                catch (Exception ex)
                {
                    CommunicationThirdService.Common.MyLog.Instance.ExceptionLog(ex.ToString());
                }
                if (rsp.result == CommunicationThirdService.PushTargetType.RspResultTypes.SUCCESS)
                {
                    //推送成功
                    isWork = true;
                }
            }
            catch
            {
            }
            return isWork;
        }

        protected override bool Process(PushInfoDetail pushInfoDetail)
        {
            return true;
        }
    }
}
