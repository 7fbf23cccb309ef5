/*
 * Builds an uploadTradingInfo request from one temporary trading record for the pushType 3 push.
 * The base Process fetches the record and its park mapping, swaps the mapped ParkinglotId into the
 * record, and passes the original ID here. The mapping step is the same as in the pushType 1 and 2
 * builders; only the pushType set by the base class differs. On success the model holds a fresh
 * request, and the model itself is reused across calls.
 */
using CommunicationThirdService.Common;
using PMS.Model.PushInfo;
using PMS.Model.ThirdService.SPT;
using System;

namespace ThirdServiceLib.PushServer.FunctionOperate.Push_ParkLockTemp.OutBaseInfo
{
    public class OutBaseInfo_SPT : OutBaseInfoBase
    {
        public OutBaseInfo_SPT()
        {
            InfoModel = new uploadTradingInfo();
        }

        protected override bool GetInfoModel(PushInfo_TempTradingInfo TempTradingInfomodel, string ParkID)
        {
            bool result = false;
            try
            {
                // InfoModel must still be the uploadTradingInfo created in the constructor, or
                // this cast throws and the method returns false.
                InfoBase_SPT tmpInfoModel = (InfoBase_SPT)(uploadTradingInfo)InfoModel;
                uploadTradingInfo.Request request = new uploadTradingInfo.Request();
                request.TradingInfoID = TempTradingInfomodel.TradingInfoID;
                request.ParkID = TempTradingInfomodel.ParkID;
                // ParkLockNum is sent as text through ToString, whatever its numeric type.
                request.ParkLockNum = TempTradingInfomodel.ParkLockNum.ToString();
                request.InTm = TempTradingInfomodel.InTm.HasValue ? TempTradingInfomodel.InTm.Value : request.InTm;//入场时间
                request.PayTm = TempTradingInfomodel.PayTm.HasValue ? TempTradingInfomodel.PayTm.Value : request.PayTm; //支付时间
                // A record without OutTm keeps the default OutTm of the new Request instead of
                // failing.
                request.OutTm = TempTradingInfomodel.OutTm.HasValue ? TempTradingInfomodel.OutTm.Value : request.OutTm; //出场时间
                request.LeaveTm = TempTradingInfomodel.LeaveTm; //在场停留时间
                request.ShouldPay = TempTradingInfomodel.ShouldPay; //应付金额
                request.RealPay = TempTradingInfomodel.RealPay; //实付金额
                request.OddChange = TempTradingInfomodel.OddChange; //优免金额
                request.PayAddress = TempTradingInfomodel.PayAddress; //支付地点
                request.PayMode = GetPayMode(TempTradingInfomodel.PayMode); //支付方式
                request.PayUser = TempTradingInfomodel.PayUser; //收费员
                // GetPayState replaces the stored PayState with 2 only when DealTag is 1 and
                // ShouldPay is 0.
                request.PayState = GetPayState(TempTradingInfomodel); //收费状态，0未付款，1已付款，2已结算，3待结算，4已开票，5付款<开票<结算
                request.DealTag = TempTradingInfomodel.DealTag; //交易标记，0未交易，1已交易
                request.StatTag = TempTradingInfomodel.StatTag; //统计标记，0未统计，1已统计
                request.Remark = TempTradingInfomodel.Remark; //备注
                request.AddMsg1 = TempTradingInfomodel.AddMsg1; //附加信息1
                request.AddMsg2 = TempTradingInfomodel.AddMsg2; //附加信息2
                // The pay tag is sent as text; for example, a record with DealTag 1, ShouldPay 0
                // and LeaveTm 3 sends "2".
                request.AddMsg3 = GetPayTag(TempTradingInfomodel).ToString(); //附加信息3，0=未支付，1=优免，2= 付款，3=上一保费
                request.DiscountID = TempTradingInfomodel.DiscountID; //优免ID
                request.allpay = TempTradingInfomodel.Allpay; //总计金额
                request.IsChecked = TempTradingInfomodel.IsChecked; //0未对账，1已对账，2长款，3短款
                tmpInfoModel.request = request;
                // The model keeps the local park ID, and the request carries the mapped one.
                tmpInfoModel.ParkID = ParkID;
                result = true;
            }
            catch (Exception e)
            {
                MyLog.Instance.ExceptionLog(e.ToString());
            }

            return result;
        }
    }
}
