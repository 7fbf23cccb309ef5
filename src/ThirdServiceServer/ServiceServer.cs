using CommunicationThirdService.Common;
using System.Timers;
using ThirdServiceLib.PushServer.FunctionOperate;

namespace ThirdServiceLib.ThirdServiceServer
{
    /// <summary>
    /// 服务类
    /// </summary>
    public class ServiceServer
    {
        PushInfoOperate PushInfoOperate = new PushInfoOperate();
        /// <summary>
        /// One-second tick used only to detect the daily reconciliation time.
        /// </summary>
        private readonly System.Timers.Timer accountTm=new System.Timers.Timer(1000);
        /// <summary>
        /// Day of the last reconciliation, so that it runs once a day.
        /// </summary>
        private System.DateTime accountDay;
        
        public ServiceServer()
        {
            // Removing before adding keeps the handler attached once even if this code runs again
            // on the same timer.
            accountTm.Elapsed -= new System.Timers.ElapsedEventHandler(accountTm_Tick);
            accountTm.Elapsed += new System.Timers.ElapsedEventHandler(accountTm_Tick);
            // The reconciliation timer runs from construction, independent of StartWork and
            // StopWork.
            accountTm.Enabled = true;


        }
        private void accountTm_Tick(object sender, ElapsedEventArgs e)
        {
            // The tick's time is read once. The first tick in the minute 05:30 runs the day's bill
            // fetch, and the day is kept, so it runs once a day however the 1 s ticks drift.
            System.DateTime now = e.SignalTime;
            if (now.Hour == 5 && now.Minute == 30 && now.Date != accountDay)
            {
                accountDay = now.Date;
                MyLog.Instance.CommunicationLog("千方开始对账……"); ;
                ThirdServiceLib.PushServer.FunctionOperate.Push_QF.CarParkBill.GetCarParkBill();
            }
        }
        private void btnReStart_Click(object sender, System.EventArgs e)
        {
            ReStart();
        }

        public void ReStart()
        {
        }
        public void StartWork()
        {
            PushInfoOperate.Start();
        }
        /// <summary>
        /// 关闭接口
        /// </summary>
        public void StopWork()
        {
            PushInfoOperate.Stop();
        }

        void RestartTm_Tick(object sender, System.EventArgs e)
        {
            // Calls ReStart on every tick during hour 0, not once per day.
            if (System.DateTime.Now.Hour == 0)
            {
                ReStart();
            }

        }

      
     
    }
}
