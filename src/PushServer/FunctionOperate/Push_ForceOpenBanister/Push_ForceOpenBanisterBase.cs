/*
 * Supplies the shared loading path for force-open-barrier pushes. Each PushInfoDetail is resolved
 * through GetDataModel into a stored force-open record plus the mapped external parking lot id.
 * The result goes to a GetInfoModel overload that subclasses override to build the outgoing
 * request. Process handles one detail and ProcessList a batch; both log any exception and return
 * false, and only details whose record and park mapping both exist reach GetInfoModel.
 */
using CommunicationThirdService.Common;
using ThirdServiceLib.PushServer.FunctionOperate;
using PMS.BLL.businessSetting;
using PMS.Model.businessSetting;
using PMS.Model.PushInfo;
using System;
using System.Collections.Generic;

namespace ThirdServiceLib.PushServer.FunctionOperate.Push_ForceOpenBanister
{
    public abstract class Push_ForceOpenBanisterBase : FunctionOperateBase
    {
        public Push_ForceOpenBanisterBase() : base()
        {
            pushTableName = "ForceOpenBanister";
        }

        protected override bool Process(PushInfoDetail pushInfoDetail)
        {
            bool flag = false;
            string ParkID = string.Empty;
            PushInfo_ForceOpenBanister model = null;
            try
            {
                model = GetDataModel(pushInfoDetail, ref ParkID);
                if (model != null)
                {
                    flag = GetInfoModel(model, ParkID);
                }
            }
            catch (Exception ex)
            {
                MyLog.Instance.ExceptionLog(ex.ToString());
            }
            return flag;
        }

        protected override bool ProcessList(List<PushInfoDetail> pushInfoDetail)
        {
            bool flag = false;
            List<PushInfo_ForceOpenBanister> modelList = new List<PushInfo_ForceOpenBanister>();
            List<string> IdList = new List<string>();
            PushInfo_ForceOpenBanister model = null;
            string ParkID = string.Empty;
            try
            {
                foreach (PushInfoDetail detail in pushInfoDetail)
                {
                    // Details that do not resolve are skipped without notice. modelList and IdList
                    // grow together, so IdList[i] is the lot id for modelList[i]. For example,
                    // three details where the second has an empty PushKey give two models and two
                    // ids. A throw on any detail abandons the whole batch.
                    model = GetDataModel(detail, ref ParkID);
                    if (model != null)
                    {
                        modelList.Add(model);
                        IdList.Add(ParkID);
                    }
                }
                // If no detail resolved, GetInfoModel is not called and the batch returns false.
                if (modelList.Count > 0)
                {
                    flag = GetInfoModel(modelList, IdList);
                }
            }
            catch (Exception ex)
            {
                MyLog.Instance.ExceptionLog(ex.ToString());
            }
            return flag;
        }

        /// <summary>
        /// Returns null unless PushKey and ParkID are non-empty, a record exists under PushKey, and
        /// a park mapping for ParkID and ServerID has a non-empty ParkinglotId. ParkID is written
        /// only on success, so on failure the caller's value stays unchanged.
        /// </summary>
        protected virtual PushInfo_ForceOpenBanister GetDataModel(PushInfoDetail pushInfoDetail, ref string ParkID)
        {
            PushInfo_ForceOpenBanister model = null;
            if (!string.IsNullOrEmpty(pushInfoDetail.PushKey) && !string.IsNullOrEmpty(pushInfoDetail.ParkID))
            {
                var pushInfo = pushInfobuss.GetModel_ForceOpenBanister(pushInfoDetail.PushKey);
                if (pushInfo != null)
                {
                    PushParkInfo pushInfoModel = pushParkInfobuss.GetModel(pushInfoDetail.ParkID, pushInfoDetail.ServerID);
                    if (pushInfoModel != null && !string.IsNullOrEmpty(pushInfoModel.ParkinglotId))
                    {
                        ParkID = pushInfoModel.ParkinglotId;
                        model = pushInfo;
                    }
                }
            }
            return model;
        }

        /// <summary>
        /// Both GetInfoModel overloads return false here; a subclass overrides the one that matches
        /// the path it uses, single or list.
        /// </summary>
        protected virtual bool GetInfoModel(PushInfo_ForceOpenBanister T_PAK_Parkinglotmodel, string ParkID)
        {
            return false;
        }

        protected virtual bool GetInfoModel(List<PushInfo_ForceOpenBanister> T_PAK_ParkinglotmodelList, List<string> ParkID)
        {
            return false;
        }
    }
}
