/*
 * Builds an SHLZJ InOutInfo exit message (code 132, businessType 2) from one temporary-park
 * record. It stores the message on the InfoModel created in the constructor, together with the
 * park id and ReqCode 2. Only records with dealTag 1 produce a message; others return false. It
 * uses the Request_Out and businessLogList_Out shapes, which add stay length and payment to the
 * fields InBaseInfo_SHLZJ sends on entry. Exceptions are logged and return false.
 */
using System;

namespace ThirdServiceLib.PushServer.FunctionOperate.Push_PlateTempPark.OutBaseInfo
{
    public class OutBaseInfo_SHLZJ : InBaseInfo.InBaseInfoBase
    {
        /// <summary>
        /// 構造函數
        /// </summary>
        

        public OutBaseInfo_SHLZJ()
        {
            this.InfoModel = new PMS.Model.ThirdService.SHLZJ.InOutInfo();
        }

        //模型实体赋值事件 单条
        protected override bool GetInfoModel(PMS.Model.PushInfo.PushInfo_TmpCdInOutInfoTemp PushInfo_TmpCdInOutInfoTempmodel, string ParkID)
        {
            bool b = false;
            try
            {
                if (PushInfo_TmpCdInOutInfoTempmodel.dealTag == 1)
                {
                    // as yields null if InfoModel holds another type, and the assignment to
                    // s.request below would then throw into the catch.
                    var s = this.InfoModel as PMS.Model.ThirdService.SHLZJ.InOutInfo;

                    var request = new PMS.Model.ThirdService.SHLZJ.InOutInfo.Request_Out();
                    request.commRequest = new PMS.Model.ThirdService.SHLZJ.commRequest();
                    request.seqno = 1;
                    request.code = "132";
                    request.businessLogList = new System.Collections.Generic.List<PMS.Model.ThirdService.SHLZJ.InOutInfo.businessLogList_Out>();

                    var businessList = new PMS.Model.ThirdService.SHLZJ.InOutInfo.businessLogList_Out();
                    businessList.parkingSpotId = ParkID;
                    businessList.batchCode = PushInfo_TmpCdInOutInfoTempmodel.serialNum;
                    businessList.berthId = "0";
                    businessList.addBerth = "0";
                    businessList.businessType = 2;       //1-進場，2-離場 99-異動 97-補辦月卡車輛新卡號 99-繳費
                    businessList.actType = 1;            //0-未知 1-原始觸發 2-自動觸發 3-手動觸發
                    // Convert.ToDateTime turns a null outTm into DateTime.MinValue, giving
                    // "00010101000000" rather than an exception.
                    businessList.actTime = Convert.ToDateTime(PushInfo_TmpCdInOutInfoTempmodel.outTm).ToString("yyyyMMddHHmmss");
                    // With an empty outCarNo and the 20-character cd_id "ABCDEFGHIJKLM1234567",
                    // carNumber becomes "1234567", the 7 characters from index 13. Any other
                    // length keeps outCarNo as it is.
                    if (string.IsNullOrEmpty(PushInfo_TmpCdInOutInfoTempmodel.outCarNo) && PushInfo_TmpCdInOutInfoTempmodel.cd_id.Length == 20)  //设置底层上传信息的时候，会在这个字段保存车牌加车场编号，这里去掉编号部分
                        businessList.carNumber = PushInfo_TmpCdInOutInfoTempmodel.cd_id.Substring(13, 7);
                    else businessList.carNumber = PushInfo_TmpCdInOutInfoTempmodel.outCarNo;
                    businessList.carType = 1;                //0-會員車(保留) 1-访客車 2-改名車 3-黑名单 4-免费车 5-幻影车 6-巡检车 9-合法车辆
                    // RemainSpace.Value throws when null; the catch logs it and the method returns
                    // false.
                    businessList.totRemainNum = PushInfo_TmpCdInOutInfoTempmodel.RemainSpace.Value;    //停車場剩餘車位(註:總剩餘停車泊位數)
                    businessList.monthlyRemainNum = businessList.totRemainNum;   //會員剩餘車位數
                    businessList.guestRemainNum = businessList.monthlyRemainNum;   //访客剩餘車位數
                    businessList.monthlyCertNumber = "";    //月租卡憑條編號(主要用於會員區出入管理，上傳會員卡號)
                    businessList.voucherType = 102;  //憑證類型(0-IC卡卡號 1-遠距離卡 2-身份檢測票 4-7位數號碼 100-二維碼 101-車牌 102-條碼 109- 其他16進制卡號8位)
                    businessList.voucherNo = PushInfo_TmpCdInOutInfoTempmodel.cd_id;     //憑證編號
                    // leaveTm.Value is copied unchanged as the stay length and throws when leaveTm
                    // is null.
                    businessList.parkingTimeLength = PushInfo_TmpCdInOutInfoTempmodel.leaveTm.Value;   //停車時長
                    // Payment type and payment amount are always sent as 0.
                    businessList.paymentType = 0;       //付款类型
                    businessList.payMoney = 0;           //缴费金额
                    request.businessLogList.Add(businessList);

                    s.request = request;
                    // Each call replaces result with a new, empty ResponseBase_SHLZJ.
                    s.result = new PMS.Model.ThirdService.SHLZJ.ResponseBase_SHLZJ();
                    s.ParkID = ParkID;
                    s.ReqCode = 2;
                    b = true;
                }
            }
            catch (Exception ex)
            {
                CommunicationThirdService.Common.MyLog.Instance.ExceptionLog(ex.ToString());
            }
            return b;
        }

        
    }
}
