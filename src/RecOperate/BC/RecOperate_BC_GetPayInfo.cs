/*
 * Answers a query for a vehicle's unpaid fee. GetDealInfo asks PaymentProcess.GetFeeInfo for the
 * fee details of the request's plateId and sends any result back unchanged. A null result, a
 * missing request or an exception produces a fail reply that echoes plateId and recordId.
 */
using Common;
using PMS.Model.Payment;
using PMS.Model.ThirdService.BC;
using System;
using ThirdServiceLib.RecOperate.BC;

namespace ThirdServiceLib.RecOperate.BC
{
    /// <summary>
    /// 查询交易信息
    /// </summary>
    public class RecOperate_BC_GetPayInfo : RecOperate_BC
    {
        public override void Process(object sender, EventArgs e)
        {
            try
            {
                if (sender != null)
                {
                    GetPayInfo Info = (GetPayInfo)sender;
                    if (Info != null && Info.request != null)
                    {
                        GetDealInfo(Info);
                    }
                }
            }
            catch (Exception ex)
            {
                WriteExLog(ex.ToString());
            }
        }
        /// <summary>
        /// 未支付金额详细
        /// </summary>
        /// <param name="Info"></param>
        protected virtual void GetDealInfo(GetPayInfo Info)
        {
            GetPayInfo.Request RecModel = (GetPayInfo.Request)Info.request;
            try
            {
                if (RecModel != null)
                {
                    // Only plateId drives the lookup. recordId is used only to fill the fail
                    // reply.
                    GetPayInfo.ResultSuc model = PMS.BLL.Payment.PaymentProcess.GetFeeInfo(RecModel.plateId);
                    if (model != null)
                    {
                        SendCfmInfo_Suc(Info, model);
                    }
                    else
                    {
                        SendCfmInfo_Fail(Info, RecModel);
                    }
                }
                else
                {
                    SendCfmInfo_Fail(Info, RecModel);
                }
            }
            catch (Exception ex)
            {
                SendCfmInfo_Fail(Info, RecModel);
                WriteExLog(ex.ToString());
            }
        }
        /// <summary>
        /// 回复成功
        /// </summary>
        /// <param name="Model"></param>
        protected virtual void SendCfmInfo_Suc(GetPayInfo Model, GetPayInfo.ResultSuc CfmModel)
        {

            // The lookup result becomes the reply as it is, with no status field added here.
            Model.result = CfmModel;
            SendCfmInfo(Model);
        }

        /// <summary>
        /// 回复失败
        /// </summary>
        /// <param name="Model"></param>
        protected virtual void SendCfmInfo_Fail(GetPayInfo Model, GetPayInfo.Request RecModel)
        {

            // The fail reply is built from the request's values alone, so the caller gets back the
            // identifiers it sent.
            GetPayInfo.ResultFail CfmModel = new GetPayInfo.ResultFail()
            {
                plateId = RecModel.plateId,
                recordId = RecModel.recordId
            };

            Model.result = CfmModel;
            SendCfmInfo(Model);
        }
    }
}
