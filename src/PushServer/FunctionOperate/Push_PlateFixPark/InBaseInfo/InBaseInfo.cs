/*
 * Builds the entry-notice request for each third-party platform from a PushInfo_MonCdInOutInfoTemp
 * record and stores it on the InfoModel its constructor creates. InBaseInfoBase fixes pushType at
 * 1; each subclass creates its own model type and overrides either the single-record or the list
 * overload of GetInfoModel. Each builder returns true only after placing a new request on the
 * model, and otherwise logs any exception through MyLog and returns false, leaving the previous
 * request in place. The BlackCat class also supplies CheckResult to map the platform's reply back
 * onto push details.
 */
using System;
using System.Collections.Generic;

namespace ThirdServiceLib.PushServer.FunctionOperate.Push_PlateFixPark.InBaseInfo
{
    public abstract class InBaseInfoBase : Push_PlateFixParkBase
    {
        public InBaseInfoBase()
        {
            pushType = 1;
        }
    }

    public class InBaseInfo_BC : InBaseInfoBase
    {
        public InBaseInfo_BC()
        {
            InfoModel = new PMS.Model.ThirdService.BC.InInfo();
        }
        /// <summary>
        /// Fills one BC request from the record: recordId joins serialNum and the record's ParkID
        /// with a dash, so serialNum "88" and ParkID "P1" give "88-P1"; a null inTm makes .Value
        /// throw, which is logged and returns false.
        /// </summary>
        protected override bool GetInfoModel(PMS.Model.PushInfo.PushInfo_MonCdInOutInfoTemp PushInfo_MonCdInOutInfoTempmodel, string ParkID)
        {
            bool IsTrue = false;
            try
            {
                PMS.Model.ThirdService.BC.InfoBase_BC InfoModel_Temp = (PMS.Model.ThirdService.BC.InInfo)this.InfoModel;
                PMS.Model.ThirdService.BC.InInfo.Request temp = new PMS.Model.ThirdService.BC.InInfo.Request();
                temp.parkId = PushInfo_MonCdInOutInfoTempmodel.ParkID;
                temp.recordId = PushInfo_MonCdInOutInfoTempmodel.serialNum + "-" + PushInfo_MonCdInOutInfoTempmodel.ParkID;
                temp.plateId = PushInfo_MonCdInOutInfoTempmodel.cdId;
                temp.userType = "1";
                temp.plateColor = "0";
                temp.inTime = (PushInfo_MonCdInOutInfoTempmodel.inTm.Value).ToString("yyyy-MM-dd HH:mm:ss");
                // Keeps only the text after the last backslash, so "D:\pic\a.jpg" becomes "a.jpg";
                // with no backslash LastIndexOf gives -1, the start index is 0 and the whole
                // string is kept.
                temp.inImage = string.IsNullOrEmpty(PushInfo_MonCdInOutInfoTempmodel.inPic) ? "" : PushInfo_MonCdInOutInfoTempmodel.inPic.Substring(PushInfo_MonCdInOutInfoTempmodel.inPic.LastIndexOf("\\") + 1);
                temp.inChannel = PushInfo_MonCdInOutInfoTempmodel.inDevAdr;
                temp.parkSpaceNum = (int)PushInfo_MonCdInOutInfoTempmodel.RemainSpace;
                temp.lanKaParkNo = PushInfo_MonCdInOutInfoTempmodel.ParkID;
                temp.memo = "";
                InfoModel_Temp.request = temp;
                // The ParkID parameter goes on the model, while the request's parkId and
                // lanKaParkNo come from the record itself, so the two can differ.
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

    public class InBaseInfo_BlackCat : InBaseInfoBase
    {
        public InBaseInfo_BlackCat()
        {
            InfoModel = new PMS.Model.ThirdService.BlackCat.InoutRecord();
            pushMode = 1;//异步推送
        }
        /// <summary>
        /// Sends entries as a batch: every record becomes one RecordPara with recordType 0 and the
        /// entry time as a timestamp from Common.GetTimeStamp, and OutBaseInfo_BlackCat builds the
        /// same shape with recordType 1 and the exit fields. A null inTm on any record throws, so
        /// the whole batch returns false.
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
                    recordPara.recordType = 0;
                    recordPara.time = Common.GetTimeStamp(l.inTm.Value);
                    recordPara.laneId = "";
                    recordPara.carNoColor = 0;
                    recordPara.carColor = 0;
                    recordPara.carMaker = 0;
                    recordPara.carMakerType = "";
                    recordPara.picUrl = string.IsNullOrEmpty(l.inPic) ? "" : l.inPic;
                    recordPara.carNoPicUrl = "";
                    recordPara.driverPicUrl = "";
                    temp.list.Add(recordPara);
                }
                // An empty input list leaves the model's request unchanged and returns false.
                if (temp.list.Count > 0)
                {
                    temp.type = 0;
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
        /// Reply checking is delegated to the same record checker that OutBaseInfo_BlackCat uses
        /// for its InoutRecord requests.
        /// </summary>
        protected override List<PMS.Model.PushInfo.PushInfoDetail> CheckResult(List<PMS.Model.PushInfo.PushInfoDetail> detail, PMS.Model.ThirdService.ResultBase model)
        {
            return  Common_BlackCat.CheckResult_BlackCat_MonRecord(detail,model);
        }

    }   
    
    /// <summary>
    /// 无锡龙之杰
    /// </summary>
    public class InBaseInfo_SHLZJ : InBaseInfoBase
    {
        public InBaseInfo_SHLZJ()
        {
            InfoModel = new PMS.Model.ThirdService.SHLZJ.InOutInfo();
        }
        /// <summary>
        /// Only records with dealTag 0 become requests; any other value returns false without
        /// touching the model, and OutBaseInfo_SHLZJ handles dealTag 1 with code "132".
        /// </summary>
        protected override bool GetInfoModel(PMS.Model.PushInfo.PushInfo_MonCdInOutInfoTemp PushInfo_TmpCdInOutInfoTempmodel, string ParkID)
        {
            bool IsTrue = false;
            try
            {
                if (PushInfo_TmpCdInOutInfoTempmodel.dealTag == 0)//通知放行结果终端，过滤过车信息
                {
                    PMS.Model.ThirdService.SHLZJ.InOutInfo InfoModel_Temp = (PMS.Model.ThirdService.SHLZJ.InOutInfo)this.InfoModel;
                    PMS.Model.ThirdService.SHLZJ.InOutInfo.Request temp = new PMS.Model.ThirdService.SHLZJ.InOutInfo.Request();
                    temp.commRequest = new PMS.Model.ThirdService.SHLZJ.commRequest();
                    temp.seqno = 1;
                    temp.code = "131";
                    temp.businessLogList = new List<PMS.Model.ThirdService.SHLZJ.InOutInfo.businessLogList>();
                    temp.commRequest = new PMS.Model.ThirdService.SHLZJ.commRequest();
                    PMS.Model.ThirdService.SHLZJ.InOutInfo.businessLogList businessLogListtemp = new PMS.Model.ThirdService.SHLZJ.InOutInfo.businessLogList();
                    businessLogListtemp.parkingSpotId = ParkID;
                    businessLogListtemp.batchCode = PushInfo_TmpCdInOutInfoTempmodel.serialNum;
                    businessLogListtemp.bizSn = "";
                    businessLogListtemp.berthId = "0";
                    businessLogListtemp.addBerth = "0";
                    businessLogListtemp.businessType = 1;
                    businessLogListtemp.actType = 0;
                    // Convert.ToDateTime receives the boxed nullable inTm, so a null entry time
                    // gives DateTime.MinValue rather than an exception; the format always yields
                    // 14 digits.
                    businessLogListtemp.actTime = Convert.ToDateTime(PushInfo_TmpCdInOutInfoTempmodel.inTm).ToString("yyyyMMddHHmmss");
                    businessLogListtemp.carNumber = PushInfo_TmpCdInOutInfoTempmodel.inCarNo;
                    businessLogListtemp.carType = 1;
                    // All three remaining counts carry the same RemainSpace value.
                    businessLogListtemp.totRemainNum = (int)PushInfo_TmpCdInOutInfoTempmodel.RemainSpace;
                    businessLogListtemp.monthlyRemainNum = businessLogListtemp.totRemainNum;
                    businessLogListtemp.guestRemainNum = businessLogListtemp.monthlyRemainNum;
                    businessLogListtemp.monthlyCertNumber = "";
                    businessLogListtemp.voucherType = 102;
                    businessLogListtemp.voucherNo = PushInfo_TmpCdInOutInfoTempmodel.cdId;
                    temp.businessLogList.Add(businessLogListtemp);
                    InfoModel_Temp.request = temp;
                    // A fresh ResponseBase_SHLZJ replaces any earlier reply on the model; ReqCode
                    // is 1 here, while the exit SHLZJ builder sets 2 on the same model type.
                    InfoModel_Temp.result = new PMS.Model.ThirdService.SHLZJ.ResponseBase_SHLZJ();
                    InfoModel_Temp.ParkID = ParkID;
                    InfoModel_Temp.ReqCode = 1;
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
    /// 兆通
    /// </summary>
    public class InBaseInfo_ZTE : InBaseInfoBase
    {
        public InBaseInfo_ZTE()
        {
            InfoModel = new PMS.Model.ThirdService.ZTE.inoutinfo();
        }
        /// <summary>
        /// Builds one inoutinfo element with inOuts "1", where the exit ZTE builder uses "2";
        /// orderId and recordId both take serialNum.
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
                PushInfo_MonRecord.inOuts = "1";
                // inTm.Value throws for a null entry time; the catch logs it and returns false.
                PushInfo_MonRecord.inTime = PushInfo_MonCdInOutInfoTempmodel.inTm.Value.ToString("yyyy-MM-dd HH:mm:ss");
                PushInfo_MonRecord.vehicleType = "1";
                PushInfo_MonRecord.inImageName = PushInfo_MonCdInOutInfoTempmodel.inPic;
                PushInfo_MonRecord.parkinglotId = PushInfo_MonCdInOutInfoTempmodel.ParkID;
                PushInfo_MonRecord.inVideoId = PushInfo_MonCdInOutInfoTempmodel.inDevAdr;
                PushInfo_MonRecord.orderId = PushInfo_MonCdInOutInfoTempmodel.serialNum;
                PushInfo_MonRecord.recordId = PushInfo_MonCdInOutInfoTempmodel.serialNum;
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
