/*
 * Base for push server types. IsWork loads the server's settings by ServerID and allows work only
 * when DataStatus equals 1. InitComm creates the push connection through IPushInfoFactory, and
 * Start hands that connection to each timer in TimerList before starting it. Subclasses set
 * ServerID and fill TimerList in their constructors, or override Start and Stop with their own
 * sequence. Stop only stops the timers.
 */
using CommunicationThirdService.PushTargetType;
using System.Collections.Generic;
using PMS.BLL.ThirdService;

namespace ThirdServiceLib.ThirdServiceServer.TypeServer
{
    class TypeServerBase
    {
        /// <summary>
        /// Reads push server settings by ID; used by IsWork and by subclasses.
        /// </summary>
        protected PushServerInfo pushServerInfobuss = new PushServerInfo();
        protected List<OperateTimerBase> TimerList = new List<OperateTimerBase>();
        /// <summary>
        /// Marks types that also open a local connection through InitLocalComm.
        /// </summary>
        protected bool HaveLocalServer = false;
        private string _ServerID;
        public string ServerID
        {
            get { return _ServerID; }
            set { _ServerID = value; }
        }
        PMS.Model.PushInfo.PushServerInfo _pushServerInfo;
        public PMS.Model.PushInfo.PushServerInfo PushServerInfo
        {
            get { return _pushServerInfo; }
            set { _pushServerInfo = value; }
        }
        public string FuncitonType { get; set; }

        IPushInfo _iPushInfoWork;
        public IPushInfo IPushInfoWork
        {
            get { return _iPushInfoWork; }
            set { _iPushInfoWork = value; }
        }
        IPushInfo _localWork;
        public IPushInfo LocalWork
        {
            get { return _localWork; }
            set { _localWork = value; }
        }
        /// <summary>
        /// Each timer gets the connection before it starts; the connection fields are nulled after
        /// the timers start, since the next Start calls InitComm and creates a new connection.
        /// </summary>
        internal virtual void Start()
        {
            if (IsWork() && InitComm())
            {
                // With an empty TimerList, the connection stays in the fields and nothing is
                // started.
                if (TimerList != null && TimerList.Count > 0)
                {
                    foreach (OperateTimerBase item in TimerList)
                    {
                        item.ipush = _iPushInfoWork;
                        item.Start();
                    }
                    _iPushInfoWork = null;
                    _localWork = null;
                }
            }
        }
        internal virtual void Stop()
        {
            if (TimerList != null && TimerList.Count > 0)
            {
                foreach (OperateTimerBase item in TimerList)
                {
                    item.Stop();
                }
            }
        }
        internal virtual bool IsWork()
        {
            bool RealResult = false;
            try
            {
                // The settings are re-read on every call, so a status change takes effect at the
                // next Start; a lookup exception leaves the result false.
                _pushServerInfo = pushServerInfobuss.GetModel(_ServerID);
                if (_pushServerInfo != null && _pushServerInfo.DataStatus == 1)
                {
                    RealResult = true;
                }
            }
            catch { }
            return RealResult;
        }
        protected virtual bool InitComm()
        {
            bool RealResult = false;
            try
            {
                // An existing connection is reused and counts as success; only a null field
                // triggers the factory, and a null result from the factory gives false.
                if (_iPushInfoWork == null)
                {
                    _iPushInfoWork = IPushInfoFactory.CreateIPushInfo(ServerID, _pushServerInfo);
                    if (_iPushInfoWork != null)
                        RealResult = true;
                }
                else
                {
                    RealResult = true;
                }
            }
            catch { }
            return RealResult;
        }
        protected virtual bool InitLocalComm(string serverIP, string serverPort)
        {
            bool RealResult = false;
            try
            {
                PMS.Model.PushInfo.PushServerInfo ps = new PMS.Model.PushInfo.PushServerInfo
                {
                    IPAddress = serverIP,
                    Port = serverPort
                };
                // Built from the given IP and port only, under the fixed ID "Local"; any exception
                // gives false.
                _localWork = IPushInfoFactory.CreateIPushInfo("Local", ps);
                if (_localWork != null)
                    RealResult = true;
            }
            catch { }
            return RealResult;
        }
    }
}
