/*
 * Turns push detail rows into license plate records and passes them to GetInfoModel, either one at
 * a time through Process or as a batch through ProcessList. GetDataModel loads the plate by
 * PushKey and the park mapping by ParkID and ServerID. It then replaces the plate's ParkID with
 * the mapped parking lot id and hands the old value back through ParkID. Both GetInfoModel forms
 * return false here, so a subclass has to override the form its path calls.
 */
using System;
using PMS.Model.businessSetting;
using PMS.Model.PushInfo;
using PMS.Model.ThirdService;
using CommunicationThirdService.Common;
using System.Collections.Generic;

namespace ThirdServiceLib.PushServer.FunctionOperate.Push_CertificateInfo
{
    /// <summary>
    /// 泊车服务器推送车牌信息
    /// 该类主要是打开车牌的对应的平台（基础信息和非基础类的信息），然后判断推送类型，执行推送，或者做弹性推送
    /// </summary>
    public abstract class Push_CertificateInfoBase : FunctionOperateBase
    {
        private PMS.BLL.businessSetting.LicensePlateBusiness LicensePlateBuss = new PMS.BLL.businessSetting.LicensePlateBusiness();

        public Push_CertificateInfoBase()
        {
            pushTableName = "LicensePlate";
        }

        protected override bool Process(PushInfoDetail pushInfoDetail)
        {
            bool flag = false;
            string ParkID = string.Empty;
            PMS.Model.businessSetting.LicensePlate model = null;
            try
            {
                // A row that fails any lookup yields null, and the result is false without calling
                // GetInfoModel. Exceptions are logged and also give false.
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
            List<PMS.Model.businessSetting.LicensePlate> ModelList = new List<PMS.Model.businessSetting.LicensePlate>();
            List<string> ParkIDList = new List<string>();
            PMS.Model.businessSetting.LicensePlate model = null;
            string ParkID = string.Empty;
            try
            {
                // Skipped rows are added to neither list, so ModelList and ParkIDList keep
                // matching indexes. ParkID is reused across rows and is read only when a model
                // came back.
                foreach (PushInfoDetail mode in pushInfoDetail)
                {
                    model = GetDataModel(mode, ref ParkID);
                    if (model != null)
                    {
                        ModelList.Add(model);
                        ParkIDList.Add(ParkID);
                    }
                }
                // GetInfoModel runs once for the whole batch, and not at all when every row was
                // skipped.
                if (ModelList.Count > 0)
                {
                    flag = GetInfoModel(ModelList, ParkIDList);
                }
            }
            catch (Exception ex)
            {
                MyLog.Instance.ExceptionLog(ex.ToString());
            }
            return flag;
        }

        /// <summary>
        /// 车牌推送数据转换为泊车数据
        /// </summary>
        /// <param name="pushInfoDetail">车牌推送数据</param> 
        /// <param name="ParkID">返回车场ID</param> 
        /// <returns>泊车车牌数据库数据</returns>
        protected virtual PMS.Model.businessSetting.LicensePlate GetDataModel(PushInfoDetail pushInfoDetail, ref string ParkID)
        {
            PMS.Model.businessSetting.LicensePlate model = null;

            // Both PushKey and ParkID must be non-empty, the plate must exist, and the mapping
            // must exist with a non-empty ParkinglotId. Otherwise null is returned and ParkID
            // keeps its incoming value.
            if (!string.IsNullOrEmpty(pushInfoDetail.PushKey) && !string.IsNullOrEmpty(pushInfoDetail.ParkID))
            {
                PMS.Model.businessSetting.LicensePlate T_PAK_ParkinglotmodelOld = LicensePlateBuss.GetModel(pushInfoDetail.PushKey);
                if (T_PAK_ParkinglotmodelOld != null)
                {
                    PushParkInfo pushParkInfomodel = pushParkInfobuss.GetModel(pushInfoDetail.ParkID, pushInfoDetail.ServerID);
                    if (pushParkInfomodel != null && !string.IsNullOrEmpty(pushParkInfomodel.ParkinglotId))
                    {
                        // Example: a plate stored with ParkID A whose mapping gives ParkinglotId B
                        // returns A through the ref parameter and a model whose ParkID is B.
                        ParkID = T_PAK_ParkinglotmodelOld.ParkID;
                        T_PAK_ParkinglotmodelOld.ParkID = pushParkInfomodel.ParkinglotId;

                        model = T_PAK_ParkinglotmodelOld;
                    }
                }
            }

            return model;
        }

        /// <summary>
        /// 车牌PMS数据转换为泊车推送的数据
        /// </summary>
        /// <param name="T_PAK_Parkinglotmodel">数据库车牌信息</param> 
        /// <param name="ParkID">车场ID</param> 
        /// <returns>成功true,失败false</returns>
        protected virtual bool GetInfoModel(PMS.Model.businessSetting.LicensePlate T_PAK_Parkinglotmodel, string ParkID)
        {
            return false;
        }

        /// <summary>
        /// 车牌PMS数据转换为泊车推送的数据
        /// </summary>
        /// <param name="T_PAK_ParkinglotmodelList">数据库车牌信息</param> 
        /// <param name="ParkID">车场ID</param> 
        /// <returns>成功true,失败false</returns>
        protected virtual bool GetInfoModel(List<PMS.Model.businessSetting.LicensePlate> T_PAK_ParkinglotmodelList, List<string> ParkID)
        {
            return false;
        }
    }
}
