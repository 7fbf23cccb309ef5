/*
 * Builds an SHLZJ InOutInfo entry message (code 131, businessType 1) from one temporary-park
 * record. It stores the message on the InfoModel created in the constructor, together with the
 * park id and ReqCode 1. The message holds exactly one businessLogList entry carrying the plate,
 * entry time, remaining spaces and voucher. OutBaseInfo_SHLZJ builds the matching 132 exit message
 * with the same fields plus stay length and payment.
 */
using System;

namespace ThirdServiceLib.PushServer.FunctionOperate.Push_PlateTempPark.InBaseInfo
{
    public class InBaseInfo_SHLZJ : InBaseInfoBase
    {
        /// <summary>
        /// 構造函數
        /// </summary>
        

        public InBaseInfo_SHLZJ()
        {
            this.InfoModel = new PMS.Model.ThirdService.SHLZJ.InOutInfo();
        }

        //模型实体赋值事件 单条
        protected override bool GetInfoModel(PMS.Model.PushInfo.PushInfo_TmpCdInOutInfoTemp PushInfo_TmpCdInOutInfoTempmodel, string ParkID)
        {
            bool b = false;
            try
            {

                // Only records with dealTag 0 are sent; b is set once the model is built, so an
                // exception on the way is caught and yields false.
                if (PushInfo_TmpCdInOutInfoTempmodel.dealTag == 0)
                {
                    PMS.Model.ThirdService.SHLZJ.InOutInfo s = (PMS.Model.ThirdService.SHLZJ.InOutInfo)this.InfoModel;
                    PMS.Model.ThirdService.SHLZJ.InOutInfo.Request request = new PMS.Model.ThirdService.SHLZJ.InOutInfo.Request();
                    request.commRequest = new PMS.Model.ThirdService.SHLZJ.commRequest();
                    // seqno is always 1, and each call builds a fresh request, so no numbering
                    // carries over between calls.
                    request.seqno = 1;
                    request.code = "131";                         //131-臨車進場，132-臨車出場
                    request.businessLogList = new System.Collections.Generic.List<PMS.Model.ThirdService.SHLZJ.InOutInfo.businessLogList>();

                    request.commRequest = new PMS.Model.ThirdService.SHLZJ.commRequest();

                    PMS.Model.ThirdService.SHLZJ.InOutInfo.businessLogList businessList = new PMS.Model.ThirdService.SHLZJ.InOutInfo.businessLogList();
                    businessList.parkingSpotId = ParkID;
                    businessList.batchCode = PushInfo_TmpCdInOutInfoTempmodel.serialNum;
                    businessList.bizSn = "";
                    businessList.berthId = "0";
                    businessList.addBerth = "0";
                    businessList.businessType = 1;       //1-進場，2-離場 99-異動 97-補辦月卡車輛新卡號 99-繳費
                    businessList.actType = 1;            //0-未知 1-原始觸發 2-自動觸發 3-手動觸發
                    // Convert.ToDateTime turns a null inTm into DateTime.MinValue instead of
                    // throwing, giving "00010101000000". Otherwise the result is 14 digits, year
                    // through second, with no separators.
                    businessList.actTime = Convert.ToDateTime(PushInfo_TmpCdInOutInfoTempmodel.inTm).ToString("yyyyMMddHHmmss");
                    // With an empty inCarNo and the 20-character cd_id "ABCDEFGHIJKLM1234567",
                    // carNumber becomes "1234567", the 7 characters from index 13. Any other
                    // length keeps inCarNo, even when it is empty.
                    if (string.IsNullOrEmpty(PushInfo_TmpCdInOutInfoTempmodel.inCarNo) && PushInfo_TmpCdInOutInfoTempmodel.cd_id.Length == 20)  //设置底层上传信息的时候，会在这个字段保存车牌加车场编号，这里去掉编号部分
                        businessList.carNumber = PushInfo_TmpCdInOutInfoTempmodel.cd_id.Substring(13, 7);
                    else businessList.carNumber = PushInfo_TmpCdInOutInfoTempmodel.inCarNo;
                    businessList.carType = 1;                //0-會員車(保留) 1-访客車 2-改名車 3-黑名单 4-免费车 5-幻影车 6-巡检车 9-合法车辆
                    // The total, member and visitor remaining counts all get the same RemainSpace
                    // value; a null RemainSpace throws into the catch.
                    businessList.totRemainNum = PushInfo_TmpCdInOutInfoTempmodel.RemainSpace.Value;    //停車場剩餘車位(註:總剩餘停車泊位數)
                    businessList.monthlyRemainNum = businessList.totRemainNum;   //會員剩餘車位數
                    businessList.guestRemainNum = businessList.monthlyRemainNum;   //访客剩餘車位數
                    businessList.monthlyCertNumber = "";    //月租卡憑條編號(主要用於會員區出入管理，上傳會員卡號)
                    businessList.voucherType = 102;  //憑證類型(0-IC卡卡號 1-遠距離卡 2-身份檢測票 4-7位數號碼 100-二維碼 101-車牌 102-條碼 109- 其他16進制卡號8位)
                    businessList.voucherNo = PushInfo_TmpCdInOutInfoTempmodel.cd_id;     //憑證編號
                    request.businessLogList.Add(businessList);

                    s.request = request;
                    // Each call replaces result with a new, empty ResponseBase_SHLZJ.
                    s.result = new PMS.Model.ThirdService.SHLZJ.ResponseBase_SHLZJ();
                    s.ParkID = ParkID;
                    s.ReqCode = 1;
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
