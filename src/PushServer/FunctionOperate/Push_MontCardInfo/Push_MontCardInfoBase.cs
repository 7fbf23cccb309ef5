/*
 * Supplies the loading path for month-card pushes. GetDataModel turns a PushInfoDetail into the
 * stored card record for that key and park, and swaps in the mapped external parking lot id.
 * Process or ProcessList then hands the result to a GetInfoModel overload that subclasses
 * override. Both paths log exceptions and return false, and only details whose card and park
 * mapping both exist are forwarded.
 */
using CommunicationThirdService.Common;
using PMS.BLL.businessSetting;
using PMS.Model.businessSetting;
using PMS.Model.PushInfo;
using PMS.Model.ThirdService.SPT;
using ThirdServiceLib.PushServer;
using System;
using System.Collections.Generic;

namespace ThirdServiceLib.PushServer.FunctionOperate.Push_MontCardInfo
{
    public abstract class Push_MontCardInfoBase : FunctionOperateBase
    {
        private MonCdBscInfoBusiness MonCdBscInfoBuss = new MonCdBscInfoBusiness();
        public Push_MontCardInfoBase()
        {
            pushTableName = "MonCdBscInfo";
        }

        protected override bool Process(PushInfoDetail pushInfoDetail)
        {
            bool flag = false;
            string ParkID = string.Empty;
            MonCdBscInfo model = null;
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
            List<MonCdBscInfo> modelList = new List<MonCdBscInfo>();
            List<string> IdList = new List<string>();
            MonCdBscInfo model = null;
            string ParkID = string.Empty;
            try
            {
                foreach (PushInfoDetail detail in pushInfoDetail)
                {
                    // Models and local park ids are appended in pairs, so IdList[i] belongs to
                    // modelList[i]. A throw from any detail abandons the whole batch.
                    model = GetDataModel(detail, ref ParkID);
                    if (model != null)
                    {
                        modelList.Add(model);
                        IdList.Add(ParkID);
                    }
                }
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
        /// Returns null unless PushKey and ParkID are non-empty, a card exists for that key in that
        /// park, and the mapping for ParkID and ServerID has a non-empty ParkinglotId.
        /// </summary>
        protected virtual MonCdBscInfo GetDataModel(PushInfoDetail pushInfoDetail, ref string ParkID)
        {
            MonCdBscInfo model = null;
            if (!string.IsNullOrEmpty(pushInfoDetail.PushKey) && !string.IsNullOrEmpty(pushInfoDetail.ParkID))
            {
                MonCdBscInfo T_PAK_Parkinglotmodel = MonCdBscInfoBuss.GetModel(pushInfoDetail.PushKey, pushInfoDetail.ParkID);
                if (T_PAK_Parkinglotmodel != null)
                {
                    PushParkInfo pushInfoModel = pushParkInfobuss.GetModel(pushInfoDetail.ParkID, pushInfoDetail.ServerID);
                    if (pushInfoModel != null && !string.IsNullOrEmpty(pushInfoModel.ParkinglotId))
                    {
                        // Order matters here: the card's own ParkID is copied out before it is
                        // overwritten with the external id. For example, a card in park P1 mapped
                        // to lot X9 returns ParkID "P1" and a model whose ParkID is "X9". Swapping
                        // the two lines would return "X9" twice.
                        ParkID = T_PAK_Parkinglotmodel.ParkID;
                        T_PAK_Parkinglotmodel.ParkID = pushInfoModel.ParkinglotId;
                        model = T_PAK_Parkinglotmodel;
                    }
                }
            }
            return model;
        }

        /// <summary>
        /// The default overloads return false; a subclass overrides the one for the path it uses.
        /// </summary>
        protected virtual bool GetInfoModel(MonCdBscInfo T_PAK_Parkinglotmodel, string ParkID)
        {
            return false;
        }

        protected virtual bool GetInfoModel(List<MonCdBscInfo> T_PAK_ParkinglotmodelList, List<string> ParkID)
        {
            return false;
        }
    }
}
