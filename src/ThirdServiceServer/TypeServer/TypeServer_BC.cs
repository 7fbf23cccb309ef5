/*
 * Runs the push server "SR3". The constructor connects detection modules for this PC's plate
 * devices and prepares a download timer. Start wires message handlers on the main connection and,
 * when configured, on a local connection. One timer, LoginTm, first ticks every 5 seconds sending
 * a version request. After a successful push it switches to a 60-second heartbeat and starts the
 * data timers through RealStart. Incoming messages are mapped to handler objects by class name and
 * processed asynchronously.
 */
using PMS.BLL.hardwareSetting;
using PMS.Common;
using PMS.Model;
using PMS.Model.hardwareSetting;
using PMS.Model.monthlyMag;
using PMS.Model.PushInfo;
using PMS.Model.ThirdService.BC;
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using CommunicationThirdService.PushTargetType;
using ThirdServiceLib.OtherWork;
using ThirdServiceLib.PushServer.FunctionOperate;
using ThirdServiceLib.RecOperate.BC;
using CommunicationThirdService.PushStyle;
using System.Timers;
using CommunicationThirdService.Common;
using CommunicationThirdService.Service;
using PMS.Model.ThirdService;
using ThirdServiceLib.PushServer.FunctionOperate.Push_QF;
using Version = PMS.Model.ThirdService.BC.Version;

namespace ThirdServiceLib.ThirdServiceServer.TypeServer
{
    class TypeServer_BC : TypeServerBase
    {
        /// <summary>
        /// Created only when the server's settings exist; Start and Stop check it for null.
        /// </summary>
        readonly OtherWork.TmDownLoad_BC tmDownLoad;
        /// <summary>
        /// Shared by the login and heartbeat phases; which handler is attached decides the phase.
        /// </summary>
        System.Timers.Timer LoginTm = new System.Timers.Timer(5000);
        internal TypeServer_BC()
        {
            ServerID = "SR3";
            HaveLocalServer = true;
            // Without settings, neither the download timer nor the detection modules are set up.
            PushServerInfo pushServerInfo = pushServerInfobuss.GetModel(ServerID);
            if (pushServerInfo != null)
            {
                tmDownLoad = new TmDownLoad_BC(pushServerInfo);
                ConnectDAM(pushServerInfo);
            }
        }
        void ConnectDAM(PushServerInfo pushServerInfo)
        {
            // Reads this PC's plate devices from table "ds"; each row's devAdr is looked up in the
            // device connection table to get its AlarmIP.
            var dataset = new PMS.BLL.hardwareSetting.PcPlateIdentify().GetListIP(MyVar.config.PcAdr);
            var dt = dataset.Tables["ds"];
            if (dt != null && dt.Rows.Count > 0)
            {
                PMS.BLL.hardwareSetting.DevConnDevInfo devConnDevInfoBus = new PMS.BLL.hardwareSetting.DevConnDevInfo();
                PMS.Model.hardwareSetting.DevConnDevInfo devConnDevInfoMod = new PMS.Model.hardwareSetting.DevConnDevInfo();
                string alarmIP = string.Empty;
                // Holds every alarm IP already tried, whether or not it connected, so each IP is
                // initialised at most once; e.g. rows with IPs A, B, A initialise A and B only.
                var initIPs = new System.Collections.Generic.HashSet<string>();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    string devAdr = dt.Rows[i]["devAdr"].ToString();
                    devConnDevInfoMod = devConnDevInfoBus.GetModel(devAdr);
                    if (devConnDevInfoMod != null)
                    {
                        // An alarm IP already initialised, or the same as the previous row's, is
                        // skipped. An empty alarm IP after an empty one is also caught here.
                        if (devConnDevInfoMod.AlarmIP == alarmIP || initIPs.Contains(devConnDevInfoMod.AlarmIP))
                        {
                            MyLog.Instance.CommunicationLog("检测模块" + devAdr + ":" + devConnDevInfoMod.AlarmIP + "相同，不初始化");
                            continue;
                        }
                        alarmIP = devConnDevInfoMod.AlarmIP;
                        if (string.IsNullOrEmpty(alarmIP))
                        {
                            MyLog.Instance.CommunicationLog("未配置检测模块" + devAdr + ":" + alarmIP);
                            continue;
                        }
                        // Set before each initWork call; every module receives the same settings
                        // object.
                        SensorControl_Process.pushServerInfo = pushServerInfo;
                        var isSucc = SensorControl_Process.initWork(devConnDevInfoMod.AlarmIP, 10000);
                        initIPs.Add(alarmIP);
                        if (isSucc)
                        {
                            MyLog.Instance.CommunicationLog("检测模块" + devAdr + ":" + alarmIP + "连接成功");
                        }
                        else
                        {
                            MyLog.Instance.CommunicationLog("检测模块" + devAdr + ":" + alarmIP + "连接失败");
                        }
                    }
                }
            }
        }
        internal override void Start()
        {
            if (IsWork() && InitComm())
            {
                // Each handler is removed before it is added, so repeated Start calls leave one
                // subscription instead of stacking duplicates.
                IPushInfoWork.ConnectOverEvent -= IPushInfoWork_ConnectOverEvent;
                IPushInfoWork.ConnectOverEvent += IPushInfoWork_ConnectOverEvent;
                IPushInfoWork.RecMsgEvent -= new EventHandler(IPushInfoWork_RecMsgEvent);
                IPushInfoWork.RecMsgEvent += new EventHandler(IPushInfoWork_RecMsgEvent);
                // The local connection takes LocalServerIP and LocalServerPort from app settings;
                // its messages go to the DF factory, not the main one.
                if (HaveLocalServer && InitLocalComm(System.Configuration.ConfigurationManager.AppSettings["LocalServerIP"], System.Configuration.ConfigurationManager.AppSettings["LocalServerPort"]))
                {
                    LocalWork.RecMsgEvent -= new EventHandler(LocalWork_RecMsgEvent);
                    LocalWork.RecMsgEvent += new EventHandler(LocalWork_RecMsgEvent);
                    LocalWork.Connect();
                }
                // Start always begins in the login phase, which also stops any running data
                // timers, before the download timer starts.
                ChangeToLoginModel();
                if (tmDownLoad != null)
                    tmDownLoad.Start();
            }
        }
        internal override void Stop()
        {
            base.Stop();
            // Ends the login or heartbeat ticks; Start turns them on again through ChangeToLoginModel.
            LoginTm.Enabled = false;
            if (tmDownLoad != null)
                tmDownLoad.Stop();
        }
        protected virtual void IPushInfoWork_ConnectOverEvent(object sender, EventArgs e)
        {
        }
        protected virtual void IPushInfoWork_RecMsgEvent(object sender, EventArgs e)
        {
            // The handler name is the text after the last dot of the sender's full type name; e.g.
            // a sender of type A.B.Version gives "Version".
            string cmd = sender.GetType().FullName;
            string className = string.Empty;
            if (sender == null)
                return;
            var operate = RecOperateFactory.CreatRecOperate(cmd.Substring(cmd.LastIndexOf('.') + 1));
            if (operate == null)
                return;
            // The handler receives both connections so it can reply on either.
            operate.MainCommWork = IPushInfoWork;
            operate.LocalCommWork = LocalWork;
            EventHandler fi = new EventHandler(operate.Process);
            // BeginInvoke runs Process on a thread-pool thread, so the event source is not
            // blocked; no callback or EndInvoke is supplied.
            fi.BeginInvoke(sender, e, null, null);
        }
        protected virtual void LocalWork_RecMsgEvent(object sender, EventArgs e)
        {
            string cmd = sender.GetType().FullName;
            string className = string.Empty;
            if (sender == null)
                return;
            // Same routing as the main handler, but through the factory in RecOperate.DF.
            var operate = RecOperate.DF.RecOperateFactory.CreatRecOperate(cmd.Substring(cmd.LastIndexOf('.') + 1));
            if (operate == null)
                return;
            operate.MainCommWork = IPushInfoWork;
            operate.LocalCommWork = LocalWork;
            EventHandler fi = new EventHandler(operate.Process);
            fi.BeginInvoke(sender, e, null, null);
        }
        protected virtual void LoginTm_Elapsed(object sender, EventArgs e)
        {
            System.Timers.Timer tm = sender as System.Timers.Timer;
            InfoBase model = null;
            if (tm == null)
                return;
            // Disabling the timer during the attempt keeps a slow connect from overlapping the
            // next tick; it is re-enabled afterwards even when an exception was swallowed.
            tm.Enabled = false;
            try
            {
                model = GetModel(1);
                if (model != null)
                {
                    FunctionOperateInstance.Instance.IPushInfoWork = IPushInfoWork;
                    // A connect is attempted on every tick; only a successful connect followed by
                    // a successful version push switches to heartbeat, otherwise the next tick
                    // retries.
                    if (IPushInfoWork.Connect())
                    {
                        if (FunctionOperateInstance.Instance.PushInfo(model, ServerID))
                        {
                            ChangeToHeartbeatModel();
                        }
                    }
                }
            }
            catch { }
            // After a switch to heartbeat this re-enables the timer on its new 60-second interval.
            tm.Enabled = true;
        }
        /// <summary>
        /// Settings are read fresh, so this returns null when they are missing or for any type
        /// other than 1 to 3. Type 1 puts AddMessage1 in the version request. Type 2 puts
        /// AddMessage2 and AddMessage3 in appId and secret. Type 3 is an empty heartbeat.
        /// </summary>
        protected virtual InfoBase GetModel(int ModelType)
        {
            InfoBase model = null;
            var pushServerInfo = pushServerInfobuss.GetModel(ServerID);
            if (pushServerInfo == null)
                return model;
            switch (ModelType)
            {
                case 1:
                    model = new Version
                    {
                        request = new Version.Request
                        {
                            version = pushServerInfo.AddMessage1
                        }
                    };
                    break;
                case 2:
                    model = new Identity
                    {
                        request = new Identity.Request
                        {
                            appId = pushServerInfo.AddMessage2,
                            secret = pushServerInfo.AddMessage3
                        }
                    };
                    break;
                case 3:
                    model = new HeartBeat
                    {
                        request = new HeartBeat.Request { }
                    };
                    break;
                default:
                    break;
            }
            return model;
        }
        protected virtual void ChangeToLoginModel()
        {
            // Stops the data timers and marks the connection not working, then toggles the timer
            // so its count starts again. It also detaches HeartBeat and attaches LoginTm_Elapsed
            // exactly once.
            RealStop();
            LoginTm.Enabled = false;
            LoginTm.Enabled = true;
            LoginTm.Elapsed -= HeartBeat;
            LoginTm.Elapsed -= LoginTm_Elapsed;
            LoginTm.Elapsed += LoginTm_Elapsed;
            LoginTm.Interval = 5000;
        }

        /// <summary>
        /// Runs from inside LoginTm_Elapsed, while the timer is disabled. The same timer now ticks
        /// every 60000 ms with HeartBeat, and RealStart then starts the data timers.
        /// </summary>
        protected virtual void ChangeToHeartbeatModel()
        {
            MyLog.Instance.ExceptionLog("切换到心跳模式");
            LoginTm.Elapsed -= LoginTm_Elapsed;
            LoginTm.Elapsed -= HeartBeat;
            LoginTm.Elapsed += HeartBeat;
            LoginTm.Interval = 60000;
            LoginTm.Enabled = false;
            LoginTm.Enabled = true;
            RealStart();
        }
        /// <summary>
        /// Each tick sends one type-3 heartbeat; the push result is not checked, so a failed
        /// heartbeat does not return to login here.
        /// </summary>
        protected virtual void HeartBeat(object sender, EventArgs e)
        {
            InfoBase info = null;
            info = GetModel(3);
            if (info != null)
            {
                FunctionOperateInstance.Instance.PushInfo(info, ServerID);
            }
        }
        protected virtual void RealStart()
        {
            try
            {
                IPushInfoWork.IsWork = true;
                MyLog.Instance.ExceptionLog("开启推送服务器时钟");
                // Timers are created and given the connection only on the first call; later calls
                // restart the same timer objects.
                if (TimerList == null || TimerList.Count <= 0)
                {
                    TimerList.Add(new PlateInOutInfoBCTm());
                    TimerList.Add(new MonCardInfoBCTm());
                    TimerList.Add(new ParkfingLotInfoBCTm());
                    foreach (OperateTimerBase item in TimerList)
                    {
                        item.ipush = IPushInfoWork;
                    }
                }
                if (TimerList != null && TimerList.Count > 0)
                {
                    foreach (OperateTimerBase item in TimerList)
                    {
                        MyLog.Instance.ExceptionLog("开启各个时钟");
                        item.Start();
                    }
                }

            }
            catch (Exception ex)
            {
                MyLog.Instance.ExceptionLog(ex.ToString());
            }
        }
        protected virtual void RealStop()
        {
            // Called from ChangeToLoginModel, including on the first Start, so the connection is
            // marked not working until login succeeds.
            IPushInfoWork.IsWork = false;
            if (TimerList != null && TimerList.Count > 0)
            {
                foreach (OperateTimerBase item in TimerList)
                {
                    item.Stop();
                }
            }
        }
    }
}
