/*
 * Builds a BlackCat ExpOpenRecord batch from force-opened barrier records and judges the reply.
 * Only the list overload of GetInfoModel is overridden, so the base ProcessList feeds it every
 * record that resolved. It maps each record to an ExpOpenPara, mostly with fixed values.
 * CheckResult then accepts the whole batch or none of it, depending on the reply code.
 */
using CommunicationThirdService.Common;
using ThirdServiceLib.PushServer.FunctionOperate;
using PMS.BLL.businessSetting;
using PMS.Model.businessSetting;
using PMS.Model.PushInfo;
using PMS.Model.ThirdService;
using PMS.Model.ThirdService.BlackCat;
using System;
using System.Collections.Generic;

namespace ThirdServiceLib.PushServer.FunctionOperate.Push_ForceOpenBanister.BaseInfo
{
    public class InfoBase_BlackCat : InfoBase
    {
        public InfoBase_BlackCat() : base()
        {
            InfoModel = new ExpOpenRecord();
            // The single-record GetInfoModel is not overridden here, so the base Process path
            // returns false for this class.
            pushMode = 1;
        }

        protected override bool GetInfoModel(List<PushInfo_ForceOpenBanister> T_PAK_ParkinglotmodelList, List<string> ParkID)
        {
            bool flag = false;
            try
            {
                ExpOpenRecord model = (ExpOpenRecord)InfoModel;
                var request = new ExpOpenRecord.Request();
                request.list = new List<ExpOpenRecord.ExpOpenPara>();
                ExpOpenRecord.ExpOpenPara t_info = null;
                foreach (PushInfo_ForceOpenBanister data in T_PAK_ParkinglotmodelList)
                {
                    t_info = new ExpOpenRecord.ExpOpenPara();
                    t_info.carNo = "00000000";
                    t_info.recordId = "";
                    t_info.exReason = 9;//推送默认是9
                    // inoutType is 0 only when devTag equals the literal 出票机, and 1 for any other
                    // value, including null.
                    t_info.inoutType = data.devTag == "出票机" ? 0 : 1;
                    t_info.stationId = data.devAdr == null ? "" : data.devAdr;
                    t_info.laneId = "";
                    t_info.kinds = 0;
                    t_info.expOpenTime = Common.GetTimeStamp(data.doTm);
                    t_info.picUrl = string.IsNullOrEmpty(data.devPic) ? "" : data.devPic;
                    t_info.scheduling = 0;
                    request.list.Add(t_info);
                }
                // With no records, no request is attached and false is returned, so any earlier
                // request on InfoModel stays in place.
                if (request.list.Count > 0)
                {
                    model.request = request;
                    flag = true;
                }
            }
            catch (Exception ex)
            {
                MyLog.Instance.ExceptionLog(ex.ToString());
            }
            return flag;
        }

        protected override List<PushInfoDetail> CheckResult(List<PushInfoDetail> detail, ResultBase model)
        {
            var list = new List<PushInfoDetail>();
            var resp = (ExpOpenRecord.Result)model;
            // This check is all or nothing. A non-null result with code "0" returns every detail
            // passed in, and a null result or any other code returns an empty list. The cast
            // throws if model is a different result type.
            if (resp != null && resp.code == "0")
            {
                list = detail;

            }
            return list;
        }
    }
}
