/*
 * Polls a remote whitelist service every five seconds and copies its monthly-card entries into the
 * local store. Each timer tick creates the push worker if it does not exist yet, reads the local
 * park and this server's stored token for it, and sends a whitelist request. A response whose
 * result is a body is passed to SuccessProcess on a thread-pool thread. SuccessProcess registers
 * each returned entry as a card addition through MonCardInfoOperate, then deletes local
 * download-whitelist cards whose id matches no returned plate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PMS.BLL.ThirdService;
using PMS.Model.PushInfo;
using PMS.BLL.sysSetting;
using PMS.BLL.businessSetting;
using CommunicationThirdService.PushTargetType;
using PMS.Model.ThirdService.BC;
using ThirdServiceLib.RecOperate.CommonOperate;


namespace ThirdServiceLib.OtherWork
{
	class TmDownLoad_BC
    {
       
        /// <summary>
        /// Server settings given to the constructor; its ServerID selects the stored park token,
        /// and it is passed to the worker factory.
        /// </summary>
        private PMS.Model.PushInfo.PushServerInfo PushServerInfo;

        /// <summary>
        /// Key handed to IPushInfoFactory when the worker is created on first use.
        /// </summary>
        private string pushType = "BC_Http";

        private IPushInfo _iPushInfoWork;
        /// <summary>
        /// Can be set from outside; if it is still null when a tick runs, Validation creates it.
        /// </summary>
        public IPushInfo IPushInfoWork //ikeyPush信息推送工作对象
        {
            get {
                return _iPushInfoWork;
            }
            set { _iPushInfoWork = value; }
        }


        ParkBusiness parkBusiness = new ParkBusiness();
        MonCdBscInfoBusiness monCdBscInfoBusiness = new MonCdBscInfoBusiness();

        PMS.BLL.ThirdService.PushParkInfo pushParkInfobuss = new PMS.BLL.ThirdService.PushParkInfo();
        //监听数据定时器
        System.Timers.Timer workTm = new System.Timers.Timer();

        /// <summary>
        /// Only stores the settings and wires the timer; polling begins with Start.
        /// </summary>
        public TmDownLoad_BC(PMS.Model.PushInfo.PushServerInfo pushServerInfo)
        {
            PushServerInfo = pushServerInfo;
            //5秒轮询一次
            workTm.Interval = 5000;
            // Every elapsed interval calls workTm_Elapse; System.Timers raises this event on a
            // pool thread.
            workTm.Elapsed += new System.Timers.ElapsedEventHandler(workTm_Elapse);
        }

        public Boolean Start()
        {
            // The timer is enabled before the direct call below, so the first tick runs at once on
            // the caller's thread and the timer's own ticks follow after one interval.
            workTm.Enabled = true;
            //初始化工作立马执行,后续工作由timer定时器执行
            workTm_Elapse(null, null);
            return true;
        }

        public Boolean Stop()
        {
            // Stops further ticks; a tick or SuccessProcess pass that is already running is not
            // interrupted.
            workTm.Enabled = false;
            return true;
        }

        /// <summary>
        /// Timer ticks can overlap with each other and with the background SuccessProcess; the
        /// SuccessProcess passes run one at a time.
        /// </summary>
        private void workTm_Elapse(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                if (Validation())
                {

                    PMS.Model.sysSetting.Park mp = parkBusiness.GetModel();
                    if(mp!=null)
                    {
                        
                        // Token for this park on this server; if no record is stored, no request
                        // is sent this tick.
                        PMS.Model.PushInfo.PushParkInfo modelInfo = pushParkInfobuss.GetModel(mp.PMSID, PushServerInfo.ServerID);

                        if (modelInfo != null)
                        {
                            //构建长轮询信息
                            WhiteList_Http whitelist = new WhiteList_Http();
                            //请求参数
                            WhiteList_Http.Request request = (WhiteList_Http.Request)whitelist.request;

                            request.parkId = mp.PMSID;
                            request.token = modelInfo.Token;

                            // Sends the request synchronously with the Normal send type; a null
                            // response or any other result type is ignored until the next tick.
                            Rsp rspinfo = _iPushInfoWork.InfoPush((PMS.Model.ThirdService.InfoBase)whitelist, InfoSendTypes.Normal);
                            if (rspinfo != null )
                            {
                                if (rspinfo.result == RspResultTypes.body)
                                {
                                    //成功处理放到线程处理上，防止堵塞主进程
                                    new EventHandler(SuccessProcess).BeginInvoke(rspinfo, null, null, null);
                                }
                            }
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                Common.ExLog.ExceptionLog(ex.ToString());
            }
        }

        /// <summary>
        /// 执行条件验证
        /// </summary>
        /// <returns></returns>
        private Boolean Validation()
        {
            Boolean flag = false;
            if (_iPushInfoWork == null)
            {
                // The worker is created at most once per instance; if the factory returns null,
                // creation is tried again on the next tick.
                _iPushInfoWork = CommunicationThirdService.PushTargetType.IPushInfoFactory.CreateIPushInfo(pushType, PushServerInfo);
            }
            if (_iPushInfoWork != null) return true;
            return flag;
            
        }


        /// <summary>
        /// 成功数据处理(异步)
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        private void SuccessProcess(object sender, EventArgs e)
        {
            //启动业务
            WhiteList_Http.Result rst = (WhiteList_Http.Result)((Rsp)sender).resultModel;
            // A missing or empty data list skips both registration and DeleteWork, so local cards
            // are left untouched when the server returns nothing.
            if (rst!=null && rst.datas!=null && rst.datas.Count>0)
            {
                foreach (var data in rst.datas)
                {
                    if(data!=null)
                        DoWork(data);
                       
                }
                // Runs after all additions and compares the full returned list, including any null
                // entries, against the local cards.
                DeleteWork(rst.datas);
            }


        }
        /// <summary>
        /// 操作 月卡预登记
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        protected virtual Boolean DoWork(PMS.Model.ThirdService.BC.WhiteList_Http.data data)
        {
            Boolean flag = false;
            MonCardOperateModel operateModel = new MonCardOperateModel()
            {
                operateType =MonCardOperateTypes.Add,
                type= GetMonCardType(data.type),
                address=data.address,
                carColor=data.carColor,
                certificate=data.certificate,
                datas=data.inOuts,
                effectieTime=data.effectieTime,
                expiredTime=data.expiredTime,
                owner=data.owner,
                phone=data.phone,
                plateId=data.plateId,
                staggeringEndTm=0,
                staggeringStartTm=0,
                ParkID=data.ParkID,

            };
            //交错时间存在
            if (GetStaggeringTm(data.staggeringTime,ref operateModel))
            {
               // Reached only when GetStaggeringTm accepted the entry; the operation's result
               // becomes DoWork's return value.
               flag= MonCardInfoOperate.Instanse.MonCardOperate(operateModel);
            }
            return flag;
        }

        /// <summary>
        /// 本地在白名单但是服务端没有的车牌，删除的白名单
        /// </summary>
        private void DeleteWork(List<PMS.Model.ThirdService.BC.WhiteList_Http.data> datalist)
        {
            //检查C端本地车牌，是否在服务器的有效期范围内，1所在，2不在
            List<PMS.Model.businessSetting.MonCdBscInfo> list = monCdBscInfoBusiness.GetDownLoadWhiteList();
            if(list!=null && list.Count>0)
            {
                foreach (var MonInfo in list)
                {
                    // The match is exact, case-sensitive string equality between the local card id
                    // and the server plate.
                    var data = datalist.Where(da =>  da.plateId == MonInfo.cdId);
                    //不存在则删除
                    if(data==null || data.Count()<=0 )
                    {
                         //监控端删除
                        monCdBscInfoBusiness.Delete(MonInfo.cdId, "001");
                    }

                }
            }
        }

        /// <summary>
        /// Fills staggeringStartTm and staggeringEndTm with the hour parts of a "start-end" range
        /// and reports whether the entry may proceed. For example, "08:00-18:00" splits into
        /// "08:00" and "18:00", giving 8 and 18. Entries that are not staggering-park, or that are
        /// deletions, pass with true and stay unchanged.
        /// </summary>
        protected virtual Boolean GetStaggeringTm(string StaggeringTm, ref MonCardOperateModel model)
        {
            Boolean flag = false;
            try
            {
                if (model.type == MonCardTypes.StaggeringPark && model.operateType!=MonCardOperateTypes.Delete)
                {
                    if (!string.IsNullOrEmpty(StaggeringTm))
                    {

                        string[] ss = StaggeringTm.Split(new char[] { '-' }, StringSplitOptions.RemoveEmptyEntries);
                        // Anything other than exactly two non-empty parts leaves the flag false,
                        // so the card is not registered.
                        if (ss != null && ss.Length == 2)
                        {
                            // A part without a colon makes IndexOf return -1 and Substring throw;
                            // the catch below then returns false, as it does for a non-numeric
                            // hour.
                            model.staggeringStartTm = Convert.ToInt16(ss[0].Substring(0, ss[0].IndexOf(':')));
                            model.staggeringEndTm = Convert.ToInt16(ss[1].Substring(0, ss[1].IndexOf(':')));
                            flag = true;
                        }

                    }
                }
                else flag = true;
                return flag;
            }
            catch { }
            return flag;
        }
        /// <summary>
        /// Maps the server's type code: "2" gives StaggeringPark, and "1", null or any other value
        /// gives WhiteList.
        /// </summary>
        protected virtual MonCardTypes GetMonCardType(string cdType)
        {
            MonCardTypes type = MonCardTypes.WhiteList;
            switch (cdType)
            {
                case "1":
                    type = MonCardTypes.WhiteList;
                    break;
                case "2":
                     type = MonCardTypes.StaggeringPark;
                    break;
            }
            return type;
        }
    }
}
