/*
 * Drives token requests. Function turns a token-invalid event into a PushInfoDetail that carries
 * only the park and server ids, and hands it to the inherited PushInfo. Process resolves those two
 * ids to a park mapping and lets the subclass fill the token request through the abstract
 * GetInfoModel.
 */
using CommunicationThirdService.Common;
using CommunicationThirdService.PushTargetType;
using ThirdServiceLib.PushServer.FunctionOperate;
using PMS.BLL.PushInfo;
using PMS.BLL.PushInfoManagement;
using PMS.Model;
using PMS.Model.PushInfo;
using System;

namespace ThirdServiceLib.PushServer.FunctionOperate.Push_GetToken
{
    public abstract class GetTokenBase : FunctionOperateBase
    {
        public GetTokenBase() : base()
        {
            pushType = (int)PushCommDeviceTypes.GetToken;
        }

        public virtual void Function(TokenInvalidEventArgs e)
        {
            PushInfoDetail detail = new PushInfoDetail();
            // A null event, or a missing park or server id, ends here without pushing anything.
            // PushKey is left unset because only the two ids are needed.
            if (e != null && !string.IsNullOrEmpty(e.parkID) && !string.IsNullOrEmpty(e.serverID))
            {
                detail.ServerID = e.serverID;
                detail.ParkID = e.parkID;
                PushInfo(detail);
            }
        }

        protected override bool Process(PushInfoDetail pushInfoDetail)
        {
            bool flag = false;
            try
            {
                // Empty ids or a missing mapping return false without calling GetInfoModel.
                if (!string.IsNullOrEmpty(pushInfoDetail.ParkID) && !string.IsNullOrEmpty(pushInfoDetail.ServerID))
                {
                    var pushInfoModel = pushParkInfobuss.GetModel(pushInfoDetail.ParkID, pushInfoDetail.ServerID);
                    if (pushInfoModel != null)
                    {
                        flag = GetInfoModel(pushInfoModel);
                    }
                }
            }
            catch (Exception ex)
            {
                MyLog.Instance.ExceptionLog(ex.ToString());
            }
            return flag;
        }

        protected abstract bool GetInfoModel(PushParkInfo pushParkInfo);
    }
}
