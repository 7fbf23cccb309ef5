/*
 * Runs one scheduled push pass for a queue table. Function reads the pending PushInfoDetail rows
 * for pushTableName, pushType and the target server named in InfoModel. Depending on pushMode, it
 * pushes them one at a time (PushManage, PushInfo, Process) or as one batch (PushManageList,
 * PushInfo on the list, ProcessList). Before each send, IsServerUseful resolves an IPushInfo for
 * the row's ServerID, and the overridden Process or ProcessList must fill InfoModel with the
 * message. A row leaves the queue only through PushSuccess, which deletes it; in batch mode,
 * CheckResult picks which rows the reply confirms.
 */
using PMS.Model.BaseResponse;
using PMS.Model.PushInfo;
using PMS.Model.ThirdService;
using PMS.Model.ThirdService.WELRERO;
using System;
using System.Collections.Generic;

namespace ThirdServiceLib.PushServer.FunctionOperate
{
    /// <summary>
    /// Subclasses set pushTableName, pushType, InfoModel, pushMode and pushNumber, and override
    /// Process, ProcessList or CheckResult; with the base versions nothing is sent.
    /// </summary>
    public abstract class FunctionOperateBase
    {
        #region 业务对象
        /// <summary>
        /// Per-instance data access: pushInfoDetailbuss reads and deletes queued rows,
        /// pushServerInfobuss loads server settings, and pushInfobuss loads temporary-car records
        /// for the follow-up push.
        /// </summary>
        protected PMS.BLL.ThirdService.PushInfoDetail pushInfoDetailbuss = new PMS.BLL.ThirdService.PushInfoDetail();

        protected PMS.BLL.ThirdService.PushInfo pushInfobuss = new PMS.BLL.ThirdService.PushInfo();

        protected PMS.BLL.ThirdService.PushParkInfo pushParkInfobuss = new PMS.BLL.ThirdService.PushParkInfo();

        protected PMS.BLL.ThirdService.PushInfoDetailHis pushInfoDetailHisbuss = new PMS.BLL.ThirdService.PushInfoDetailHis();

        protected PMS.BLL.ThirdService.PushServerInfo pushServerInfobuss = new PMS.BLL.ThirdService.PushServerInfo();

        #endregion

        #region 变量参数
        /// <summary>
        /// Function does nothing unless this is non-empty; the value "T_PAK_Parkinglot" replaces
        /// the queue read with a synthetic single row.
        /// </summary>
        private string _pushTableName;
        /// <summary>
        /// 需要推送到的表
        /// </summary>
        protected string pushTableName
        {
            get
            {
                return _pushTableName;
            }
            set
            {
                _pushTableName = value;
            }
        }

        /// <summary>
        /// Must be greater than 0 for Function to read anything.
        /// </summary>
        private int _pushType;
        /// <summary>
        /// 推送信息类型
        /// </summary>
        protected int pushType
        {
            get
            {
                return _pushType;
            }
            set
            {
                _pushType = value;
            }
        }

        /// <summary>
        /// 信息实体
        /// </summary>
        private InfoBase _infoModel;
        /// <summary>
        /// Must be set before Function runs, because its TargetType selects the queue rows. Process
        /// or ProcessList then overwrite it with the message to send. A null value makes Function
        /// throw, and that exception is caught and logged.
        /// </summary>
        protected InfoBase InfoModel
        {
            get
            {
                return _infoModel;
            }
            set
            {
                _infoModel = value;
            }
        }

        /// <summary>
        /// 推送对象
        /// </summary>
        private CommunicationThirdService.PushTargetType.IPushInfo _iPushInfoWork;
        /// <summary>
        /// Assigned from outside and used only for server ID "SR3", which reuses this instance
        /// instead of creating one through the factory.
        /// </summary>
        public CommunicationThirdService.PushTargetType.IPushInfo IPushInfoWork
        {
            get
            {
                return _iPushInfoWork;
            }
            set
            {
                _iPushInfoWork = value;
            }
        }

        /// <summary>
        /// 推送模式(0：单条推送，1：批量推送)
        /// </summary>
        private int _pushMode;
        /// <summary>
        /// 1 selects batch pushing; any other value, including the default 0, pushes row by row.
        /// </summary>
        protected int pushMode
        {
            get
            {
                return _pushMode;
            }
            set
            {
                _pushMode = value;
            }
        }


       

        /// <summary>
        /// Defaults to 15 and is passed to the queue query on every read.
        /// </summary>
        private int _pushNumber = 15;
        /// <summary>
        /// 批量推送量
        /// </summary>
        public int pushNumber
        {
            get
            {
                return _pushNumber;
            }
            set
            {
                _pushNumber = value;
            }
        } 
        #endregion

        /// <summary>
        /// 进行操作
        /// </summary>
        public virtual void Function()
        {
            try
            {
                // Logged on every run, even when the settings make the run do nothing.
                CommunicationThirdService.Common.MyLog.Instance.ExceptionLog("推送时钟捞取：" + pushTableName + "," + pushType.ToString());

                if (!string.IsNullOrEmpty(pushTableName) && pushType > 0)
                {
                    List<PushInfoDetail> detailList = null;
                    // The parking-lot table is not read from the queue. A single row aimed at
                    // the model's server with key "1" is built on every tick.
                    if (pushTableName == "T_PAK_Parkinglot")
                    {
                        detailList = new List<PushInfoDetail>();
                        var PushInfoDetail = new PushInfoDetail();
                        PushInfoDetail.ServerID = InfoModel.TargetType;
                        PushInfoDetail.PushKey = "1";
                        detailList.Add(PushInfoDetail);
                    }
                    else
                    {
                        // Rows are selected by table, push type, the target server from InfoModel,
                        // and pushNumber.
                        detailList = pushInfoDetailbuss.GetModelListByPushType(pushTableName, pushType, InfoModel.TargetType, pushNumber);
                    }
                    // A null or empty list ends the run after a log line.
                    if (detailList != null && detailList.Count > 0)
                    {
                        CommunicationThirdService.Common.MyLog.Instance.ExceptionLog(pushTableName + "//" + pushType.ToString() + "//" + InfoModel.TargetType + "//" + detailList.Count.ToString() + "条");
                        if (_pushMode == 1)//多条
                        {
                            CommunicationThirdService.Common.MyLog.Instance.ExceptionLog("多条推送");
                            PushManageList(detailList);
                        }
                        else//单条
                        {
                            CommunicationThirdService.Common.MyLog.Instance.ExceptionLog("单条推送");
                            PushManage(detailList);
                        }
                    }
                    else
                    {
                        CommunicationThirdService.Common.MyLog.Instance.ExceptionLog(pushTableName + "//" + pushType.ToString() + "//" + InfoModel.TargetType + "//空");
                    }
                }

            }
            catch (Exception ex)
            {
                CommunicationThirdService.Common.MyLog.Instance.ExceptionLog(ex.ToString());
            }
        }

        #region 单条/多条推送管理
        /// <summary>
        /// 单条推送管理
        /// </summary>
        /// <param name="detailList"></param>
        protected virtual void PushManage(List<PushInfoDetail> detailList)
        {
            // Rows are pushed in turn; PushInfo catches its own exceptions, so one failing row
            // does not stop the rest.
            try
            {
                foreach (var item in detailList)
                {
                    if (item != null)
                    {
                        PushInfo(item);
                    }
                }
            }
            catch (Exception ex)
            {
                CommunicationThirdService.Common.MyLog.Instance.ExceptionLog(ex.ToString());
            }
        }

        /// <summary>
        /// 单条推送信息
        /// </summary>
        /// <param name="detail"></param>
        protected virtual void PushInfo(PushInfoDetail detail)
        {
            // rsp is replaced only by a completed push; otherwise the success check below sees
            // this newly created Rsp.
            CommunicationThirdService.PushTargetType.Rsp rsp = new CommunicationThirdService.PushTargetType.Rsp();
            CommunicationThirdService.PushTargetType.IPushInfo iPushInfo = null;
            try
            {
                try
                {
                    CommunicationThirdService.Common.MyLog.Instance.ExceptionLog("执行推送操作");
                    if (detail != null)
                    {
                        // The IPushInfo comes back through the ref parameter; if the check fails,
                        // the row is left queued.
                        if (IsServerUseful(ref iPushInfo, detail.ServerID))
                        {
                            CommunicationThirdService.Common.MyLog.Instance.ExceptionLog("IsServerUseful成功");
                            // GetToken is attached only for this push and removed afterwards, and
                            // again in the catch. This keeps handlers from piling up on an
                            // IPushInfo that outlives the call, such as the shared SR3 instance.
                            iPushInfo.TokenInvalidEvent += GetToken;
                            // Process must build InfoModel for this row and return true; the base
                            // version returns false, so nothing is sent.
                            if (Process(detail))
                            {
                                CommunicationThirdService.Common.MyLog.Instance.ExceptionLog("Process成功");
                                rsp = iPushInfo.InfoPush(InfoModel, CommunicationThirdService.PushTargetType.InfoSendTypes.NoFormat);
                            }
                            else
                            {
                                CommunicationThirdService.Common.MyLog.Instance.ExceptionLog("Process失败");
                            }
                            iPushInfo.TokenInvalidEvent -= GetToken;
                        }
                        else
                        {
                            CommunicationThirdService.Common.MyLog.Instance.ExceptionLog("IsServerUseful失败");
                        }
                    }
                }
                catch (Exception ex)
                {
                    if (iPushInfo != null) iPushInfo.TokenInvalidEvent -= GetToken;
                    CommunicationThirdService.Common.MyLog.Instance.ExceptionLog(ex.ToString());
                }
                // Only a SUCCESS reply leads to deletion; on any other result the row stays queued
                // for the next run.
                if (rsp.result == CommunicationThirdService.PushTargetType.RspResultTypes.SUCCESS)
                {
                    // Table names are compared case-insensitively. A temporary-car row whose
                    // InOutInfo has ReqCode 2 and first businessType 2 gets a second message built
                    // from the stored record, and is deleted only if that push also succeeds.
                    // Every other successful row is deleted at once. A null PushTableName or an
                    // empty businessLogList throws; the outer catch logs it and the row stays
                    // queued.
                    if (detail.PushTableName.ToUpper() == "TmpCdInOutInfoTemp".ToUpper() && InfoModel is InOutInfo)
                    {
                        var InfoModel1 = (InOutInfo)InfoModel;
                        if (InfoModel1.ReqCode == 2)
                        {
                            if (((InOutInfo.Request_Out)InfoModel1.request).businessLogList[0].businessType == 2)
                            {
                                // The record is loaded by the row's PushKey and ParkID; when none
                                // is found, the exit is treated as a monthly car and the row is
                                // deleted without a second push.
                                var model = pushInfobuss.GetModel_TmpCdInOutInfoTemp(detail.PushKey, detail.ParkID);
                                if (model != null)//临时车出场
                                {
                                    // The same IPushInfo carries the second message, but GetToken
                                    // is no longer attached at this point. If this push fails, the
                                    // row stays queued, so the next run sends the first message
                                    // again as well.
                                    rsp = iPushInfo.InfoPush(GetInfoModel(model, detail.ParkID), CommunicationThirdService.PushTargetType.InfoSendTypes.NoFormat);
                                    if (rsp.result == CommunicationThirdService.PushTargetType.RspResultTypes.SUCCESS)//推送成功
                                    {
                                        PushSuccess(detail);
                                    }
                                }
                                else//月租车出场
                                {
                                    if (rsp.result == CommunicationThirdService.PushTargetType.RspResultTypes.SUCCESS)//推送成功
                                    {
                                        PushSuccess(detail);
                                    }
                                }
                            }
                            else//不是出场
                            {
                                if (rsp.result == CommunicationThirdService.PushTargetType.RspResultTypes.SUCCESS)//推送成功
                                {
                                    PushSuccess(detail);
                                }
                            }
                        }
                        else//不是常规车辆进出场记录
                        {
                            if (rsp.result == CommunicationThirdService.PushTargetType.RspResultTypes.SUCCESS)//推送成功
                            {
                                PushSuccess(detail);
                            }
                        }
                    }
                    else
                    {
                        PushSuccess(detail);
                    }


                }
            }
            catch (Exception ex)
            {
                CommunicationThirdService.Common.MyLog.Instance.ExceptionLog(ex.ToString());
            }
        }

        /// <summary>
        /// Builds the follow-up deal message (code "141", seqno 1) holding a single parking record
        /// taken from the temporary-car record. When dealTag is not 1, the returned AllDealInfo has
        /// no request, result or ParkID set.
        /// </summary>
        protected AllDealInfo GetInfoModel(PMS.Model.PushInfo.PushInfo_TmpCdInOutInfoTemp PushInfo_TmpCdInOutInfoTempmodel, string ParkID)
        {
            AllDealInfo info = new AllDealInfo();
            var req = new AllDealInfo.Request();
            try
            {
                if (PushInfo_TmpCdInOutInfoTempmodel.dealTag == 1)
                {
                    req.commRequest = new commRequest();
                    req.seqno = 1;
                    req.code = "141";
                    req.commParkingRecord = new List<AllDealInfo.commParkingRecord>();
                    var item = new AllDealInfo.commParkingRecord();
                    item.parkingSpotId = ParkID;
                    item.berthId = "0";
                    item.addBerth = "0";
                    item.bizSn = "1";
                    item.carNumber = PushInfo_TmpCdInOutInfoTempmodel.inCarNo;
                    item.carType = 1;
                    item.compensateMoney = 0;
                    item.dueBalance = 0;
                    item.dueMoney = 0;
                    item.factDiscount = 0;
                    item.factMoney = 0;
                    item.leavingActType = 0;
                    // The exit time is formatted as 14 digits, year through second, and the same
                    // string is reused as leavingTime.
                    item.leavingBatchCode = Convert.ToDateTime(PushInfo_TmpCdInOutInfoTempmodel.outTm).ToString("yyyyMMddHHmmss");
                    item.leavingBizSn = 1;
                    item.leavingTime = item.leavingBatchCode;
                    item.parkingActType = 0;
                    // The record's serialNum serves as the parking batch code, which links this
                    // deal to the queued in/out record.
                    item.parkingBatchCode = PushInfo_TmpCdInOutInfoTempmodel.serialNum;
                    item.parkingBizSn = 0;
                    item.parkingRecordType = 0;
                    item.parkingSpotId = ParkID;
                    item.parkingTime = Convert.ToDateTime(PushInfo_TmpCdInOutInfoTempmodel.inTm).ToString("yyyyMMddHHmmss");
                    // leaveTm is multiplied by 60, so 90 gives 5400. A null leaveTm throws here;
                    // the exception is logged and the returned info has no request assigned.
                    item.parkingTimeLength = PushInfo_TmpCdInOutInfoTempmodel.leaveTm.Value * 60;
                    item.payDiscount = 0;
                    item.payMoney = 0;
                    item.prepayDiscount = 0;
                    item.prepayMoney = 0;
                    item.prepayTimeLength = 0;
                    req.commParkingRecord.Add(item);
                    info.request = req;
                    info.result = new ResponseBase_WELRERO();
                    info.ParkID = ParkID;
                }
            }
            catch (Exception ex)
            {
                CommunicationThirdService.Common.MyLog.Instance.ExceptionLog(ex.ToString());
            }
            return info;
        }

        /// <summary>
        /// 判断推送方式
        /// </summary>
        /// <param name="iPushInfo"></param>
        /// <param name="ServerID"></param>
        /// <returns></returns>
        protected virtual bool IsServerUseful(ref CommunicationThirdService.PushTargetType.IPushInfo iPushInfo, string ServerID)
        {
            // Returns true only when ServerID is non-empty, settings exist for it, and an
            // IPushInfo was obtained; any exception is logged and gives false.
            bool isWork = false;
            try
            {
                if (!string.IsNullOrEmpty(ServerID))
                {
                    var _model = this.pushServerInfobuss.GetModel(ServerID);
                    if (_model != null)
                    {
                        // "SR3" reuses the IPushInfoWork assigned from outside, so the check fails
                        // if it was never set; every other ID gets a new IPushInfo from the
                        // factory on each call.
                        if (ServerID == "SR3")
                        {
                            iPushInfo = _iPushInfoWork;
                        }
                        else
                        {
                            iPushInfo = CommunicationThirdService.PushTargetType.IPushInfoFactory.CreateIPushInfo(ServerID, _model);
                        }

                        if (iPushInfo != null)
                        {
                            isWork = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CommunicationThirdService.Common.MyLog.Instance.ExceptionLog(ex.ToString());
            }
            return isWork;
        }

        /// <summary>
        /// 根据推送结果删除推送记录
        /// </summary>
        /// <param name="detail"></param>
        protected virtual void PushSuccess(PushInfoDetail detail)
        {
            try
            {
                // Deleting the queued row is the only success bookkeeping; errors are logged, not
                // rethrown, so callers carry on with the next row.
                pushInfoDetailbuss.Delete(detail);
                CommunicationThirdService.Common.MyLog.Instance.ExceptionLog("更新数据库中PushInfoDetail:PushID" + detail.PushID + ",PushType:" + detail.PushType.ToString() + "," + detail.PushKey + "," + detail.PushTableName);
            }
            catch (Exception ex)
            {
                CommunicationThirdService.Common.MyLog.Instance.ExceptionLog(ex.ToString());
            }
        }

        /// <summary>
        /// Deletes each non-null row without checking any reply; batch mode uses this for server
        /// "SR4".
        /// </summary>
        protected virtual void PushSuccess(List<PushInfoDetail> detailList)
        {
            try
            {
                if (detailList != null && detailList.Count > 0)
                {
                    foreach (var item in detailList)
                    {
                        if (item != null)
                        {
                            PushSuccess(item);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CommunicationThirdService.Common.MyLog.Instance.ExceptionLog(ex.ToString());
            }
        }

        protected virtual bool Process(PushInfoDetail pushInfoDetail)
        {
            // The base version builds no message, so single-row PushInfo never sends; overrides
            // return true after setting InfoModel.
            return false;
        }
        #endregion

        #region 多条处理
        /// <summary>
        /// 多条推送管理
        /// </summary>
        /// <param name="detailList"></param>
        protected virtual void PushManageList(List<PushInfoDetail> detailList)
        {
            try
            {
                // The whole list goes out as one message.
                PushInfo(detailList);
            }
            catch (Exception ex)
            {
                CommunicationThirdService.Common.MyLog.Instance.ExceptionLog(ex.ToString());
            }
        }

        /// <summary>
        /// 多条推送信息
        /// </summary>
        /// <param name="detail"></param>
        protected virtual void PushInfo(List<PushInfoDetail> detail)
        {
            CommunicationThirdService.PushTargetType.Rsp rsp = new CommunicationThirdService.PushTargetType.Rsp() as CommunicationThirdService.PushTargetType.Rsp;
            CommunicationThirdService.PushTargetType.IPushInfo iPushInfo = null;
            try
            {
                try
                {
                    if (detail != null)
                    {
                        CommunicationThirdService.Common.MyLog.Instance.ExceptionLog("执行推送操作");
                        // The first row's ServerID is used for the whole batch, so every row is
                        // expected to target the same server; Function never passes an empty list.
                        if (IsServerUseful(ref iPushInfo, detail[0].ServerID))
                        {
                            CommunicationThirdService.Common.MyLog.Instance.ExceptionLog("IsServerUseful：" + detail[0].ServerID + "成功");
                            iPushInfo.TokenInvalidEvent += GetToken;
                            // ProcessList must turn all rows into one InfoModel and return true;
                            // the base version returns false.
                            if (ProcessList(detail))
                            {
                                CommunicationThirdService.Common.MyLog.Instance.ExceptionLog("ProcessList：" + detail[0].ServerID + "生成推送信息");
                                rsp = iPushInfo.InfoPush(InfoModel, CommunicationThirdService.PushTargetType.InfoSendTypes.NoFormat) as CommunicationThirdService.PushTargetType.Rsp;
                            }
                            iPushInfo.TokenInvalidEvent -= GetToken;
                        }
                        else
                        {
                            CommunicationThirdService.Common.MyLog.Instance.ExceptionLog("IsServerUseful：" + detail[0].ServerID + "失败");
                        }
                    }
                }
                catch (Exception ex)
                {
                    if (iPushInfo != null) iPushInfo.TokenInvalidEvent -= GetToken;
                    CommunicationThirdService.Common.MyLog.Instance.ExceptionLog(ex.ToString());
                }

                // For "SR4", every row is deleted whatever happened above, even when the server
                // was unavailable or nothing was sent.
                if (detail[0].ServerID == "SR4")
                {
                    //特殊处理
                    PushSuccess(detail);
                }
                else
                {
                    // Other servers delete only the rows that CheckResult confirms from the
                    // reply's resultModel; the outer catch swallows exceptions without logging.
                    if (rsp.result == CommunicationThirdService.PushTargetType.RspResultTypes.SUCCESS)
                    {
                        //推送成功
                        PushSuccess(detail, rsp.resultModel);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 根据推送返回的结果修改状态
        /// </summary>
        /// <param name="detailList"></param>
        /// <param name="model"></param>
        protected virtual void PushSuccess(List<PushInfoDetail> detailList, PMS.Model.ThirdService.ResultBase model)
        {
            List<PushInfoDetail> list = null;
            try
            {
                if (detailList != null && detailList.Count > 0)
                {
                    // CheckResult decides which sent rows the reply confirms; the Common_BlackCat
                    // CheckResult_BlackCat_ helpers share this signature. A null or empty result
                    // deletes nothing.
                    list = CheckResult(detailList, model);
                    //将检查成功的列表进行操作
                    if (list != null && list.Count > 0)
                    {
                        foreach (var item in list)
                        {
                            PushSuccess(item);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CommunicationThirdService.Common.MyLog.Instance.ExceptionLog(ex.ToString());
            }
        }

        /// <summary>
        /// 验证业务的有效性
        /// </summary>
        /// <param name="detail"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        protected virtual List<PushInfoDetail> CheckResult(List<PushInfoDetail> detail, PMS.Model.ThirdService.ResultBase model)
        {
            // The base returns null, so batch pushes to servers other than SR4 delete nothing
            // unless this is overridden.
            return null;
        }

        /// <summary>
        /// 多条/批量数据处理
        /// </summary>
        /// <param name="pushInfoDetail"></param>
        /// <returns></returns>
        protected virtual bool ProcessList(List<PushInfoDetail> pushInfoDetail)
        {
            // The base returns false, so no batch message is built and nothing is sent.
            return false;
        }
        #endregion

        /// <summary>
        /// 获取Token
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void GetToken(object sender, CommunicationThirdService.PushTargetType.TokenInvalidEventArgs e)
        {
            // A new token fetcher is created for each event and handed the event arguments, and it
            // runs inside the event call.
            var obj = new Push_GetToken.GetToken_ZTE();
            obj.Function(e);
        }

    }
}
