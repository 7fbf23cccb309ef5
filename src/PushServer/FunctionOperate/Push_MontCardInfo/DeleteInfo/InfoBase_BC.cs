/*
 * Builds a BC whitelist entry with status "3" for a month card identified only by its push key.
 * Process is overridden, so the base GetDataModel lookup is skipped and no card record or park
 * mapping is read. Every field other than plate id and record id is sent empty.
 */
using CommunicationThirdService.Common;
using ThirdServiceLib.PushServer.FunctionOperate;
using PMS.BLL.businessSetting;
using PMS.Model.businessSetting;
using PMS.Model.PushInfo;
using PMS.Model.ThirdService.BC;
using System;
using System.Collections.Generic;

namespace ThirdServiceLib.PushServer.FunctionOperate.Push_MontCardInfo.DeleteInfo
{
    public class InfoBase_BC : InfoBase
    {
        public InfoBase_BC() : base()
        {
            InfoModel = new WhiteListUpload();
        }

        protected override bool Process(PushInfoDetail pushInfoDetail)
        {
            bool flag = false;
            string ParkID = string.Empty;
            try
            {
                // PushKey is passed straight through as the plate id, and ParkID is the empty
                // string here.
                flag = GetInfoModel_New(pushInfoDetail.PushKey, ParkID);
            }
            catch (Exception ex)
            {
                MyLog.Instance.ExceptionLog(ex.ToString());
            }
            return flag;
        }

        protected virtual bool GetInfoModel_New(string cdId, string ParkID)
        {
            bool flag = false;
            try
            {
                PMS.Model.ThirdService.BC.InfoBase_BC model = (WhiteListUpload)InfoModel;
                // As in the upload builder, the model's existing request is reused and its datas
                // replaced. A null request throws and yields false; otherwise one entry is added
                // and true is returned.
                var request = (WhiteListUpload.Request)model.request;
                request.datas = new List<WhiteListUpload.data>();
                var data = new WhiteListUpload.data()
                {
                    plateId = cdId,
                    owner = string.Empty,
                    certificate = string.Empty,
                    phone = string.Empty,
                    address = string.Empty,
                    effectieTime = string.Empty,
                    expiredTime = string.Empty,
                    carColor = string.Empty,
                    recordId = cdId,
                    carPos = string.Empty,
                    memo = string.Empty,
                    status = "3",
                    type = string.Empty,
                    staggeringTime = string.Empty,
                };
                request.datas.Add(data);
                flag = true;
            }
            catch (Exception ex)
            {
                MyLog.Instance.ExceptionLog(ex.ToString());
            }
            return flag;
        }
    }
}
