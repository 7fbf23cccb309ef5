/*
 * Base for push jobs that send one message per run instead of working off queued rows.
 * SpaceFunction logs and calls PushManage, which calls PushInfo. PushInfo resolves an IPushInfo
 * for InfoModel's TargetType, or for "SR4" when InfoModel is null. It then lets the subclass's
 * ProcessArea prepare the data and pushes InfoModel. The reply is only logged; no queue row is
 * read or deleted here.
 */
using PMS.Model.BaseResponse;
using PMS.Model.ThirdService;
using System;

namespace ThirdServiceLib.PushServer.FunctionOperate
{
    /// <summary>
    /// Subclasses implement ProcessArea and may set InfoModel, pushTableName and pushType; the last
    /// two are only written to the log here.
    /// </summary>
    public abstract class SpaceOperateBase
    {
        #region 业务对象
        protected PMS.BLL.ThirdService.PushInfoDetail pushInfoDetailbuss = new PMS.BLL.ThirdService.PushInfoDetail();

        protected PMS.BLL.ThirdService.PushInfo pushInfobuss = new PMS.BLL.ThirdService.PushInfo();

        protected PMS.BLL.ThirdService.PushParkInfo pushParkInfobuss = new PMS.BLL.ThirdService.PushParkInfo();

        protected PMS.BLL.ThirdService.PushInfoDetailHis pushInfoDetailHisbuss = new PMS.BLL.ThirdService.PushInfoDetailHis();

        protected PMS.BLL.ThirdService.PushServerInfo pushServerInfobuss = new PMS.BLL.ThirdService.PushServerInfo();

        #endregion

        #region 变量参数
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

        private InfoBase _infoModel;
        /// <summary>
        /// 信息实体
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

        #endregion

        /// <summary>
        /// 进行操作
        /// </summary>
        public virtual void SpaceFunction()
        {
            try
            {
                // Logged on every run; no setting is checked before PushManage is called.
                CommunicationThirdService.Common.MyLog.Instance.ExceptionLog("推送时钟捞取：" + pushTableName + "," + pushType.ToString());
                CommunicationThirdService.Common.MyLog.Instance.ExceptionLog(pushTableName + "//" + pushType.ToString());
                PushManage();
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
        protected virtual void PushManage()
        {
            try
            {
                PushInfo();
            }
            catch (Exception ex)
            {
                CommunicationThirdService.Common.MyLog.Instance.ExceptionLog(ex.ToString());
            }
        }

        /// <summary>
        /// 单条推送信息
        /// </summary>
        protected virtual void PushInfo()
        {
            // rsp stays this new Rsp when the server check or ProcessArea fails or InfoPush
            // throws, and its errorMsg is what gets logged.
            CommunicationThirdService.PushTargetType.Rsp rsp = new CommunicationThirdService.PushTargetType.Rsp();
            CommunicationThirdService.PushTargetType.IPushInfo iPushInfo = null;
            try
            {
                try
                {

                    // Short-circuit evaluation means ProcessArea, which builds InfoModel, runs
                    // only once the server is available. The BlackCat file jobs (white/black list,
                    // fee change, card add, pay note) set no InfoModel: they run under SR4.
                    if (IsServerUseful(ref iPushInfo, InfoModel != null ? InfoModel.TargetType : "SR4") && ProcessArea())
                    {
                        rsp = iPushInfo.InfoPush(InfoModel, CommunicationThirdService.PushTargetType.InfoSendTypes.NoFormat) as CommunicationThirdService.PushTargetType.Rsp;
                    }
                }
                catch (Exception ex)
                {
                    CommunicationThirdService.Common.MyLog.Instance.ExceptionLog(ex.ToString());
                }
                // Both outcomes only log errorMsg; there is no retry and no deletion in this
                // class.
                if (rsp.result == CommunicationThirdService.PushTargetType.RspResultTypes.SUCCESS)
                {//推送成功
                    CommunicationThirdService.Common.MyLog.Instance.ExceptionLog(rsp.errorMsg);
                }
                else
                {
                    
                    CommunicationThirdService.Common.MyLog.Instance.ExceptionLog(rsp.errorMsg);
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Runs only after a server was resolved; return true to allow the push, with InfoModel
        /// ready to send.
        /// </summary>
        protected abstract bool ProcessArea();
        #endregion

        /// <summary>
        /// 判断推送方式
        /// </summary>
        /// <param name="iPushInfo"></param>
        /// <param name="ServerID"></param>
        /// <returns></returns>
        protected virtual bool IsServerUseful(ref CommunicationThirdService.PushTargetType.IPushInfo iPushInfo, string ServerID)
        {
            // Returns true only for a non-empty ID with stored settings and an IPushInfo from the
            // factory; exceptions are logged and give false.
            bool isWork = false;
            try
            {
                if (!string.IsNullOrEmpty(ServerID))
                {
                    var _model = this.pushServerInfobuss.GetModel(ServerID);
                    if (_model != null)
                    {
                        // Unlike FunctionOperateBase, there is no SR3 case here, so every ID, SR3
                        // included, gets a new IPushInfo from the factory.
                        iPushInfo = CommunicationThirdService.PushTargetType.IPushInfoFactory.CreateIPushInfo(ServerID, _model);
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
    }

}
