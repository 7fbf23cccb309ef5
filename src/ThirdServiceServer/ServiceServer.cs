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
            // Now is read three times, so the fields can come from different instants across a
            // second boundary. Second <= 1 gives a two-second window, so with a 1 s tick the bill
            // fetch can run twice, or be missed if ticks slip.
            if (System.DateTime.Now.Hour == 5 && System.DateTime.Now.Minute == 30 && System.DateTime.Now.Second <= 1)
            {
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
