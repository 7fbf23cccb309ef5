/*
 * Looks up the parking lot record and passes it, together with its ParkinglotID, to the subclass's
 * GetInfoModel. ProcessArea returns that result.
 */
using CommunicationThirdService.Common;
using PMS.Model.PushInfo;
using System;
using ThirdServiceLib.TCPCommunication;
using ThirdServiceLib.TCPCommunication.ServerCommunication;

namespace ThirdServiceLib.PushServer.FunctionOperate.Push_AreaSpaceInfo
{
    /// <summary>
    /// 泊车服务器管理的空间区域的信息数据推送
    /// 该类主要是根据空间区域信息做推送
    /// </summary>
    public abstract class Push_AreaSpaceInfoBase : SpaceOperateBase
    {
        public Push_AreaSpaceInfoBase()
        {
            pushTableName = "AreaKd2";
        }

        protected override bool ProcessArea()
        {
            bool flag = false;
            string areaNo = "";
            try
            {
                // When no record is found, the result is false and GetInfoModel is not called. An
                // exception from the lookup or from the subclass is logged and also gives false.
                PushInfo_Parkinglot PushInfo_ParkinglotModel = pushInfobuss.GetModel_ParkinglotInfo(areaNo);
                if (PushInfo_ParkinglotModel != null)
                {
                    string ParkID = PushInfo_ParkinglotModel.ParkinglotID;

                    flag = GetInfoModel(PushInfo_ParkinglotModel, ParkID);
                }
            }
            catch (Exception ex)
            {
                MyLog.Instance.ExceptionLog(ex.ToString());
            }

            return flag;
        }

        protected abstract bool GetInfoModel(PushInfo_Parkinglot PushInfo_ParkinglotModel, string ParkID);
    }
}
