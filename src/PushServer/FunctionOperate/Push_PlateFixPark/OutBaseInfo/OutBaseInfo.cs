/*
 * Builds exit-notice requests for four third-party platforms from PushInfo_MonCdInOutInfoTemp
 * records, mirroring the entry builders but filling the exit time, picture and device, plus
 * charges. Each constructor assigns the platform's model to InfoModel; GetInfoModel fills a new
 * request on it and returns true, or logs any exception and returns false. The BC, BlackCat and
 * ZTE classes derive from OutBaseInfoBase, whereas the SHLZJ class derives from the entry base and
 * so gets pushType 1 through that constructor. BlackCat again works on a whole list and supplies
 * CheckResult.
 */
using System;
using System.Collections.Generic;

namespace ThirdServiceLib.PushServer.FunctionOperate.Push_PlateFixPark.OutBaseInfo
{
    public class OutBaseInfo_BC : OutBaseInfoBase
    {
        public OutBaseInfo_BC()
        {
            InfoModel = new PMS.Model.ThirdService.BC.OutInfo();
        }
        /// <summary>
        /// Fills one BC OutInfo request; inTm must be non-null because .Value throws, while a null
        /// outTm is tolerated.
        /// </summary>
        protected override bool GetInfoModel(PMS.Model.PushInfo.PushInfo_MonCdInOutInfoTemp PushInfo_MonCdInOutInfoTempmodel, string ParkID)
        {
            
            // Charges are multiplied by this factor and rounded by Convert.ToInt32, which rounds
            // halves to even: a shouldPay of 0.125 gives 12.5 and then 12.
            int proportion = 100;
            bool IsTrue = false;
            try
            {
                PMS.Model.ThirdService.BC.InfoBase_BC InfoModel_Temp = (PMS.Model.ThirdService.BC.OutInfo)this.InfoModel;


               PMS.Model.ThirdService.BC.OutInfo.Request temp = new PMS.Model.ThirdService.BC.OutInfo.Request();
                temp.parkId = PushInfo_MonCdInOutInfoTempmodel.ParkID;
                // recordId is built as in the entry BC builder, so the same record yields the same
                // id on entry and exit.
                temp.recordId = PushInfo_MonCdInOutInfoTempmodel.serialNum + "-" + PushInfo_MonCdInOutInfoTempmodel.ParkID;
                temp.plateId = PushInfo_MonCdInOutInfoTempmodel.cdId;
                temp.userType = "1";
                temp.inTime = (PushInfo_MonCdInOutInfoTempmodel.inTm.Value).ToString("yyyy-MM-dd HH:mm:ss");
                // When outTm is null the request keeps whatever outTime a freshly created Request
                // holds, instead of failing.
                temp.outTime = PushInfo_MonCdInOutInfoTempmodel.outTm == null ? temp.outTime : (PushInfo_MonCdInOutInfoTempmodel.outTm.Value).ToString("yyyy-MM-dd HH:mm:ss");
                temp.outChannel = PushInfo_MonCdInOutInfoTempmodel.outDevAdr;
                // Same file-name stripping as the entry BC builder: the text after the last
                // backslash, or the whole string when there is none.
                temp.outImage = string.IsNullOrEmpty(PushInfo_MonCdInOutInfoTempmodel.outPic) ? "" : PushInfo_MonCdInOutInfoTempmodel.outPic.Substring(PushInfo_MonCdInOutInfoTempmodel.outPic.LastIndexOf("\\") + 1);
                temp.payCharge = Convert.ToInt32(PushInfo_MonCdInOutInfoTempmodel.shouldPay * proportion);
                temp.realCharge = Convert.ToInt32(PushInfo_MonCdInOutInfoTempmodel.realPay * proportion);
                temp.discountCharge = 0;
                temp.parkSpaceNum = (int)PushInfo_MonCdInOutInfoTempmodel.RemainSpace;
                temp.lanKaParkNo = PushInfo_MonCdInOutInfoTempmodel.ParkID;
                temp.memo = "";
                InfoModel_Temp.request = temp;
                InfoModel_Temp.ParkID = ParkID;                
                IsTrue = true;
            }
            catch (Exception ex)
            {
                CommunicationThirdService.Common.MyLog.Instance.ExceptionLog(ex.ToString());
            }
            return IsTrue;
        }
    }

    public class OutBaseInfo_BlackCat : OutBaseInfoBase
    {
        public OutBaseInfo_BlackCat()
        {
            InfoModel = new PMS.Model.ThirdService.BlackCat.InoutRecord();
            pushMode = 1;//异步推送
        }
        /// <summary>
        /// Follows the entry BlackCat builder but uses recordType 1, the exit time and outPic, and
        /// sets type 1 on the request; a null outTm on any record throws and the batch returns
        /// false with the model unchanged.
        /// </summary>
        protected override bool GetInfoModel(List<PMS.Model.PushInfo.PushInfo_MonCdInOutInfoTemp> T_PAK_ParkinglotmodelList, List<string> ParkID)
        {
            bool IsTrue = false;
            try
            {
                PMS.Model.ThirdService.BlackCat.InoutRecord InfoModel_Temp = (PMS.Model.ThirdService.BlackCat.InoutRecord)this.InfoModel;

                PMS.Model.ThirdService.BlackCat.InoutRecord.Request temp = new PMS.Model.ThirdService.BlackCat.InoutRecord.Request();
                temp.list = new List<PMS.Model.ThirdService.BlackCat.InoutRecord.RecordPara>();
                PMS.Model.ThirdService.BlackCat.InoutRecord.RecordPara recordPara = null;
                foreach (var l in T_PAK_ParkinglotmodelList)
                {
                    recordPara = new PMS.Model.ThirdService.BlackCat.InoutRecord.RecordPara();
                    recordPara.kinds = 5;
                    recordPara.carNo = l.cdId;
                    recordPara.carType = 0;
                    recordPara.recordType = 1;
                    recordPara.time = Common.GetTimeStamp(l.outTm.Value);
                    recordPara.laneId = "";
                    recordPara.carNoColor = 0;
                    recordPara.carColor = 0;
                    recordPara.carMaker = 0;
                    recordPara.carMakerType = "";
                    recordPara.picUrl = string.IsNullOrEmpty(l.outPic) ? "" : l.outPic;
                    recordPara.carNoPicUrl = "";
                    recordPara.driverPicUrl = "";
                    temp.list.Add(recordPara);
                }
                // An empty list leaves the model's request as it was and returns false.
                if (temp.list.Count > 0)
                {
                    temp.type = 1;
                    InfoModel_Temp.request = temp;
                    IsTrue = true;
                }
            }
            catch (Exception ex)
            {
                CommunicationThirdService.Common.MyLog.Instance.ExceptionLog(ex.ToString());
            }
            return IsTrue;
        }
        /// <summary>
        /// Uses the same record checker as InBaseInfo_BlackCat, since both build InoutRecord
        /// requests.
        /// </summary>
        protected override List<PMS.Model.PushInfo.PushInfoDetail> CheckResult(List<PMS.Model.PushInfo.PushInfoDetail> detail, PMS.Model.ThirdService.ResultBase model)
        {
            return Common_BlackCat.CheckResult_BlackCat_MonRecord(detail, model);
        }

    }

    /// <summary>
    /// 无锡龙之杰
    /// </summary>
    public class OutBaseInfo_SHLZJ : InBaseInfo.InBaseInfoBase
    {
        public OutBaseInfo_SHLZJ()
        {
            InfoModel = new PMS.Model.ThirdService.SHLZJ.InOutInfo();
        }
        /// <summary>
        /// Builds only for dealTag 1, the counterpart of the entry SHLZJ builder's dealTag 0; other
        /// values return false with no change to the model. The request uses the Request_Out shape
        /// with code "132", businessType 2 and ReqCode 2.
        /// </summary>
        protected override bool GetInfoModel(PMS.Model.PushInfo.PushInfo_MonCdInOutInfoTemp PushInfo_TmpCdInOutInfoTempmodel, string ParkID)
        {
            bool IsTrue = false;
            try
            {
                if (PushInfo_TmpCdInOutInfoTempmodel.dealTag == 1)//通知放行结果终端，过滤过车信息
                {
                    PMS.Model.ThirdService.SHLZJ.InOutInfo InfoModel_Temp = (PMS.Model.ThirdService.SHLZJ.InOutInfo)this.InfoModel;
                    PMS.Model.ThirdService.SHLZJ.InOutInfo.Request_Out temp = new PMS.Model.ThirdService.SHLZJ.InOutInfo.Request_Out();
                    temp.commRequest = new PMS.Model.ThirdService.SHLZJ.commRequest();
                    temp.seqno = 1;
                    temp.code = "132";
                    temp.businessLogList = new List<PMS.Model.ThirdService.SHLZJ.InOutInfo.businessLogList_Out>();
                    PMS.Model.ThirdService.SHLZJ.InOutInfo.businessLogList_Out businessLogListtemp = new PMS.Model.ThirdService.SHLZJ.InOutInfo.businessLogList_Out();
                    businessLogListtemp.parkingSpotId = ParkID;
                    businessLogListtemp.batchCode = PushInfo_TmpCdInOutInfoTempmodel.serialNum;
                    businessLogListtemp.berthId = "0";
                    businessLogListtemp.addBerth = "0";
                    businessLogListtemp.businessType = 2;
                    businessLogListtemp.actType = 0;
                    // Convert.ToDateTime on the boxed nullable outTm turns a null exit time into
                    // DateTime.MinValue instead of throwing, and the format always yields 14
                    // digits.
                    businessLogListtemp.actTime = Convert.ToDateTime(PushInfo_TmpCdInOutInfoTempmodel.outTm).ToString("yyyyMMddHHmmss");
                    businessLogListtemp.carNumber = PushInfo_TmpCdInOutInfoTempmodel.outCarNo;
                    businessLogListtemp.carType = 1;
                    businessLogListtemp.totRemainNum = (int)PushInfo_TmpCdInOutInfoTempmodel.RemainSpace;
                    businessLogListtemp.monthlyRemainNum = businessLogListtemp.totRemainNum;
                    businessLogListtemp.guestRemainNum = businessLogListtemp.monthlyRemainNum;
                    businessLogListtemp.monthlyCertNumber = "";
                    businessLogListtemp.voucherType = 102;
                    businessLogListtemp.voucherNo = PushInfo_TmpCdInOutInfoTempmodel.cdId;
                    // leaveTm is cast to int for parkingTimeLength; paymentType is fixed at 1 and
                    // payMoney at 0, independent of the record's shouldPay and realPay.
                    businessLogListtemp.parkingTimeLength = (int)PushInfo_TmpCdInOutInfoTempmodel.leaveTm;
                    businessLogListtemp.paymentType = 1;
                    businessLogListtemp.payMoney = 0;
                    temp.businessLogList.Add(businessLogListtemp);
                    InfoModel_Temp.request = temp;
                    // A new reply object replaces any earlier one, so no reply from a previous
                    // build stays on the model.
                    InfoModel_Temp.result = new PMS.Model.ThirdService.SHLZJ.ResponseBase_SHLZJ();
                    
                    InfoModel_Temp.ParkID = ParkID;
                    InfoModel_Temp.ReqCode = 2;
                    IsTrue = true;
                }
            }
            catch (Exception ex)
            {
                CommunicationThirdService.Common.MyLog.Instance.ExceptionLog(ex.ToString());
            }
            return IsTrue;
        }
    }

    /// <summary>
    /// 兆通云
    /// </summary>
    public class OutBaseInfo_ZTE : OutBaseInfoBase
    {
        public OutBaseInfo_ZTE()
        {
            InfoModel = new PMS.Model.ThirdService.ZTE.inoutinfo();
        }
        /// <summary>
        /// Needs both inTm and outTm, since each .Value throws on null and the catch then returns
        /// false; inOuts "2" separates it from the entry builder's "1", and the out image, device
        /// and times take the place of the in ones.
        /// </summary>
        protected override bool GetInfoModel(PMS.Model.PushInfo.PushInfo_MonCdInOutInfoTemp PushInfo_MonCdInOutInfoTempmodel, string ParkID)
        {
            bool IsTrue = false;
            try
            {
                PMS.Model.ThirdService.ZTE.InfoBase_ZTE InfoModel_Temp = (PMS.Model.ThirdService.ZTE.inoutinfo)this.InfoModel;
                PMS.Model.ThirdService.ZTE.inoutinfo.Request temp = new PMS.Model.ThirdService.ZTE.inoutinfo.Request();
                PMS.Model.ThirdService.ZTE.inoutinfo.Request.element PushInfo_MonRecord = new PMS.Model.ThirdService.ZTE.inoutinfo.Request.element();
                PushInfo_MonRecord.vehicleNo = PushInfo_MonCdInOutInfoTempmodel.cdId;
                PushInfo_MonRecord.vehicleColor = "蓝";
                PushInfo_MonRecord.inOuts = "2";
                PushInfo_MonRecord.inTime = PushInfo_MonCdInOutInfoTempmodel.inTm.Value.ToString("yyyy-MM-dd HH:mm:ss");
                PushInfo_MonRecord.outTime = PushInfo_MonCdInOutInfoTempmodel.outTm.Value.ToString("yyyy-MM-dd HH:mm:ss");
                PushInfo_MonRecord.vehicleType = "1";
                PushInfo_MonRecord.outImageName = PushInfo_MonCdInOutInfoTempmodel.outPic;
                PushInfo_MonRecord.parkinglotId = PushInfo_MonCdInOutInfoTempmodel.ParkID;
                PushInfo_MonRecord.outVideoId = PushInfo_MonCdInOutInfoTempmodel.outDevAdr;
                PushInfo_MonRecord.orderId = PushInfo_MonCdInOutInfoTempmodel.serialNum;
                PushInfo_MonRecord.recordId = PushInfo_MonCdInOutInfoTempmodel.serialNum;
                PushInfo_MonRecord.payType = "1";

                // Charges go through Common.GetFenMoney rather than the multiply-by-100 step used
                // by the BC builder, so the two platforms' amounts come from different conversion
                // code.
                PushInfo_MonRecord.payCharge = Common.GetFenMoney(PushInfo_MonCdInOutInfoTempmodel.shouldPay);
                PushInfo_MonRecord.realCharge = Common.GetFenMoney(PushInfo_MonCdInOutInfoTempmodel.realPay);

                PushInfo_MonRecord.free = (int)PushInfo_MonCdInOutInfoTempmodel.RemainSpace;
                temp.elements = PushInfo_MonRecord;
                InfoModel_Temp.request = temp;
                InfoModel_Temp.ParkID = ParkID;
                IsTrue = true;
            }
            catch (Exception ex)
            {
                CommunicationThirdService.Common.MyLog.Instance.ExceptionLog(ex.ToString());
            }
            return IsTrue;
        }
    }
}
