/*
 * Reads pay detail records and hands them to subclasses that build the pushed model, one at a time
 * or as a batch. The constructor sets pushTableName to AddMonToTmpDealTemp. Process and
 * ProcessList both use GetDataModel, which fetches the record, looks up its park mapping and swaps
 * in the mapped ParkinglotId. The two GetInfoModel overloads return false until a subclass
 * overrides the one its push uses.
 */
using CommunicationThirdService.Common;
using PMS.Model.PushInfo;
using System;
using System.Collections.Generic;

namespace ThirdServiceLib.PushServer.FunctionOperate.Push_PayInfo
{
    public abstract class Push_PayInfoBase : FunctionOperateBase
    {

        public Push_PayInfoBase()
        {
            pushTableName = "AddMonToTmpDealTemp";
        }

        protected override bool Process(PushInfoDetail pushInfoDetail)
        {
            bool result = false;
            string ParkID = string.Empty;
            Push_PayDetailInfo payInfoModel = null;
            try
            {
                // GetDataModel writes the record's original park ID into ParkID only when it
                // returns a record.
                payInfoModel = GetDataModel(pushInfoDetail, ref ParkID);
                if (payInfoModel != null)
                {
                    // Unless a subclass overrides the single-record GetInfoModel, this returns
                    // false.
                    result = GetInfoModel(payInfoModel, ParkID);
                }
            }
            catch (Exception e)
            {

                MyLog.Instance.ExceptionLog(e.ToString());
            }
            return result;
        }

        protected override bool ProcessList(List<PushInfoDetail> pushInfoDetail)
        {
            bool result = false;
            List<Push_PayDetailInfo> payInfoModelList = new List<Push_PayDetailInfo> { };
            List<string> ParkIDList = new List<string> { };

            Push_PayDetailInfo payInfoModel = null;
            string ParkID = string.Empty;
            try
            {
                // GetDataModel catches its own exceptions, so one bad detail is skipped without
                // stopping the rest of the batch.
                foreach (var item in pushInfoDetail)
                {
                    payInfoModel = GetDataModel(item, ref ParkID);
                    if (payInfoModel != null)
                    {
                        payInfoModelList.Add(payInfoModel);
                        // Both lists grow together, so ParkIDList at index i holds the original
                        // park ID of payInfoModelList at index i.
                        ParkIDList.Add(ParkID);
                    }
                }
                // If every detail was skipped, the list GetInfoModel is never called and the
                // result is false.
                if (payInfoModelList.Count > 0)
                {
                    result = GetInfoModel(payInfoModelList, ParkIDList);
                }
            }
            catch (Exception e)
            {

                MyLog.Instance.ExceptionLog(e.ToString());
            }
            return result;
        }

        /// <summary>
        /// 获取上报的数据
        /// </summary>
        /// <param name="pushInfoDetail"></param>
        /// <param name="ParkID"></param>
        /// <returns></returns>
        protected virtual Push_PayDetailInfo GetDataModel(PushInfoDetail pushInfoDetail, ref string ParkID)
        {
            Push_PayDetailInfo payInfo = null;
            // Both PushKey and ParkID must be non-empty, because the record is fetched by the two
            // together.
            if (!string.IsNullOrEmpty(pushInfoDetail.PushKey) && !string.IsNullOrEmpty(pushInfoDetail.ParkID))
            {
                try
                {
                    Push_PayDetailInfo payInfoModel = pushInfobuss.GetModel_PayDetailInfo(pushInfoDetail.PushKey, pushInfoDetail.ParkID);
                    if (payInfoModel != null)
                    {
                        PushParkInfo pushParkInfoModel = pushParkInfobuss.GetModel(pushInfoDetail.ParkID, pushInfoDetail.ServerID);
                        if (pushParkInfoModel != null && !string.IsNullOrEmpty(pushParkInfoModel.ParkinglotId))
                        {
                            // The local ID is read before the record's ParkID is overwritten with
                            // the mapped ParkinglotId.
                            ParkID = payInfoModel.ParkID;//保存下本来的ID
                            payInfoModel.ParkID = pushParkInfoModel.ParkinglotId;
                            payInfo = payInfoModel;
                        }
                        else
                        {
                            // A missing mapping and a missing record are logged with different
                            // messages, and both return null.
                            MyLog.Instance.ExceptionLog("Push_PayDetailInfo-PushParkInfo==NULL");
                        }
                    }
                    else
                    {
                        MyLog.Instance.ExceptionLog("Push_PayDetailInfo==NULL");
                    }

                }
                catch (Exception e)
                {
                    // Exceptions are logged with a prefix and swallowed, so the caller only sees a
                    // null result.
                    MyLog.Instance.ExceptionLog("Push_PayDetailInfo" + e.ToString());
                }
            }
            return payInfo;
        }

        /// <summary>
        /// 获取上报信息的Model
        /// </summary>
        /// <param name="T_PAK_Parkinglotmodel"></param>
        /// <returns></returns>
        protected virtual bool GetInfoModel(Push_PayDetailInfo T_PAK_Parkinglotmodel, string ParkID)
        {
            return false;
        }

        /// <summary>
        /// Returns false unless overridden; ProcessList depends on this overload, and the two lists
        /// it receives are index-aligned.
        /// </summary>
        protected virtual bool GetInfoModel(List<Push_PayDetailInfo> T_PAK_ParkinglotmodelList, List<string> ParkID)
        {
            return false;
        }

    }
}
