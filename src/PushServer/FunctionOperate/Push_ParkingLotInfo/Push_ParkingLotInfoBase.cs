/*
 * Loads a parking lot record and passes it, with its own ParkinglotID, to the abstract
 * GetInfoModel. The constructor sets pushTableName to T_PAK_Parkinglot. Process returns false when
 * no record is found or a step throws.
 */
using CommunicationThirdService.Common;
using PMS.Model.PushInfo;
using System;

namespace ThirdServiceLib.PushServer.FunctionOperate.Push_ParkingLotInfo
{
    public abstract class Push_ParkingLotInfoBase : FunctionOperateBase
    {
        public Push_ParkingLotInfoBase()
        {
            pushTableName = "T_PAK_Parkinglot";
        }

        protected override bool Process(PushInfoDetail pushInfoDetail)
        {
            bool result = false;
            try
            {
                // pushInfoDetail is not read: the lookup takes a fixed argument, so every detail
                // loads the same record.
                PushInfo_Parkinglot ParkinglotInfo = pushInfobuss.GetModel_ParkinglotInfo("");
                if (ParkinglotInfo != null)
                {
                    // The lot's own ParkinglotID serves as the park ID here, with no park mapping
                    // lookup.
                    result = GetInfoModel(ParkinglotInfo, ParkinglotInfo.ParkinglotID);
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
        /// <param name="T_PAK_Parkinglotmodel"></param>
        /// <returns></returns>
        protected abstract bool GetInfoModel(PushInfo_Parkinglot T_PAK_Parkinglotmodel, string ParkID);
    }
}
