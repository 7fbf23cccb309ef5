/*
 * Turns one pending AddMonToTmpDealTemp push batch into a RecordBill request. The constructor sets
 * the inherited InfoModel to a RecordBill. When the base class has fetched a batch, GetInfoModel
 * copies each entry into that model's request list. It returns true only when the whole copy
 * succeeds.
 */
using PMS.Model.PushInfo;
using PMS.Model.ThirdService.BlackCat;
using System;

namespace ThirdServiceLib.PushServer.FunctionOperate.Push_RecordBill
{
    public class Push_RecordBill : Push_RecordBillBase
    {
        public Push_RecordBill()
        {
            // GetInfoModel casts InfoModel to RecordBill, so it must hold a RecordBill before
            // ProcessArea runs.
            InfoModel = new RecordBill();
        }

        protected override bool GetInfoModel( PushInfo_AddMonToTmpDealTemp AddMonToTmpDealTempModel, string ParkID)
        {
            bool reutrnflag = false;
            try
            {
                RecordBill model = (RecordBill)InfoModel;
                RecordBill.Request requestInfo = new RecordBill.Request();
                PMS.Model.PushInfo.AddMonToTmpDealTemp[] pushInfoTemp = AddMonToTmpDealTempModel.list;
                // The output array matches the input length, and entry j is copied from input
                // entry j, so order is kept. An empty batch gives an empty list and still returns
                // true.
                RecordBill.AddMonToTmpDealTemp[] recordBillTemp = new RecordBill.AddMonToTmpDealTemp[pushInfoTemp.Length];
                for (int j = 0; j < pushInfoTemp.Length; j++)
                {
                    recordBillTemp[j] = new RecordBill.AddMonToTmpDealTemp();
                    recordBillTemp[j].carNo = pushInfoTemp[j].carNo;
                    recordBillTemp[j].fullFee = pushInfoTemp[j].fullFee;
                    recordBillTemp[j].payFee = pushInfoTemp[j].payFee;
                    recordBillTemp[j].recordId = pushInfoTemp[j].recordId;
                    recordBillTemp[j].payReason = pushInfoTemp[j].payReason;
                    recordBillTemp[j].payTime = pushInfoTemp[j].payTime;
                    recordBillTemp[j].payType = pushInfoTemp[j].payType;
                }

                requestInfo.list = recordBillTemp;
                model.request = requestInfo;

                reutrnflag = true;

            }
            catch (Exception ex)
            {
                // Any failure, such as a null list, is logged, and the method returns false with
                // the model left as it was.
                CommunicationThirdService.Common.MyLog.Instance.ExceptionLog(ex.ToString());
            }
            return reutrnflag;
        }
    }
}
