/*
 * Runs the push server "QF" over RabbitMQ queues. Start loads the server settings and opens a
 * receiver for each enabled pay queue. It then starts the push timers when the fifth flag is set.
 * MyVar.config.IsInPower is read one character per feature, and a "1" enables that feature. Stop
 * stops the timers and closes the RabbitMQ transport. Start does no IsWork check and opens no
 * IPushInfo connection.
 */
using PMS.Common;
using PMS.Model.PushInfo;
using System;
using System.Linq;
using ThirdServiceLib.PushServer.FunctionOperate.Push_QF;
using CommunicationThirdService.PushStyle;
using CommunicationThirdService.Common;
using ThirdServiceLib.RecOperate.BC;
using PMS.Model;
using ThirdServiceLib.PushServer.FunctionOperate;
using ThirdServiceLib.ThirdServiceServer.TestTm;
using CommunicationThirdService.Service;

namespace ThirdServiceLib.ThirdServiceServer.TypeServer
{
    class TypeServer_QF : TypeServerBase
    {
        delegate void RabbitMqHandle(PushServerInfo pushServerInfo);
        internal TypeServer_QF()
        {
            ServerID = "QF";
        }
        internal override void Start()
        {
            // Settings are read directly, without IsWork's DataStatus check, so any existing
            // record starts the queues.
            PushServerInfo pushServerInfo = pushServerInfobuss.GetModel(ServerID);
            if (pushServerInfo != null)
            {
                try
                {
                    StartRabbitMq(pushServerInfo);
                    // The timers need at least five flag characters with "1" at index 4. E.g.
                    // "11011" opens the get, cost and getout queues and starts the timers, while
                    // "1111" opens all four queues and starts no timers.
                    if (MyVar.config.IsInPower.Length >= 5 &&
                        MyVar.config.IsInPower.Substring(4, 1) == "1")
                    {
                        RealStart();
                    }
                }
                catch (Exception ex)
                {
                    MyLog.Instance.ExceptionLog(ex.ToString());
                }
            }
        }

        static void StartRabbitMq(PushServerInfo pushServerInfo)
        {
            try
            {
                // int.Parse throws on a non-numeric Port; the exception is logged and no queue is
                // opened.
                PushStyleModel_Mq psmq = new PushStyleModel_Mq()
                {
                    HostName = pushServerInfo.IPAddress,
                    Port = int.Parse(pushServerInfo.Port),
                };
                // With fewer than four flag characters, no queue is opened.
                if (MyVar.config.IsInPower.Length >= 4)
                {
                    if (MyVar.config.IsInPower.Substring(0, 1) == "1")
                    {
                        // Each queue name is a fixed prefix plus AddMessage3; replyQueueName is
                        // set again just before each receive call.
                        psmq.replyQueueName = "garnerio.get.pay.json." + pushServerInfo.AddMessage3;
                        Transmission_RabbitMq_getpay.ReceiveGetPay(psmq);
                    }
                    if (MyVar.config.IsInPower.Substring(1, 1) == "1")
                    {
                        psmq.replyQueueName = "garnerio.cost.pay.json." + pushServerInfo.AddMessage3;
                        Transmission_RabbitMq_costpay.ReceiveCostPay(psmq);
                    }
                    if (MyVar.config.IsInPower.Substring(2, 1) == "1")
                    {
                        psmq.replyQueueName = "garnerio.costCar.pay.json." + pushServerInfo.AddMessage3;
                        Transmission_RabbitMq_costcar.ReceiveCostCar(psmq);
                    }
                    if (MyVar.config.IsInPower.Substring(3, 1) == "1")
                    {
                        psmq.replyQueueName = "garnerio.getout.pay.json." + pushServerInfo.AddMessage3;
                        Transmission_RabbitMq_getoutpay.ReceiveGetOutPay(psmq);
                    }
                }
            }
            catch (Exception ex)
            {
                MyLog.Instance.ExceptionLog(ex.ToString());
            }
        }
        internal override void Stop()
        {
            // Stops the timers first, then closes the RabbitMQ transport.
            base.Stop();
            Transmission_RabbitMq.Close();
        }
        void FirstPush(PushServerInfo pushServerInfo)
        {
            try
            {
                garnerio_inOrder_json garnerio_InOrder_Json = new garnerio_inOrder_json();
                garnerio_InOrder_Json.garnerio_inOrder(pushServerInfo);
                garnerio_upCarSpaces_json garnerio_upCarSpaces_Json = new garnerio_upCarSpaces_json();
                garnerio_upCarSpaces_Json.garnerio_upCarSpaces(pushServerInfo);
            }
            catch (Exception ex)
            {
                MyLog.Instance.ExceptionLog(ex.ToString());
            }
        }
        protected virtual void RealStart()
        {
            try
            {
                MyLog.Instance.ExceptionLog("开启千方推送服务器时钟");
                // The two timers are created on the first call and restarted on later ones; an
                // exception while starting one is logged, and the timers after it are not started.
                if (TimerList == null || TimerList.Count <= 0)
                {
                    TimerList.Add(new PlateInOutInfoTm_QF());
                    TimerList.Add(new Spaces_QF());
                }
                if (TimerList != null && TimerList.Count > 0)
                {
                    foreach (OperateTimerBase item in TimerList)
                    {
                        MyLog.Instance.ExceptionLog("开启千方各个时钟");
                        item.Start();
                    }
                }

            }
            catch (Exception ex)
            {
                MyLog.Instance.ExceptionLog(ex.ToString());
            }
        }
        protected virtual void IPushInfoWork_RecMsgEvent(object sender, EventArgs e)
        {
            string cmd = sender.GetType().FullName;
            string className = string.Empty;
            if (sender == null)
                return;
            var operate = RecOperateFactory.CreatRecOperate(cmd.Substring(cmd.LastIndexOf('.') + 1));
            if (operate == null)
                return;
            operate.MainCommWork = IPushInfoWork;
            operate.LocalCommWork = LocalWork;
            EventHandler fi = new EventHandler(operate.Process);
            fi.BeginInvoke(sender, e, null, null);
        }

    }
}
