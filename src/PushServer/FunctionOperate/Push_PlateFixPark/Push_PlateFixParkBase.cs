/*
 * Shared flow for pushes fed by the MonCdInOutInfoTemp table. A queued PushInfoDetail is resolved
 * to its stored record by key and park id, and a subclass's GetInfoModel override then turns that
 * record into the outgoing request. Process handles one detail and ProcessList handles a batch;
 * both catch exceptions, log them and return false. The two GetInfoModel hooks default to false,
 * so a subclass that overrides only one overload gets false from the other path.
 */
using System;
using System.Collections.Generic;
using CommunicationThirdService.Common;
using PMS.Model.PushInfo;
using PMS.Model.ThirdService;

namespace ThirdServiceLib.PushServer.FunctionOperate.Push_PlateFixPark
{
    public  abstract class Push_PlateFixParkBase : FunctionOperateBase
    {
        public Push_PlateFixParkBase()
        {
            this.pushTableName = "MonCdInOutInfoTemp";
        }

        //单条业务处理
        protected  override bool Process(PushInfoDetail pushInfoDetail)
        {
            bool b = false;
            string ParkID = pushInfoDetail.ParkID;
            PushInfo_MonCdInOutInfoTemp T_PAK_Parkinglotmodel = null;
            try
            {
                T_PAK_Parkinglotmodel = GetDataModel(pushInfoDetail, ref ParkID);
                if (T_PAK_Parkinglotmodel != null)
                {
                    b = this.GetInfoModel(T_PAK_Parkinglotmodel, ParkID);
                }
                else
                {
                    // Deletion happens only on this single-record path; ProcessList skips records
                    // it cannot find without deleting their details.
                    pushInfoDetailbuss.Delete(pushInfoDetail);
                }
            }
            catch (Exception ex)
            {
                MyLog.Instance.ExceptionLog(ex.ToString());
            }
            return b;
        }

        //批量业务处理
        protected override bool ProcessList(List<PushInfoDetail> pushInfoDetail)
        {
            bool b = false;
            List<PushInfo_MonCdInOutInfoTemp> T_PAK_ParkinglotmodelList = new List<PushInfo_MonCdInOutInfoTemp>();
            List<string> ParkIDList = new List<string>();
            PushInfo_MonCdInOutInfoTemp T_PAK_Parkinglotmodel = null;
            string ParkID = string.Empty;
            try
            {
                foreach (PushInfoDetail pid in pushInfoDetail)
                {
                    // ParkID is one variable reused across the loop. GetDataModel writes it only
                    // on a hit, and only a hit adds to both lists, so ParkIDList[i] always belongs
                    // to T_PAK_ParkinglotmodelList[i].
                    T_PAK_Parkinglotmodel = GetDataModel(pid, ref ParkID);
                    if (T_PAK_Parkinglotmodel != null)
                    {
                        T_PAK_ParkinglotmodelList.Add(T_PAK_Parkinglotmodel);
                        ParkIDList.Add(ParkID);
                    }
                }
                // If no record is found, the hook is never called and false is returned.
                if (T_PAK_ParkinglotmodelList.Count > 0)
                {
                    b = this.GetInfoModel(T_PAK_ParkinglotmodelList, ParkIDList);
                }
            }
            catch (Exception ex)
            {
                MyLog.Instance.ExceptionLog(ex.ToString());
            }
            return b;
        }

        //数据库中查询推送数据
        protected virtual PushInfo_MonCdInOutInfoTemp GetDataModel(PushInfoDetail pushInfoDetail, ref string ParkID)
        {
            PushInfo_MonCdInOutInfoTemp T_PAK_Parkinglotmodel = null;
            // PushKey and ParkID must both be non-empty. Otherwise no lookup is made, and null is
            // returned with ParkID left unchanged.
            if (!(string.IsNullOrEmpty(pushInfoDetail.PushKey)
                  || string.IsNullOrEmpty(pushInfoDetail.ParkID)))
            {
                PushInfo_MonCdInOutInfoTemp t_PAK_Parkinglotmodel = pushInfobuss.GetModel_MonCdInOutInfoTemp(pushInfoDetail.PushKey, pushInfoDetail.ParkID);
                if (t_PAK_Parkinglotmodel != null)
                {
                    ParkID = pushInfoDetail.ParkID;
                    T_PAK_Parkinglotmodel = t_PAK_Parkinglotmodel;
                }
            }
            return T_PAK_Parkinglotmodel;
        }

        //模型实体赋值事件 单条
        protected virtual bool GetInfoModel(PushInfo_MonCdInOutInfoTemp T_PAK_Parkinglotmodel, string ParkID)
        {
            return false;
        }

        //模型实体赋值事件  批量
        protected virtual bool GetInfoModel(List<PushInfo_MonCdInOutInfoTemp> T_PAK_ParkinglotmodelList, List<string> ParkID)
        {
            return false;
        }
    }
}
