/*
 * Turns a batch of pay detail records into one PayInfo request with a PayPara entry per record. It
 * sets pushMode to 1 and overrides only the list form of GetInfoModel. Amounts are converted from
 * yuan to whole fen, and the Remark code is converted to a numeric payType. CheckResult passes
 * result checking to Common_BlackCat.CheckResult_BlackCat_PayRecord.
 */
using CommunicationThirdService.Common;
using PMS.Model.PushInfo;
using PMS.Model.ThirdService.BlackCat;
using System;
using System.Collections.Generic;

namespace ThirdServiceLib.PushServer.FunctionOperate.Push_PayInfo
{
    public class PayInfoBase_BlackCat : PayInfoBase
    {
        public PayInfoBase_BlackCat()
        {
            InfoModel = new PayInfo();
            pushMode = 1;
           
        }

        protected override bool GetInfoModel(List<Push_PayDetailInfo> T_PAK_ParkinglotmodelList, List<string> ParkID)
        {
            bool result = false;
            try
            {
                // The cast throws unless InfoModel is the PayInfo from the constructor; the catch
                // then returns false.
                PayInfo payInfo = (PayInfo)InfoModel;
                PayInfo.Request request = new PayInfo.Request();
                request.list = new List<PayInfo.PayPara>();

                PayInfo.PayPara infoModel = null;
                // A null list throws here and ends in false; records are added in input order.
                foreach (var payInfoModel in T_PAK_ParkinglotmodelList)
                {
                    infoModel = new PayInfo.PayPara();
                    infoModel.recordId = "";
                    infoModel.carNo = payInfoModel.cd_id;
                    // Yuan are scaled to fen before Convert.ToInt32 rounds, so 12.6 becomes 1260.
                    infoModel.fullFee = Convert.ToInt32(payInfoModel.addMonLater * 100);
                    // Convert.ToInt32 rounds halves to the even integer, so 1234.5 fen becomes
                    // 1234, and a value outside the Int32 range throws OverflowException, which
                    // fails the whole batch.
                    infoModel.payFee = Convert.ToInt32(payInfoModel.addMonReal * 100);
                    infoModel.payTime = Common.GetTimeStamp(payInfoModel.AddMsg);

                    // Only Remark values "1", "3", "4", "6" and "7" are converted; any other value
                    // leaves payType as the new PayPara set it.
                    switch (payInfoModel.Remark)
                    {
                        case "1":
                            infoModel.payType = 0;
                            break;
                        case "3":
                            infoModel.payType = 4;
                            break;
                        case "4":
                            infoModel.payType = 2;
                            break;
                        case "6":
                            infoModel.payType = 7;
                            break;
                        case "7":
                            infoModel.payType = 3;
                            break;
                    }
                    infoModel.payReason = 0;
                    infoModel.scheduling = 0;

                    request.list.Add(infoModel);
                }

                // An empty input list leaves the model's request unchanged and returns false.
                if (request.list.Count > 0)
                {
                    ((InfoBase_BlackCat)payInfo).request = request;
                    result = true;
                }
            }
            catch (Exception e)
            {
                MyLog.Instance.ExceptionLog(e.ToString());
            }

            return result;
        }

        /// <summary>
        /// The result is worked out entirely by the shared helper.
        /// </summary>
        protected override List<PushInfoDetail> CheckResult(List<PushInfoDetail> detail, PMS.Model.ThirdService.ResultBase model)
        {
            return Common_BlackCat.CheckResult_BlackCat_PayRecord(detail, model);
        }


    }
}
