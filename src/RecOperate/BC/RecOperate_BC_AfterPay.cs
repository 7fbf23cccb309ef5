/*
 * Handles notice of an online payment. OverDealInfo takes a serial number from recordId and finds
 * the matching in/out record, first through tmpCdInOutInfoTemp and then through
 * monCdInOutInfoTemp. It stores that record in the inherited tmpCdInOutInfoTempModel field, which
 * DoWork reads later. OKOpreate requires SendOpenDoor to return true before DoWork records the
 * payment through CommonRecOperate.DealEnd_OnlinePay. The outcome is sent back as a success or
 * fail reply carrying orderNo.
 */
using Common;
using PMS.Model.BC.Communication.TSDeal;
using PMS.Model.parkCharges;
using PMS.Model.ThirdService.BC;
using System;
using ThirdServiceLib.RecOperate.BC;

namespace ThirdServiceLib.RecOperate.BC
{
    /// <summary>
    /// 在线支付
    /// </summary>
    public class RecOperate_BC_AfterPay : RecOperate_BC
    {
        /// <summary>
        /// A null sender, or one with no request, gets no reply at all. A sender of another type
        /// makes the cast throw, and that error is only logged.
        /// </summary>
        public override void Process(object sender, EventArgs e)
        {
            try
            {
                if (sender != null)
                {
                    AfterPay Info = (AfterPay)sender;
                    if (Info != null && Info.request != null)
                    {

                        OverDealInfo(Info);
                    }
                }
            }
            catch (Exception ex)
            {
                WriteExLog(ex.ToString());
            }
        }
        /// <summary>
        /// 处理信息
        /// </summary>
        /// <param name="Info"></param>
        protected virtual void OverDealInfo(AfterPay Info)
        {
            AfterPay.Request RecModel = (AfterPay.Request)Info.request;
            try
            {
                if (RecModel != null)
                {
                    // The serial number is the part of recordId before its first '-', so "ABC-7"
                    // gives "ABC". A recordId without '-' makes Substring throw, and the catch
                    // sends a fail reply.
                    tmpCdInOutInfoTempModel = tmpCdInOutInfoTemp.GetModelBySerialNum((RecModel.recordId.Substring(0, RecModel.recordId.IndexOf('-'))));
                    if (tmpCdInOutInfoTempModel != null)
                    {
                        OKOpreate(Info, RecModel, tmpCdInOutInfoTempModel);
                    }
                    else
                    {
                        // The second lookup returns the same TmpCdInOutInfoTemp type, so OKOpreate
                        // treats both sources alike.
                        tmpCdInOutInfoTempModel = monCdInOutInfoTemp.GetModelBySerialNumAsTmp((RecModel.recordId.Substring(0, RecModel.recordId.IndexOf('-'))));
                        if (tmpCdInOutInfoTempModel != null)
                        {
                            OKOpreate(Info, RecModel, tmpCdInOutInfoTempModel);
                        }
                        else
                        {
                            SendCfmInfo_Fail(Info);
                        }
                    }
                }
                else
                {
                    SendCfmInfo_Fail(Info);
                }
            }
            catch (Exception ex)
            {
                SendCfmInfo_Fail(Info);
                WriteExLog(ex.ToString());
            }
        }

        private void OKOpreate(AfterPay Info, AfterPay.Request RecModel, TmpCdInOutInfoTemp tmpCdInOutInfoTempModel)
        {
            // Nothing is recorded unless SendOpenDoor returns true. If it returns false, only a
            // fail reply is sent.
            if (SendOpenDoor(tmpCdInOutInfoTempModel))
            {
                if (DoWork(RecModel) == true)
                {
                    SendCfmInfo_Suc(Info);
                }
                else
                {
                    SendCfmInfo_Fail(Info);
                }
            }
            else
            {
                SendCfmInfo_Fail(Info);
            }
        }

        /// <summary>
        /// 处理具体的
        /// </summary>
        protected virtual bool DoWork(AfterPay.Request RecModel)
        {
            // This needs tmpCdInOutInfoTempModel to be set by OverDealInfo first. tmSum is the
            // minutes from inTm to getTimes, rounded by Convert.ToInt32: an entry at 10:00 and
            // getTimes of 10:30:40 give 30.67, which becomes 31. Times that cannot be parsed throw
            // into OverDealInfo's catch.
            return CommonRecOperate.DealEnd_OnlinePay(new OnlinePayModel()
            {
                SerialNum = RecModel.recordId.Substring(0, RecModel.recordId.IndexOf('-')),
                tmSum = Convert.ToInt32((Convert.ToDateTime(RecModel.getTimes) - tmpCdInOutInfoTempModel.inTm).TotalMinutes),

                OrderId = RecModel.orderNo,
                PayTm = Convert.ToDateTime(RecModel.payTime),
                realCharge = SetMoneyFormat(RecModel.realCharge),
                profitCharge = SetMoneyFormat(RecModel.profitCharge),
                profitTime = Convert.ToDecimal(RecModel.profitTime)
            });
        }
        /// <summary>
        /// 回复成功
        /// </summary>
        /// <param name="Model"></param>
        protected virtual void SendCfmInfo_Suc(AfterPay Model)
        {
            AfterPay.Request RecModel = (AfterPay.Request)Model.request;
            AfterPay.Result CfmModel = new AfterPay.Result()
            {
                status = "success",
                orderNo = RecModel.orderNo,
            };

            Model.result = CfmModel;
            SendCfmInfo(Model);
        }

        /// <summary>
        /// 回复失败
        /// </summary>
        /// <param name="Model"></param>
        protected virtual void SendCfmInfo_Fail(AfterPay Model)
        {
            // The fail reply has the same shape as the success reply: a status plus the request's
            // orderNo.
            AfterPay.Request RecModel = (AfterPay.Request)Model.request;
            AfterPay.Result CfmModel = new AfterPay.Result()
            {
                status = "fail",
                orderNo = RecModel.orderNo
            };

            Model.result = CfmModel;
            SendCfmInfo(Model);
        }
    }
}
