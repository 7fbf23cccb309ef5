/*
 * Base class for handlers of received commands. Each instance creates its own business objects and
 * keeps two push channels: the main one, set from outside through MainCommWork, and the local one,
 * set through LocalCommWork or created on demand by InitLocalComm. Subclasses implement Process
 * and reply with SendCfmInfo, whose overloads use the main channel for InfoBase_BC messages and
 * the local channel for InfoBase_DF. Opening a gate runs SendOpenDoor, SendOpenDoorInfo,
 * SendOpenDoorComm and SendServerInfo in turn, and the money helpers scale amounts by 100 in each
 * direction.
 */
using CommunicationThirdService.PushTargetType;
using PMS.Common;
using PMS.Model;
using PMS.Model.parkCharges;
using PMS.Model.PushInfo;
using PMS.Model.ThirdService;
using PMS.Model.ThirdService.BC;
using PMS.Model.ThirdService.DF;
using System;
using System.Configuration;

namespace ThirdServiceLib.RecOperate
{
    /// <summary>
    /// 客户端接收指令操作基类
    /// </summary>
    public abstract class RecOperateBase
    {

        protected PMS.Model.parkCharges.TmpCdInOutInfoTemp tmpCdInOutInfoTempModel;

        /// <summary>
        /// These business objects are created anew with each handler instance.
        /// </summary>
        protected PMS.BLL.parkCharges.TmpCdInOutInfoTemp tmpCdInOutInfoTemp = new PMS.BLL.parkCharges.TmpCdInOutInfoTemp();
        protected PMS.BLL.parkCharges.MonCdInOutInfoTemp monCdInOutInfoTemp = new PMS.BLL.parkCharges.MonCdInOutInfoTemp();
        protected PMS.BLL.areaSetting.AreaKd2Business area2 = new PMS.BLL.areaSetting.AreaKd2Business();
        protected PMS.BLL.areaSetting.AreaKd1Business area1 = new PMS.BLL.areaSetting.AreaKd1Business();
        /// <summary>
        /// Read by GetAreaId2 to map a device address to its linked value.
        /// </summary>
        public PMS.BLL.hardwareSetting.DevConnDevInfo M_devConnDevInfo = new PMS.BLL.hardwareSetting.DevConnDevInfo();
        protected PMS.BLL.businessSetting.RateInfoList1Business rate1 = new PMS.BLL.businessSetting.RateInfoList1Business();
        protected PMS.BLL.businessSetting.RateInfoList2Business rate2 = new PMS.BLL.businessSetting.RateInfoList2Business();
        protected PMS.BLL.businessSetting.SpecialRateInfoOneBusiness spRate1 = new PMS.BLL.businessSetting.SpecialRateInfoOneBusiness();
        protected PMS.BLL.businessSetting.SpecialRateOneConnInfoBusiness spRate2 = new PMS.BLL.businessSetting.SpecialRateOneConnInfoBusiness();



        /// <summary>
        /// 主动指令通讯工作类
        /// </summary>
        private IPushInfo _mainCommWork;

        /// <summary>
        /// 本地服务通讯工作类
        /// 用于发送开闸指令
        /// </summary>
        private IPushInfo _localCommWork;

        /// <summary>
        /// 本类所建本地服务通道的IP；为空时通道由服务端设置
        /// </summary>
        private string _localCommIP;

        /// <summary>
        /// 处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public abstract void Process(Object sender, EventArgs e);

        /// <summary>
        /// 基础服务通讯工作类
        /// 对外发送指令
        /// </summary>
        public IPushInfo MainCommWork
        {
            get
            {
                return _mainCommWork;
            }
            set
            {
                _mainCommWork = value;
            }
        }

        /// <summary>
        /// A channel set here from outside leaves _localCommIP unchanged; while that is still null,
        /// InitLocalComm keeps the channel for any IP.
        /// </summary>
        public IPushInfo LocalCommWork
        {
            get
            {
                return _localCommWork;
            }
            set
            {
                _localCommWork = value;
            }
        }

        /// <summary>
        /// 发送信息并接收反馈结果
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        protected virtual bool SendCfmInfo(InfoBase_BC bcinfo)
        {
            bool res = false;

            if (_mainCommWork != null)
            {
                // False when no main channel is set, the reply is null or the reply is not a
                // success.
                Rsp rsp = _mainCommWork.InfoPush(bcinfo, InfoSendTypes.Confirm);

                if (rsp != null && rsp.result == RspResultTypes.Success)
                {
                    res = true;
                }
            }

            return res;
        }

        protected virtual bool SendCfmInfo(InfoBase_DF bcinfo)
        {
            bool res = false;

            // Same as the overload above, but on the local channel.
            if (_localCommWork != null)
            {
                Rsp rsp = _localCommWork.InfoPush(bcinfo, InfoSendTypes.Confirm);

                if (rsp != null && rsp.result == RspResultTypes.Success)
                {
                    res = true;
                }
            }

            return res;
        }




        /// <summary>
        /// 发送信息
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        protected virtual bool SendServerInfo(InfoBase info)
        {
            bool res = false;

            if (_localCommWork != null)
            {
                // Pushed without confirmation; false when no local channel exists or the push does
                // not succeed.
                Rsp rsp = _localCommWork.InfoPush(info, InfoSendTypes.NotConfirm);

                if (rsp != null && rsp.result == RspResultTypes.Success)
                {
                    res = true;
                }
            }

            return res;
        }



        /// <summary>
        /// 错误日志写入
        /// </summary>
        /// <param name="Error"></param>
        protected virtual void WriteExLog(string Error)
        {
            Common.ExLog.ExceptionLog(Error.ToString());
        }

        /// <summary>
        /// 发送开闸信号
        /// 判断是否存在费用，对出口进行开闸操作
        /// </summary>
        /// <param name="model"></param>
        protected virtual bool SendOpenDoor(TmpCdInOutInfoTemp model)
        {
            // An empty outDevAdr needs no remote opening, so dealTag becomes 0 and the result is
            // true. Otherwise dealTag becomes 1 and the result is that of the send. dealTag is
            // only set on the given model; nothing here saves it.
            bool res = false;

            try
            {
                //判断是否远程开闸
                if (!string.IsNullOrEmpty(model.outDevAdr))
                {
                    model.dealTag = 1;
                    //发送远程开闸信息
                    res = SendOpenDoorInfo(MyVar.config.PcAdr, model.outDevAdr);
                }
                else
                {
                    model.dealTag = 0;
                    res = true;
                }
            }
            catch (Exception e)
            {
                WriteExLog(e.ToString());
            }

            return res;
        }

        /// <summary>
        /// 发送开闸信息
        /// </summary>
        /// <param name="PCAdr"></param>
        /// <param name="devAdr"></param>
        /// <returns></returns>
        protected virtual bool SendOpenDoorInfo(string PCAdr, string devAdr)
        {

            bool res = false;

            try
            {
                // No controller found for the device address gives false; the controller's devCom
                // is passed on as the IP of the channel.
                PMS.Model.hardwareSetting.PcInfo cminfo = GetPcInfo(devAdr);
                if (cminfo != null)
                {
                    res = SendOpenDoorComm(PCAdr, devAdr, cminfo.devCom);
                }
            }
            catch (Exception e)
            {
                WriteExLog(e.ToString());
            }

            return res;
        }

        /// <summary>
        /// 发送开闸信息
        /// </summary>
        /// <param name="PCAdr"></param>
        /// <param name="devAdr"></param>
        /// <returns></returns>
        protected virtual bool SendOpenDoorComm(string PCAdr, string devAdr, string IPadress)
        {
            // The port comes from the LocalServerPort app setting; if that key is missing, null is
            // passed as the port.
            bool res = false;

            // A channel set by the type server is kept; one made here is made again when the
            // controller's IP differs from the one it was made for.
            if (InitLocalComm(IPadress, ConfigurationManager.AppSettings["LocalServerPort"]))
            {
                var request = new OpenDoor.Request()
                {
                    devAddress = devAdr,
                    PCAdress = PCAdr
                };
                var info = new OpenDoor() { request = request };


                res = SendServerInfo(info);
            }

            return res;
        }

        /// <summary>
        /// 根据设备地址获取区域编号
        /// </summary>
        /// <param name="devAdr"></param>
        /// <returns></returns>
        public virtual int GetAreaId2(string devAdr)
        {
            int res = 0;
            var getModel = M_devConnDevInfo.GetModel(devAdr);
            if (getModel != null)
            {
                // int.Parse throws on text that is not a whole number; a device address with no
                // link gives 0.
                res = int.Parse(getModel.cdDevAdr);
            }
            return res;
        }

        /// <summary>
        /// 获取每日收取免费额时间
        /// </summary>
        /// <param name="flag"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        protected int GetFreeTm(string flag, int id)
        {
            int res;

            // Flag "1" reads the ordinary rate by id, and any other flag reads the special rate.
            if (flag == "1")
            {
                res = rate1.GetModel(id).freeTm;
            }
            else
            {
                res = spRate1.GetModel(id).freeTm;
            }

            return res;
        }


        /// <summary>
        /// Returns true when a channel exists for this IP (one set by the type server is kept),
        /// and a failure during creation is logged and reported as false.
        /// </summary>
        protected virtual bool InitLocalComm(string serverIP, string serverPort)
        {
            bool bolret = false;
            try
            {
                // A channel is made when none exists, or when this class made the current one for
                // a different IP: a channel made for IP A is replaced by a call for IP B. A
                // channel set from outside, with the IP still null, is kept for every IP.
                if (_localCommWork == null || (_localCommIP != null && _localCommIP != serverIP))
                {
                    PushServerInfo sinfo = new PushServerInfo();
                    sinfo.IPAddress = serverIP;
                    sinfo.Port = serverPort;

                    _localCommWork = IPushInfoFactory.CreateIPushInfo("Local", sinfo);
                    // Recorded so later calls can tell whether the channel matches the requested
                    // IP.
                    _localCommIP = serverIP;
                }

                if (_localCommWork != null)
                {
                    bolret = true;
                }
            }
            catch (Exception e)
            {
                WriteExLog(e.ToString());
            }

            return bolret;
        }

        /// <summary>
        /// 根据DevAdr获取相对应的控制机模型
        /// </summary>
        /// <param name="DevAdr"></param>
        /// <returns></returns>
        protected PMS.Model.hardwareSetting.PcInfo GetPcInfo(string DevAdr)
        {
            PMS.Model.hardwareSetting.PcInfo res = null;
            var dataList = new PMS.BLL.hardwareSetting.PcPlateIdentify().GetList(DevAdr);
            // Each row's msg is used as a controller key. When several controllers have videoModel
            // 0, the last one in row order wins; none gives null.
            if (dataList != null && dataList.Tables[0].Rows.Count > 0)
            {
                var pcinfo = new PMS.BLL.hardwareSetting.PcInfo();
                for (int i = 0; i < dataList.Tables[0].Rows.Count; i++)
                {
                    var getModel = pcinfo.GetModel(dataList.Tables[0].Rows[i]["msg"].ToString(), "");

                    if (getModel != null && getModel.videoModel == 0)
                    {
                        res = getModel;
                    }
                }
            }

            return res;
        }

        protected virtual string GetTmFormat(DateTime tm)
        {
            // Uses 24-hour time with seconds.
            return tm.ToString("yyyy-MM-dd HH:mm:ss");
        }
        /// <summary>
        /// 元转换为分
        /// </summary>
        /// <param name="money"></param>
        /// <returns></returns>
        protected virtual int GetMoneyFormat(decimal money)
        {
            // Convert.ToInt32 rounds half to even, so 12.345 becomes 1234.5 and then 1234. Values
            // beyond the int range throw OverflowException.
            return Convert.ToInt32(money * 100);
        }

        /// <summary>
        /// 分转换为元
        /// </summary>
        /// <param name="money"></param>
        /// <returns></returns>
        protected virtual decimal SetMoneyFormat(int money)
        {
            // Decimal division keeps the hundredths exactly: 1250 becomes 12.5 and 5 becomes 0.05.
            return Convert.ToDecimal((decimal)money / 100);
        }


    }
}
