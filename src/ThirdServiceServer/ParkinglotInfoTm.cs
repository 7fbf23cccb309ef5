/*
 * Picks, from a server ID, which parking-lot base-info push runs every 5 s on the inherited timer.
 */
namespace ThirdServiceLib.ThirdServiceServer
{
    /// <summary>
    /// 停车场基本信息定时器
    /// </summary>
    class ParkinglotInfoTm : OperateTimerBase
    {
        internal ParkinglotInfoTm(string ServerID)
        {        
            switch (ServerID)
            {
                case "SR1":
                    //中兴停车场基本信息推送
                    Interval = 5000;
                    OperateTm.Elapsed += (s, e) => { TimerElapseOperate.Push_ParkingLotInfo_BaseInfo_ZTE_elapseOperate(s, e, ipush); };
                    break;
                case "SR2":
                    //停车场基本信息推送
                    Interval = 5000;
                    OperateTm.Elapsed += (s, e) => { TimerElapseOperate.Push_ParkingLotInfo_BaseInfo_SPT_elapseOperate(s, e, ipush); };
                    break;
                // Any other ID, null included, adds no handler and leaves Interval unset, so once
                // started the timer ticks at its 100 ms default with nothing to run.
                default:
                    break;
            } 
           
        }
    }
}
