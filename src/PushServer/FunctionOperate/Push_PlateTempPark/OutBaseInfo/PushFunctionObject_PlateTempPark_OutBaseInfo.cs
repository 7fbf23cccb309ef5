/*
 * Turns temporary-parking records into exit and deal request models for third-party pushes, each
 * class filling the InfoModel its constructor creates. OutBaseInfo_BC maps one record per call,
 * while OutBaseInfo_BlackCat overrides the list overload and packs every loaded record into one
 * request, leaving reply checks to Common_BlackCat. AllDealBaseInfo_SHLZJ derives from
 * InBaseInfoBase rather than OutBaseInfoBase and builds a single deal record only when dealTag is
 * 1. Every GetInfoModel here returns true only after storing a request, and logs any exception and
 * returns false.
 */
using System;
using System.Collections.Generic;

namespace ThirdServiceLib.PushServer.FunctionOperate.Push_PlateTempPark.OutBaseInfo
{
    /// <summary>
    /// 交易信息
    /// </summary>
    public class AllDealBaseInfo_SHLZJ : InBaseInfo.InBaseInfoBase
    {
        /// <summary>
        /// The InfoModel object is created once per instance here, and GetInfoModel casts it back
        /// to AllDealInfo and replaces its request on each successful call.
        /// </summary>
        public AllDealBaseInfo_SHLZJ()
        {
            InfoModel = new PMS.Model.ThirdService.SHLZJ.AllDealInfo();
        }
        /// <summary>
        /// Only a record whose dealTag is 1 produces a request; a null dealTag reads as 0 through
        /// GetValueOrDefault, so the method returns false and leaves InfoModel untouched.
        /// </summary>
        protected override bool GetInfoModel(PMS.Model.PushInfo.PushInfo_TmpCdInOutInfoTemp PushInfo_TmpCdInOutInfoTempmodel, string ParkID)
        {
            bool blnIsTrue = false;
            try
            {
                if (PushInfo_TmpCdInOutInfoTempmodel.dealTag.GetValueOrDefault() == 1)
                {

                    PMS.Model.ThirdService.SHLZJ.AllDealInfo IModel = (PMS.Model.ThirdService.SHLZJ.AllDealInfo)InfoModel;

                    PMS.Model.ThirdService.SHLZJ.AllDealInfo.Request r = new PMS.Model.ThirdService.SHLZJ.AllDealInfo.Request();
                    r.commRequest = new PMS.Model.ThirdService.SHLZJ.commRequest();
                    r.seqno = 1;
                    r.code = "141";
                    r.commParkingRecord = new List<PMS.Model.ThirdService.SHLZJ.AllDealInfo.commParkingRecord>();

                    PMS.Model.ThirdService.SHLZJ.AllDealInfo.commParkingRecord r2 = new PMS.Model.ThirdService.SHLZJ.AllDealInfo.commParkingRecord();
                    r2.parkingSpotId = ParkID;
                    r2.berthId = "0";
                    r2.addBerth = "0";
                    r2.bizSn = "1";
                    // The plate comes from inCarNo here, whereas the exit classes below read
                    // cd_id.
                    r2.carNumber = PushInfo_TmpCdInOutInfoTempmodel.inCarNo;
                    r2.carType = 1;
                    // Every money, discount and prepay field is sent as 0, so no amount from the
                    // record reaches this request.
                    r2.compensateMoney = 0;//补偿金额
                    r2.dueBalance = 0;//应收余额
                    r2.dueMoney = 0;//应收金额
                    r2.factDiscount = 0;//实际折扣
                    r2.factMoney = 0;//实际金额
                    r2.leavingActType = 0;//出场确认类型
                    // The exit time becomes a 14-digit yyyyMMddHHmmss string without separators,
                    // and leavingTime reuses that same string.
                    r2.leavingBatchCode = Convert.ToDateTime(PushInfo_TmpCdInOutInfoTempmodel.outTm).ToString("yyyyMMddHHmmss");//出场批次号
                    r2.leavingBizSn = 1;
                    r2.leavingTime = r2.leavingBatchCode;
                    r2.parkingActType = 0;//入场确认方式
                    r2.parkingBatchCode = PushInfo_TmpCdInOutInfoTempmodel.serialNum;
                    r2.parkingBizSn = 0;
                    r2.parkingRecordType = 0;//记录类型
                    r2.parkingSpotId = ParkID;//停车场ID
                    r2.parkingTime = Convert.ToDateTime(PushInfo_TmpCdInOutInfoTempmodel.inTm).ToString("yyyyMMddHHmmss");//停车时间
                    // With leaveTm in minutes, 45 becomes 2700; a null leaveTm makes .Value throw,
                    // which the catch below logs and turns into a false return.
                    r2.parkingTimeLength = PushInfo_TmpCdInOutInfoTempmodel.leaveTm.Value * 60;//停车时长，分钟转秒
                    r2.payDiscount = 0;
                    r2.payMoney = 0;//支付金额
                    r2.prepayDiscount = 0;
                    r2.prepayMoney = 0;
                    r2.prepayTimeLength = 0;
                    r.commParkingRecord.Add(r2);
                    IModel.request = r;
                    IModel.result = new PMS.Model.ThirdService.SHLZJ.ResponseBase_SHLZJ();

                    // The ParkID argument, not the record's own ParkID field, is what gets stored
                    // on the model.
                    IModel.ParkID = ParkID;
                    blnIsTrue = true;
                }
            }
            catch (Exception ex) { CommunicationThirdService.Common.MyLog.Instance.ExceptionLog(ex.ToString()); }

            return blnIsTrue;
        }
    }

    /// <summary>
    /// 临停出口数据推送，基类
    /// </summary>
    public abstract class OutBaseInfoBase : Push_PlateTempParkBase
    {
        public OutBaseInfoBase()
        {
            // pushType 2 marks every exit-info class derived from this base.
            pushType = 2;
        }
    }

    /// <summary>
    /// 博康-----出口信息
    /// </summary>
    public class OutBaseInfo_BC : OutBaseInfoBase
    {
        public OutBaseInfo_BC()
        {
            InfoModel = new PMS.Model.ThirdService.BC.OutInfo();
        }
        /// <summary>
        /// Maps one record to an OutInfo request, but only for records with an exit device address;
        /// records without one return false with no request built.
        /// </summary>
        protected override bool GetInfoModel(PMS.Model.PushInfo.PushInfo_TmpCdInOutInfoTemp PushInfo_TmpCdInOutInfoTempmodel, string ParkID)
        {
            #region MyRegion
            // Amounts are multiplied by 100 and converted to int, so 12.34 becomes 1234.
            int MonNum = 100;//金额的倍数
            bool blnIsTrue = false;
            try
            {
                PMS.Model.ThirdService.BC.OutInfo IModel = (PMS.Model.ThirdService.BC.OutInfo)InfoModel;

                PMS.Model.ThirdService.BC.OutInfo.Request r = new PMS.Model.ThirdService.BC.OutInfo.Request();



                if (!string.IsNullOrEmpty(PushInfo_TmpCdInOutInfoTempmodel.outDevAdr))
                {
                    //待推送
                    r.parkId = PushInfo_TmpCdInOutInfoTempmodel.ParkID;
                    // recordId joins serialNum and the record's ParkID with a hyphen, e.g. A12 and
                    // 7 give A12-7.
                    r.recordId = PushInfo_TmpCdInOutInfoTempmodel.serialNum + "-" + PushInfo_TmpCdInOutInfoTempmodel.ParkID;
                    r.plateId = PushInfo_TmpCdInOutInfoTempmodel.cd_id;
                    // inTm and RemainSpace are read with .Value, so a record missing either throws
                    // and the call returns false.
                    r.inTime = PushInfo_TmpCdInOutInfoTempmodel.inTm.Value.ToString("yyyy-MM-dd HH:mm:ss");
                    // A null outTm leaves outTime at whatever value the new Request already holds.
                    r.outTime = (PushInfo_TmpCdInOutInfoTempmodel.outTm != null) ? PushInfo_TmpCdInOutInfoTempmodel.outTm.Value.ToString("yyyy-MM-dd HH:mm:ss") : r.outTime;
                    r.outChannel = PushInfo_TmpCdInOutInfoTempmodel.outDevAdr;
                    // Only the file name after the last backslash is sent: a stored path
                    // C:\pic\1.jpg yields 1.jpg, and a path with no backslash is sent whole
                    // because LastIndexOf gives -1.
                    r.outImage = string.IsNullOrEmpty(PushInfo_TmpCdInOutInfoTempmodel.outPic) ? "" : PushInfo_TmpCdInOutInfoTempmodel.outPic.Substring(PushInfo_TmpCdInOutInfoTempmodel.outPic.LastIndexOf(@"\") + 1);
                    // Convert.ToInt32 on a decimal rounds half to even, so 12.345 scaled to 1234.5
                    // becomes 1234; since shouldPay is nullable, a null amount goes through the
                    // object overload and becomes 0.
                    r.payCharge = Convert.ToInt32(PushInfo_TmpCdInOutInfoTempmodel.shouldPay * MonNum);
                    r.realCharge = Convert.ToInt32(PushInfo_TmpCdInOutInfoTempmodel.realPay * MonNum);
                    r.discountCharge = 0;
                    r.parkSpaceNum = PushInfo_TmpCdInOutInfoTempmodel.RemainSpace.Value;
                    r.lanKaParkNo = PushInfo_TmpCdInOutInfoTempmodel.ParkID;
                    r.memo = "";

                    IModel.request = r;

                    IModel.ParkID = ParkID;
                    blnIsTrue = true;
                }
                else
                {
                    blnIsTrue = false;
                }
            }
            catch (Exception ex) { CommunicationThirdService.Common.MyLog.Instance.ExceptionLog(ex.ToString()); }

            return blnIsTrue;
            #endregion
        }
    }

    /// <summary>
    /// 收费数据---车辆出口信息
    /// 支付方式
    /// </summary>
    public class OutBaseInfo_BlackCat : OutBaseInfoBase
    {
        public OutBaseInfo_BlackCat()
        {
            InfoModel = new PMS.Model.ThirdService.BlackCat.InoutRecord();
            pushMode = 1;
        }
        /// <summary>
        /// Packs every loaded record, in input order, into one InoutRecord request.
        /// </summary>
        protected override bool GetInfoModel(List<PMS.Model.PushInfo.PushInfo_TmpCdInOutInfoTemp> T_PAK_ParkinglotmodelList, List<string> ParkID)
        {
            bool blnIsTrue = false;
            try
            {
                PMS.Model.ThirdService.BlackCat.InoutRecord IModel = (PMS.Model.ThirdService.BlackCat.InoutRecord)InfoModel;

                PMS.Model.ThirdService.BlackCat.InoutRecord.Request r = new PMS.Model.ThirdService.BlackCat.InoutRecord.Request();

                r.list = new List<PMS.Model.ThirdService.BlackCat.InoutRecord.RecordPara>();

                PMS.Model.ThirdService.BlackCat.InoutRecord.RecordPara info = null;
                foreach (PMS.Model.PushInfo.PushInfo_TmpCdInOutInfoTemp T_PAK_Parkinglotmodel in T_PAK_ParkinglotmodelList)
                {
                    info = new PMS.Model.ThirdService.BlackCat.InoutRecord.RecordPara();
                    // Each record is sent as an exit entry with fixed zero or empty vehicle
                    // attributes; only plate, time and picture come from the record.
                    info.kinds = 0;
                    ///待推送
                    info.carNo = T_PAK_Parkinglotmodel.cd_id;
                    info.carType = 0;
                    info.recordType = 1;//进出场记录类型，0为进场，1为出场。
                    // outTm.Value throws for a record without an exit time, which abandons the
                    // whole batch and returns false.
                    info.time = Common.GetTimeStamp(T_PAK_Parkinglotmodel.outTm.Value);
                    info.laneId = "";//进出口编号。
                    info.carNoColor = 0;
                    info.carColor = 0;
                    info.carMaker = 0;
                    info.carMakerType = "";
                    // Unlike OutBaseInfo_BC, the full stored picture path is sent, not just the
                    // file name.
                    info.picUrl = string.IsNullOrEmpty(T_PAK_Parkinglotmodel.outPic) ? "" : T_PAK_Parkinglotmodel.outPic;
                    info.carNoPicUrl = "";
                    info.driverPicUrl = "";
                    r.list.Add(info);

                }
                if (r.list.Count > 0)
                {
                    r.type = 1;//当前包的数量，例如只有一个包，则为1，如果有两个包，当前是第一个包，则为2，第二个包为1，依此类推。
                    IModel.request = r;
                    blnIsTrue = true;
                }
            }
            catch (Exception ex) { CommunicationThirdService.Common.MyLog.Instance.ExceptionLog(ex.ToString()); }
            return blnIsTrue;
        }

        /// <summary>
        /// Reply checking for the batch is left to Common_BlackCat.CheckResult_BlackCat_TempRecord,
        /// which receives the queue entries and the reply as given.
        /// </summary>
        protected override List<PMS.Model.PushInfo.PushInfoDetail> CheckResult(List<PMS.Model.PushInfo.PushInfoDetail> detail, PMS.Model.ThirdService.ResultBase model)
        {
            return Common_BlackCat.CheckResult_BlackCat_TempRecord(detail, model);
        }
    }
}
