/*
 * Loads a temporary trading record by PushKey, swaps in the mapped ParkinglotId, and passes it
 * with the original park ID to the abstract GetInfoModel. The constructor sets pushTableName to
 * ParkLock, but Process reads through GetModel_TempTradingInfo. Process returns false if the key
 * is empty, the record or mapping is missing, the mapping's ParkinglotId is empty, or a step
 * throws.
 */
using CommunicationThirdService.Common;
using PMS.Model.PushInfo;
using System;

namespace ThirdServiceLib.PushServer.FunctionOperate.Push_ParkingSpace
{
    public abstract class Push_ParkingSpaceInfoBase : FunctionOperateBase
    {
        public Push_ParkingSpaceInfoBase()
        {
            pushTableName = "ParkLock";
        }


        protected override bool Process(PushInfoDetail pushInfoDetail)
        {
            bool result = false;
            try
            {
                if (!string.IsNullOrEmpty(pushInfoDetail.PushKey))
                {
                    PushInfo_TempTradingInfo TempTradingInfo = pushInfobuss.GetModel_TempTradingInfo(pushInfoDetail.PushKey);
                    if (TempTradingInfo != null)
                    {
                        // The mapping is found by the detail's ParkID together with its ServerID.
                        PushParkInfo pushParkInfoModel = pushParkInfobuss.GetModel(pushInfoDetail.ParkID, pushInfoDetail.ServerID);
                        if (pushParkInfoModel != null && !string.IsNullOrEmpty(pushParkInfoModel.ParkinglotId))
                        {
                            // Saving the local ID before the overwrite lets GetInfoModel keep it
                            // apart from the mapped ID now on the record.
                            string ParkID = TempTradingInfo.ParkID;//保存下本来的ID
                            TempTradingInfo.ParkID = pushParkInfoModel.ParkinglotId;
                            result = GetInfoModel(TempTradingInfo, ParkID);
                        }
                    }

                }
            }
            catch (Exception e)
            {
                MyLog.Instance.ExceptionLog(e.ToString());
            }
            return result;
        }

        /// <summary>
        /// 获取上报信息的Model
        /// </summary>
        /// <param name="TempTradingInfomodel"></param>
        /// <returns></returns>
        protected abstract bool GetInfoModel(PushInfo_TempTradingInfo TempTradingInfomodel, string ParkID);

    }
}
