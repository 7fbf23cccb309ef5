/*
 * Loads one temporary trading record and its park mapping, then hands them to subclasses that
 * build the pushed request. The constructor sets pushTableName to TempTradingInfo. Process
 * requires a PushKey, the record and a mapping with a non-empty ParkinglotId, and returns false if
 * any of these is missing or a step throws. The virtual helpers convert raw fields for subclasses:
 * GetPayMode turns a code string into a text label, GetPayState can force the state to 2, and
 * GetPayTag derives a tag from 0 to 3.
 */
using CommunicationThirdService.Common;
using PMS.Model.PushInfo;
using System;

namespace ThirdServiceLib.PushServer.FunctionOperate.Push_ParkLockTemp
{
    public abstract class Push_ParkLockTempBase : FunctionOperateBase
    {

        public Push_ParkLockTempBase()
        {
            pushTableName = "TempTradingInfo";
        }



        protected override bool Process(PushInfoDetail pushInfoDetail)
        {
            bool result = false;
            try
            {
                // An empty or null PushKey skips all lookups and returns false.
                if (!string.IsNullOrEmpty(pushInfoDetail.PushKey))
                {
                    PushInfo_TempTradingInfo TempTradingInfo = pushInfobuss.GetModel_TempTradingInfo(pushInfoDetail.PushKey);
                    if (TempTradingInfo != null)
                    {
                        // The mapping is keyed by both the detail's ParkID and its ServerID, so
                        // the same park on another server needs its own mapping row.
                        PushParkInfo pushParkInfoModel = pushParkInfobuss.GetModel(pushInfoDetail.ParkID, pushInfoDetail.ServerID);
                        if (pushParkInfoModel != null && !string.IsNullOrEmpty(pushParkInfoModel.ParkinglotId))
                        {
                            // The original ID must be read before the overwrite on the next line,
                            // or it would be lost; subclasses store it on the model while the
                            // request carries the mapped ID.
                            string ParkID = TempTradingInfo.ParkID;//保存下本来的ID
                            TempTradingInfo.ParkID = pushParkInfoModel.ParkinglotId;
                            // The fetched record is modified in place, so its ParkID now holds the
                            // mapped ParkinglotId.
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

        /// <summary>
        /// 获取付款方式
        /// </summary>
        /// <param name="payMode"></param>
        /// <returns></returns>
        protected virtual string GetPayMode(string payMode)
        {
            string payModeResult = payMode;
            // A switch on a null string falls to default, so null, unknown codes such as "11" and
            // the empty string all get the default label.
            switch (payMode)
            {
                case "1":
                    payModeResult = "银联";
                    break;
                case "2":
                    payModeResult = "支付宝";
                    break;
                case "3":
                    payModeResult = "微信";
                    break;
                case "4":
                    payModeResult = "余额";
                    break;
                case "5":
                    payModeResult = "现金";
                    break;
                // Codes "5" and "6" both map to the same label.
                case "6":
                    payModeResult = "现金";
                    break;
                case "7":
                    payModeResult = "市民卡";
                    break;
                case "8":
                    payModeResult = "VIP卡";
                    break;
                case "9":
                    payModeResult = "月卡";
                    break;
                case "10":
                    payModeResult = "计次卡";
                    break;
                default:
                    payModeResult = "未知";
                    break;

            }
            return payModeResult;
        }

        /// <summary>
        /// 获取支付状态（0=待支付，1=已支付，2=已结算，3=待结算，4=已开票，5=付款<开票<结算）
        /// </summary>
        /// <param name="TradingInfo"></param>
        /// <returns></returns>
        protected virtual int GetPayState(PushInfo_TempTradingInfo TradingInfo)
        {
            int payStateTemp = TradingInfo.PayState;
            // Only this combination changes the result; for example, DealTag 1 with ShouldPay 5
            // keeps the stored PayState.
            if (TradingInfo.DealTag == 1 && TradingInfo.ShouldPay == 0)
            {
                payStateTemp = 2;
            }
            return payStateTemp;
        }

        /// <summary>
        /// 获取支付方式（0=未支付，1=优免，2= 付款，3=上一保费）
        /// </summary>
        /// <param name="TradingInfo"></param>
        /// <returns></returns>
        protected virtual int GetPayTag(PushInfo_TempTradingInfo TradingInfo)
        {
            int payTag = 0;
            // A record whose DealTag is not 1 always gets tag 0, whatever its amounts.
            if (TradingInfo.DealTag == 1)
            {
                payTag = 1;
                // A non-zero ShouldPay keeps tag 1.
                if (TradingInfo.ShouldPay == 0)
                {
                    // LeaveTm above 5 and up to 15 keeps tag 1; for example, LeaveTm 10 gives 1, 4
                    // gives 2 and 20 gives 3.
                    if (TradingInfo.LeaveTm <= 5)
                    {
                        payTag = 2;
                    }
                    else if (TradingInfo.LeaveTm > 15)
                    {
                        payTag = 3;
                    }
                }
            }
            return payTag;
        }

    }
}
