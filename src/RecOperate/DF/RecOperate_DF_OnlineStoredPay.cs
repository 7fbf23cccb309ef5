/*
 * Handles an online stored-value payment request. Process casts the sender to the request and
 * passes it to OverDealInfo, which loads the temporary in/out record by the transaction serial
 * number, builds an OnlinePay request from it and pushes that on the main channel without
 * confirmation. When the reply shows nothing left to pay, the gate is opened, the payment is
 * recorded through DoWork and an ACK result is sent through SendCfmInfo; every other path sends a
 * NACK. Amounts go out multiplied by 100 as integers and come back divided by 100.
 */
using CommunicationThirdService.PushTargetType;
using PMS.BLL.businessSetting;
using PMS.BLL.parkCharges;
using PMS.Model.parkCharges;
using PMS.Model.ThirdService.BC;
using PMS.Model.ThirdService.DF;
using System;
using System.Collections.Generic;
using System.Data;

namespace ThirdServiceLib.RecOperate.DF
{
    public class RecOperate_DF_OnlineStoredPay : RecOperate_DF
    {
        CouponBargainInfoTemp CouponBargainInfoTempBuss = new CouponBargainInfoTemp();
        /// <summary>
        /// Holds the extra-payment rows that GetPaidInfo sums by serial number.
        /// </summary>
        PMS.BLL.parkCharges.AddMonToTmpDealTemp AddMonToTmpDealTempBuss = new PMS.BLL.parkCharges.AddMonToTmpDealTemp();

        public override void Process(object sender, EventArgs e)
        {
            try
            {
                // A sender of another type throws on the cast below; the exception is only logged
                // and no result is sent back.
                if (sender != null)
                {
                    var info = (OnlineStoredPay.Request)sender;//接受到的参数

                    if (info != null)
                    {
                        OnlineStoredPay model = new OnlineStoredPay();
                        model.request = info;
                        OverDealInfo(model);
                    }
                }
            }
            catch (Exception ex)
            {
                WriteExLog(ex.ToString());
            }
        }
        /// <summary>
        /// 数据处理
        /// </summary>
        /// <param name="Model"></param>
        protected virtual void OverDealInfo(OnlineStoredPay Info)
        {
            var RecModel = (OnlineStoredPay.Request)Info.request;
            try
            {
                if (RecModel != null)
                {
                    // No record for the serial number gives a NACK that reports the full charge as
                    // still owed.
                    var tmpInfo = tmpCdInOutInfoTemp.GetModelBySerialNum(RecModel.TranSerNum);
                    if (tmpInfo != null)
                    {
                        //设置发送信息
                        var sendmodel = GetOnlinePayModel(RecModel, tmpInfo);

                        // The reply's resultModel is read as an OnlinePay.Result; a non-success
                        // reply gets a NACK without reply amounts.
                        var res = MainCommWork.InfoPush(sendmodel, InfoSendTypes.NotConfirm);
                        if (res.result == RspResultTypes.Success)
                        {
                            var result = (OnlinePay.Result)res.resultModel;           //返回的数据   

                            // A remaining payCharge of 0 or less means the cloud covered the fee;
                            // a positive value is answered with a NACK carrying the reply's
                            // amounts.
                            if (result.datas.payCharge <= 0)
                            {
                                //支付成功，发送开闸指令
                                if (!SendOpenDoor(tmpInfo))
                                {
                                    //发送开闸指令出现问题
                                    DoWork((OnlineStoredPay.Request)Info.request, (OnlinePay.Request)sendmodel.request, result);
                                    ((OnlinePay.Result)res.resultModel).datas.msg = "开闸失败";
                                    // DoWork above has already read the order id from msg, so msg
                                    // is overwritten only after it; the payment stays recorded
                                    // while a NACK is sent.
                                    SendCfmInfo_Fail(Info, result);
                                }
                                else if (DoWork((OnlineStoredPay.Request)Info.request, (OnlinePay.Request)sendmodel.request, result))
                                {
                                    SendCfmInfo_Suc(Info, result);
                                }
                                else
                                {
                                    SendCfmInfo_Fail(Info, result);
                                }
                            }
                            else
                            {
                                SendCfmInfo_Fail(Info, result);
                            }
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
                else
                {
                    SendCfmInfo_Fail(Info);
                }


            }
            catch (Exception e)
            {
                // Any exception above, including a failed amount or date conversion, still answers
                // the request with a NACK.
                SendCfmInfo_Fail(Info);
                WriteExLog(e.ToString());
            }

        }

        /// <summary>
        /// Builds the cloud request. The received charge text becomes the amount paid, and the
        /// record's shouldPay, ptickets and other give the charge, discount amount and discount
        /// time. Coupon names and earlier extra payments are attached. A Charge of "12.50" is sent
        /// as 1250.
        /// </summary>
        protected virtual PMS.Model.ThirdService.BC.OnlinePay GetOnlinePayModel(OnlineStoredPay.Request RecModel, PMS.Model.parkCharges.TmpCdInOutInfoTemp TmpModel)
        {
            OnlinePay PayModel = new OnlinePay();
            var sendmodel = (OnlinePay.Request)PayModel.request;
            sendmodel.recordId = RecModel.TranSerNum;
            sendmodel.plateId = RecModel.LicenseNumber;
            sendmodel.payCharge = GetMoneyFormat(Convert.ToDecimal(RecModel.Charge));
            sendmodel.charge = GetMoneyFormat(TmpModel.shouldPay);

            sendmodel.profitCharge = GetMoneyFormat(TmpModel.ptickets);
            sendmodel.profitTime = Convert.ToInt32(TmpModel.other);
            //客户端优惠卷集合
            sendmodel.profitCode = GetCouponList(RecModel.TranSerNum);

            int onPayVal = 0;
            int offPayVal = 0;
            // Without any extra-payment rows, both split amounts are left unset on the request.
            if (GetPaidInfo(RecModel.TranSerNum, ref onPayVal, ref offPayVal))
            {
                sendmodel.onLineCharge = onPayVal;
                sendmodel.offLineCharge = offPayVal;
            }
            //停车场信息重新获取
            var parkVal = new PMS.BLL.sysSetting.ParkBusiness().GetModel();
            if (parkVal != null)
            {
                sendmodel.parkId = parkVal.PMSID;

                // A serial "A1" and park id "P9" give the record id "A1-P9"; DoWork cuts at the
                // first '-' to get the serial back.
                sendmodel.recordId = sendmodel.recordId + "-" + parkVal.PMSID;
            }

            return PayModel;
        }

        /// <summary>
        /// 获取补交费用信息
        /// </summary>
        /// <param name="SerialNum"></param>
        /// <param name="OnlinePayMoney"></param>
        /// <param name="OfflinePayMoney"></param>
        /// <returns></returns>
        protected virtual bool GetPaidInfo(string SerialNum, ref int OnlinePayMoney, ref int OfflinePayMoney)
        {
            bool res = false;

            // Single quotes in the serial are doubled so it stays inside the quoted filter text.
            var data = AddMonToTmpDealTempBuss.GetModelList("serialNum='" + (SerialNum ?? "").Replace("'", "''") + "'");
            if (data != null && data.Count > 0)
            {
                foreach (var info in data)
                {
                    // Rows with Remark 8 add to the online total, other positive Remarks add to
                    // the offline total, and 0 or less is skipped: Remark 8 with 5.00 and Remark 2
                    // with 3.50 give 500 and 350. The totals add to whatever the caller passed in.
                    // True means rows were found, even if all were skipped.
                    if (Convert.ToInt16(info.Remark) == 8)
                    {
                        OnlinePayMoney = OnlinePayMoney + GetMoneyFormat(info.addMonReal.Value);
                    }
                    else if (Convert.ToInt16(info.Remark) > 0)
                    {
                        OfflinePayMoney = OfflinePayMoney + GetMoneyFormat(info.addMonReal.Value);
                    }
                }

                res = true;
            }

            return res;
        }

        /// <summary>
        /// 获取使用的优惠卷名称
        /// </summary>
        /// <param name="SerialNum"></param>
        /// <returns></returns>
        protected virtual List<string> GetCouponList(string SerialNum)
        {
            List<string> res = new List<string>();
            DataTable data = CouponBargainInfoTempBuss.GetCouponList(SerialNum);
            if (data != null)
            {
                foreach (DataRow row in data.Rows)
                {
                    // Database nulls become empty text through ToString, so they are skipped with
                    // the blank names; a null table gives an empty list.
                    if (row["name"] != null && !string.IsNullOrEmpty(row["name"].ToString()))
                    {
                        res.Add(row["name"].ToString());
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// 处理信息
        /// </summary>
        /// <returns></returns>
        protected virtual bool DoWork(OnlineStoredPay.Request Info, OnlinePay.Request SendModel, OnlinePay.Result result)
        {
            //添加相关信息
            return CommonRecOperate.DealEnd_OnlinePay(new OnlinePayModel()
            {
                SerialNum = SendModel.recordId.Substring(0, SendModel.recordId.IndexOf('-')),
                tmSum = Convert.ToInt32(Info.StayTm),
                OrderId = result.datas.msg,
                PayTm = Convert.ToDateTime(Info.PayTime),
                realCharge = SetMoneyFormat(result.datas.cloudCharge),
                // The discount sent to the cloud was read from the record itself, so none is added.
                profitCharge = 0,
                profitTime = 0
            });
        }

        /// <summary>
        /// 发送反馈信息
        /// </summary>
        /// <param name="ResultFlag"></param>
        /// <returns></returns>
        protected virtual void SendCfmInfo_Suc(OnlineStoredPay Model, OnlinePay.Result result)
        {
            // Remaining and cloud-paid amounts come back divided by 100, so a cloudCharge of 1250
            // is reported as "12.5". Charge echoes the received text unchanged.
            var RModel = (OnlineStoredPay.Request)Model.request;

            OnlineStoredPay.Result Result = new OnlineStoredPay.Result
            {
                TranSerNum = RModel.TranSerNum,
                Charge = RModel.Charge,
                RemainCharge = SetMoneyFormat(result.datas.payCharge).ToString(),
                CloudPaid = SetMoneyFormat(result.datas.cloudCharge).ToString(),
                Verdict = "ACK",
                ID = "UploadServer",
                Errorcode = "None"
            };

            Model.result = Result;

            SendCfmInfo(Model);
        }

        protected virtual void SendCfmInfo_Fail(OnlineStoredPay Model, OnlinePay.Result result)
        {
            // Same result as the success case, but with the NACK verdict.
            var RModel = (OnlineStoredPay.Request)Model.request;
            OnlineStoredPay.Result Result = new OnlineStoredPay.Result
            {
                TranSerNum = RModel.TranSerNum,
                Charge = RModel.Charge,
                RemainCharge = SetMoneyFormat(result.datas.payCharge).ToString(),
                CloudPaid = SetMoneyFormat(result.datas.cloudCharge).ToString(),
                Verdict = "NACK",
                ID = "UploadServer",
                Errorcode = "None"
            };

            Model.result = Result;
            SendCfmInfo(Model);
        }
        protected virtual void SendCfmInfo_Fail(OnlineStoredPay Model)
        {
            // Used when no reply amounts exist: the whole received charge is reported as remaining
            // and nothing as paid by the cloud.
            var RModel = (OnlineStoredPay.Request)Model.request;
            OnlineStoredPay.Result Result = new OnlineStoredPay.Result
            {
                TranSerNum = RModel.TranSerNum,
                Charge = RModel.Charge,
                RemainCharge = RModel.Charge,
                CloudPaid = "0",
                Verdict = "NACK",
                ID = "UploadServer",
                Errorcode = "None"
            };

            Model.result = Result;
            SendCfmInfo(Model);
        }


    }
}
