/*
 * Builds payment pushes under pushType 3 from temporary-parking records. PayBaseInfo_BlackCat
 * batches records into one PayInfo request, converting amounts to integers via GetMoneyStyle and
 * payment tags to the receiver's codes via GetPayStyle, and its CheckResult accepts or rejects the
 * whole batch on the reply code. Both converters are virtual so a subclass can change scaling or
 * mapping.
 */
using System;
using System.Collections.Generic;

namespace ThirdServiceLib.PushServer.FunctionOperate.Push_PlateTempPark.PayBaseInfo
{
    /// <summary>
    /// 车辆支付的基类
    /// </summary>
    public abstract class PayBaseInfoBase : Push_PlateTempParkBase
    {
        public PayBaseInfoBase()
        {
            pushType = 3;
        }
    }
    /// <summary>
    /// 收费数据---车辆支付信息
    /// 支付方式
    /// </summary>
    public class PayBaseInfo_BlackCat : PayBaseInfoBase
    {
        public PayBaseInfo_BlackCat()
        {
            InfoModel = new PMS.Model.ThirdService.BlackCat.PayInfo();
            pushMode = 1;
        }

        /// <summary>
        /// Builds one PayInfo request with a PayPara per record; shouldPay, realPay, payTm and
        /// payTag are all read with .Value, so a null in any of them throws and the whole batch
        /// returns false.
        /// </summary>
        protected override bool GetInfoModel(List<PMS.Model.PushInfo.PushInfo_TmpCdInOutInfoTemp> T_PAK_ParkinglotmodelList, List<string> ParkID)
        {
            bool blnIsTrue = false;
            try
            {
                PMS.Model.ThirdService.BlackCat.PayInfo IModel = (PMS.Model.ThirdService.BlackCat.PayInfo)InfoModel;
                PMS.Model.ThirdService.BlackCat.PayInfo.Request r = new PMS.Model.ThirdService.BlackCat.PayInfo.Request();
                r.list = new List<PMS.Model.ThirdService.BlackCat.PayInfo.PayPara>();


                PMS.Model.ThirdService.BlackCat.PayInfo.PayPara info = null;
                foreach (PMS.Model.PushInfo.PushInfo_TmpCdInOutInfoTemp T_PAK_Parkinglotmodel in T_PAK_ParkinglotmodelList)
                {
                    info = new PMS.Model.ThirdService.BlackCat.PayInfo.PayPara();
                    ///待推送
                    info.recordId = T_PAK_Parkinglotmodel.serialNum;

                    info.carNo = T_PAK_Parkinglotmodel.cd_id;
                    // Both amounts go through GetMoneyStyle, e.g. 12.5 becomes 1250.
                    info.fullFee = GetMoneyStyle(T_PAK_Parkinglotmodel.shouldPay.Value);
                    info.payFee = GetMoneyStyle(T_PAK_Parkinglotmodel.realPay.Value);
                    info.payTime = Common.GetTimeStamp(T_PAK_Parkinglotmodel.payTm.Value);
                    info.payType = GetPayStyle(T_PAK_Parkinglotmodel.payTag.Value);//支付方式，0-现金，1-微信，2-支付宝，3-银联，4-银行卡，5-记账卡，6-中国通卡，7-羊城通卡，8-BeC通卡，9其他方式。
                    info.payReason = 0;//支付原因，0系统自动，1管理员手动，2线上优惠（现金或者通卡支付）。
                    info.scheduling = 0;//是否是交班支付，0正常支付，1交班支付
                    r.list.Add(info);                  
                    
                }
                if (r.list.Count > 0)
                {
                    IModel.request = r;
                    blnIsTrue = true;
                }
            }
            catch (Exception ex) { CommunicationThirdService.Common.MyLog.Instance.ExceptionLog(ex.ToString()); }
            return blnIsTrue;
        }

        /// <summary>
        /// The reply is all or nothing: when code is 0 every queue entry passed in is returned,
        /// otherwise, or when the model is null, an empty list is.
        /// </summary>
        protected override List<PMS.Model.PushInfo.PushInfoDetail> CheckResult(List<PMS.Model.PushInfo.PushInfoDetail> detail, PMS.Model.ThirdService.ResultBase model)
        {
            List<PMS.Model.PushInfo.PushInfoDetail> pList = new List<PMS.Model.PushInfo.PushInfoDetail>();
            PMS.Model.ThirdService.BlackCat.PayInfo.Result result = (PMS.Model.ThirdService.BlackCat.PayInfo.Result)model;
            if (result != null && result.code == "0")
            {
                pList = detail;
            }
            return pList;
        }

        /// <summary>
        /// Scales by 100 and rounds half to even, so 1.005 gives 100 and 1.015 gives 102; a result
        /// outside the int range throws inside the try and returns 0.
        /// </summary>
        protected virtual int GetMoneyStyle(decimal Money)
        {
            int Money2 = 0;
            try
            {
                Money2 = Convert.ToInt32(Money * 100);
            }
            catch { }
            return Money2;
        }
        /// <summary>
        /// Translates payTag into the payType codes listed at the call site: 1 to 0, 2 and 7 to 3,
        /// 3 to 4, 4 to 2, 5 and 6 to 9; any other tag, including 0, falls to 0, the same as tag 1.
        /// </summary>
        protected virtual int GetPayStyle(int payTag)
        {
            int pStyle = 0;
            try
            {
                switch (payTag)
                {
                    case 1:
                        pStyle = 0;
                        break;
                    case 2:
                        pStyle = 3;
                        break;
                    case 3:
                        pStyle = 4;
                        break;
                    case 4:
                        pStyle = 2;
                        break;
                    case 5:
                        pStyle = 9;
                        break;
                    case 6:
                        pStyle = 9;
                        break;
                    case 7:
                        pStyle = 3;
                        break;
                    default:
                        break;
                }

            }
            catch { }
            return pStyle;
        }
    }
}
