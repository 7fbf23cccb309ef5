/*
 * Supplies the shared load-and-map flow for the temporary-parking push classes derived from it.
 * Process and ProcessList turn queue entries into TmpCdInOutInfoTemp records through GetDataModel,
 * then hand them to the single-record or list GetInfoModel overload that a subclass fills in; the
 * base versions of both return false. Exceptions in either path are logged and reported as false.
 */
using System;
using System.Collections.Generic;

namespace ThirdServiceLib.PushServer.FunctionOperate.Push_PlateTempPark
{
    //Push_PlateTempPark-----------------------
    /// <summary>
    /// Push_PlateTempPark的基类
    /// </summary>
    public abstract class Push_PlateTempParkBase : FunctionOperateBase
    {
        public Push_PlateTempParkBase()
        {
            pushTableName = "TmpCdInOutInfoTemp";
        }

        /// <summary>
        /// Handles one queue entry: a found record is handed to the single-record GetInfoModel,
        /// while a missing one gets its queue entry deleted and the call returns false.
        /// </summary>
        protected override bool Process(PMS.Model.PushInfo.PushInfoDetail pushInfoDetail)
        {
            bool blnIsTrue = false;
            string ParkID = string.Empty;

            PMS.Model.PushInfo.PushInfo_TmpCdInOutInfoTemp T_PAK_Parkinglotmodel = null;

            try
            {
                T_PAK_Parkinglotmodel = GetDataModel(pushInfoDetail,ref ParkID);
                if (T_PAK_Parkinglotmodel != null)
                {
                    // This trace goes through ExceptionLog even though nothing failed.
                    CommunicationThirdService.Common.MyLog.Instance.ExceptionLog("PushInfo_TmpCdInOutInfoTemp不为空");
                    blnIsTrue = GetInfoModel(T_PAK_Parkinglotmodel, ParkID);
                }
                else
                {
                    pushInfoDetailbuss.Delete(pushInfoDetail);
                }
            }
            catch (Exception ex) { CommunicationThirdService.Common.MyLog.Instance.ExceptionLog(ex.ToString()); }

            return blnIsTrue;
        }

        /// <summary>
        /// Loads each queue entry's record and builds a batch from those found; entries with no
        /// record are skipped, not deleted as in Process.
        /// </summary>
        protected override bool ProcessList(List<PMS.Model.PushInfo.PushInfoDetail> pushInfoDetail)
        {
            bool blnIsTrue = false;

            List<PMS.Model.PushInfo.PushInfo_TmpCdInOutInfoTemp> T_PAK_ParkinglotmodelList = new List<PMS.Model.PushInfo.PushInfo_TmpCdInOutInfoTemp>();
            List<string> ParkIDList = new List<string>();
            PMS.Model.PushInfo.PushInfo_TmpCdInOutInfoTemp T_PAK_Parkinglotmodel = null;
            string ParkID = string.Empty;
            try
            {
                foreach (PMS.Model.PushInfo.PushInfoDetail model in pushInfoDetail)
                {
                    T_PAK_Parkinglotmodel = GetDataModel(model, ref ParkID);
                    if (T_PAK_Parkinglotmodel != null)
                    {
                        T_PAK_ParkinglotmodelList.Add(T_PAK_Parkinglotmodel);
                        // ParkIDList stays index-aligned with the model list because both are
                        // appended together, and ParkID is only reassigned on a hit.
                        ParkIDList.Add(ParkID);
                    }
                }

                // If no entry loads, GetInfoModel is never called and the batch returns false.
                if (T_PAK_ParkinglotmodelList.Count > 0)
                {
                    blnIsTrue = GetInfoModel(T_PAK_ParkinglotmodelList, ParkIDList);
                }

            }
            catch (Exception ex) { CommunicationThirdService.Common.MyLog.Instance.ExceptionLog(ex.ToString()); }

            return blnIsTrue;
        }

        /// <summary>
        /// 通过发送队列来获取model信息---1内部权威数据
        /// </summary>
        protected virtual PMS.Model.PushInfo.PushInfo_TmpCdInOutInfoTemp GetDataModel(PMS.Model.PushInfo.PushInfoDetail pushInfoDetail,ref string ParkID)
        {
            PMS.Model.PushInfo.PushInfo_TmpCdInOutInfoTemp T_PAK_Parkinglotmodel = null;

            // An empty PushKey skips the lookup and returns null, leaving ParkID unchanged.
            if (!string.IsNullOrEmpty(pushInfoDetail.PushKey))
            {
                // The record is looked up by PushKey within the entry's ParkID; on success that
                // ParkID is copied to the ref argument.
                PMS.Model.PushInfo.PushInfo_TmpCdInOutInfoTemp model = pushInfobuss.GetModel_TmpCdInOutInfoTemp(pushInfoDetail.PushKey, pushInfoDetail.ParkID);
                if (model != null)
                {
                    ParkID = pushInfoDetail.ParkID;
                    T_PAK_Parkinglotmodel = model;
                }
                else
                {
                    CommunicationThirdService.Common.MyLog.Instance.ExceptionLog("PushInfo_TmpCdInOutInfoTemp==NULL");
                }
            }

            return T_PAK_Parkinglotmodel;
        }

        #region 基础类，做为继承类的模板

        /// <summary>
        /// 获取要推送的model信息
        /// </summary>
        protected virtual bool GetInfoModel(PMS.Model.PushInfo.PushInfo_TmpCdInOutInfoTemp T_PAK_Parkinglotmodel, string ParkID)
        {
            // Returns false unless a subclass overrides this overload; single-record classes
            // override this one and batch classes the list overload.
            return false;
        }

        /// <summary>
        /// 获取要推送的model信息
        /// </summary>
        protected virtual bool GetInfoModel(List<PMS.Model.PushInfo.PushInfo_TmpCdInOutInfoTemp> T_PAK_ParkinglotmodelList,List<string> ParkID)
        {
            return false;
        }
        #endregion
    }
}
