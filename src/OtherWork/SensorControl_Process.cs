/*
 * Connects a lane barrier sensor board to the parking server. initWork enables four sensor
 * functions on one shared board object, attaches a handler to the event of each function that was
 * enabled, and then connects to the board. Each handler reads the new state from the event sender
 * as a bool. It then records or looks up loop data through PressInfo and calls PushToBC with a
 * status code: "1" when an entry or exit loop turns true, "2" or "3" for a true or false barrier
 * state, and "4" after the under-barrier loop reports. PushToBC copies this class's pushServerInfo
 * into DAMStatus_BC before every push.
 */
using System;
using PMS.BLL.parkCharges;
using PMS.Model.ThirdService.BC;
using ThirdServiceLib.PushServer.FunctionOperate.Push_DAMStatus;
using PMS.Model.PushInfo;

namespace ThirdServiceLib.OtherWork
{
    /// <summary>
    /// 道闸升降类
    /// </summary>
    public class SensorControl_Process
    {
        /// <summary>
        /// Shared by every handler and by CloseGate. initWork replaces it with a new board object,
        /// so CloseGate acts on the instance created by the latest initWork call.
        /// </summary>
        private static SensorControl.DAM0204 dam = new SensorControl.DAM0204();//听车道闸传感器控制板
        /// <summary>
        /// Copied into DAMStatus_BC.pushServerInfo on every PushToBC call, so a change here takes
        /// effect on the next push.
        /// </summary>
        public static PushServerInfo pushServerInfo = new PushServerInfo();

        /// <summary>
        /// 初始车道信息
        /// </summary>
        /// <param name="IP"></param>
        /// <param name="port"></param>
        /// <returns></returns>
        public static bool initWork(string IP, int port)
        {
            SensorControl.FuncPara fp_loop = new SensorControl.FuncPara(SensorControl.SensorTypes.SensorType_BarrierLoop, true, 1);
            SensorControl.FuncPara fp_loop_exit = new SensorControl.FuncPara(SensorControl.SensorTypes.SensorType_GrooveDoorLoop, true, 2);// 出口槽地感
            SensorControl.FuncPara fp_loop_shake = new SensorControl.FuncPara(SensorControl.SensorTypes.SensorType_ShakeLoop, true, 3);
            SensorControl.FuncPara fp_gate_flag = new SensorControl.FuncPara(SensorControl.SensorTypes.SensorType_Gate, true, 4);
            dam = new SensorControl.DAM0204();
            // A handler is attached only when FuncEnable accepts its function. A rejected function
            // leaves its event unhandled, but Init still runs.
            if (dam.FuncEnable(fp_loop))//初始化入口地感
            {
                // Removing before adding keeps at most one copy of this handler on the current
                // board object.
                dam.LoopStateEvent -= dam_LoopStateEvent;
                dam.LoopStateEvent += new EventHandler(dam_LoopStateEvent);
            }
            if (dam.FuncEnable(fp_loop_exit))//出口地感
            {
                // The exit loop function reports through DoorOpenEvent, not LoopStateEvent, and
                // that event goes to the exit handler.
                dam.DoorOpenEvent -= dam_LoopStateEvent_exit;
                dam.DoorOpenEvent += new EventHandler(dam_LoopStateEvent_exit);
            }
            if (dam.FuncEnable(fp_gate_flag))//道闸状态地感
            {
                dam.BarrierGateStateEvent -= dam_BarrierGateStateEvent;
                dam.BarrierGateStateEvent += new EventHandler(dam_BarrierGateStateEvent);
            }
            if (dam.FuncEnable(fp_loop_shake))//道闸下地感状态
            {
                dam.ShakeOverEvent -= dam_ShakeOverEvent;
                dam.ShakeOverEvent += new EventHandler(dam_ShakeOverEvent);
            }
            // The connection is made only after every handler is attached, so events raised right
            // after Init already reach them. Init's result is returned as is.
            return dam.Init(IP, port);
        }
        /// <summary>
        /// 处理地感状态
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void dam_ShakeOverEvent(object sender, EventArgs e)
        {
            // The board delivers the state as the sender. A sender that is not a bool throws
            // InvalidCastException out of the handler.
            bool state = (bool)sender;
            // The state is inverted: a true from the board becomes false and the method ends
            // without pushing, while a false becomes true and goes on to the loop lookup.
            if (state == true)//道闸落下了
            {
                state = false;
            }
            else
            {
                state = true;
            }
            //引起道闸下地感状态的变更，需要做出相应处理
            Common.ExLog.DAMLog("收到道闸下的地感状态" + state.ToString());
            // The result is read as a number and an address separated by '|'. For example, "2|X"
            // gives indevAdr 2 and devAdress "X", while an empty result ends the handler.
            string devAdr = new PressInfo().Get_Loop(0, state);// 最后一次有道闸状态底下有地感
            Common.ExLog.DAMLog("获取数据库最近的地感状态" + devAdr);
            if (state == true) //是车子到上面去的地感
            {
                if (!string.IsNullOrEmpty(devAdr))
                {
                    string[] list = devAdr.Split('|');
                    // A result with no '|' is ignored. int.Parse throws on a non-numeric first
                    // part, and that exception leaves the handler.
                    if (list.Length > 1)
                    {
                        int indevAdr = int.Parse(list[0]);
                        string devAdress = list[1];
                        // Numbers 1 and 2 make the same two record updates and the same status "4"
                        // push. Any other number does nothing.
                        if (indevAdr == 1)
                        {
                            Common.ExLog.DAMLog("表示入口压感车辆进场" + indevAdr.ToString());
                            TmpCdInOutInfoTemp info = new TmpCdInOutInfoTemp();
                            //修改数据库进出过车情况
                            info.UpdateTckAndMonByInPR2("40FF");
                            info.UpdateTckAndMonByOutPR2("40FE");
                            PushToBC(devAdress, "4");
                            return;
                        }
                        if (indevAdr == 2)
                        {
                            Common.ExLog.DAMLog("表示出口压感车辆出场" + indevAdr.ToString());
                            TmpCdInOutInfoTemp info = new TmpCdInOutInfoTemp();
                            //修改数据库进出过车情况
                            info.UpdateTckAndMonByInPR2("40FF");
                            info.UpdateTckAndMonByOutPR2("40FE");
                            PushToBC(devAdress, "4");
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 入口地感状态
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void dam_LoopStateEvent(object sender, EventArgs e)
        {
            // The state is stored through Add_Loop under number 1, and its result is sent as the
            // device address.
            bool state = (bool)sender;
            Common.ExLog.DAMLog("收到入口地感状态" + sender.ToString());
            //涉及到道闸下地感状态的变更，需要做出相应处理
            string devAdr = new PressInfo().Add_Loop(1, state);
            // Only a loop turning true is pushed, with status "1". A false state is stored but not
            // pushed.
            if (state == true)
            {
                string status_type = "1";
                PushToBC(devAdr, status_type);
            }
        }
        /// <summary>
        /// 数据流程
        /// </summary>
        /// <param name="devAdr"></param>
        /// <param name="status_type"></param>
        private static void PushToBC(string devAdr, string status_type)
        {
            Status_DAM.Request request = new Status_DAM.Request();
            request.devAdr = devAdr;
            request.status_type = status_type;
            request.Time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            Status_DAM info = new Status_DAM();
            info.request = request;
            // DAMStatus_BC keeps the server info in a static field, so it is set right before each
            // process call to match this class's current pushServerInfo.
            DAMStatus_BC.pushServerInfo = pushServerInfo;
            DAMStatus_BC.process(info);//进行其它操作，推送泊车服务器
        }
        /// <summary>
        /// 入口出口地感状态
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void dam_LoopStateEvent_exit(object sender, EventArgs e)
        {
            // Same flow as the entry handler, but the state is stored under number 2 and its
            // result is the pushed address.
            bool state = (bool)sender;
            Common.ExLog.DAMLog("收到出口地感状态" + sender.ToString());
            //涉及到道闸下地感状态的变更，需要做出相应处理
            string devAdr = new PressInfo().Add_Loop(2, state);
            if (state == true)
            {
                string status_type = "1";
                PushToBC(devAdr, status_type);
            }
        }
        /// <summary>
        /// 收到道闸状态
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void dam_BarrierGateStateEvent(object sender, EventArgs e)
        {
            bool state = (bool)sender;
            Common.ExLog.DAMLog("收到道闸状态" + sender.ToString());
            // The barrier state itself is not stored. The latest loop record returned by
            // Get_Loop(0, false) supplies the address for the push.
            string devAdr = new PressInfo().Get_Loop(0, false);// 有道闸状态的地感
            if (!string.IsNullOrEmpty(devAdr))
            {
                string[] list = devAdr.Split('|');
                if (list.Length > 1)
                {
                    int indevAdr = int.Parse(list[0]);
                    string devAdress = list[1];
                    // The number only selects the log text. Every parsed number, including values
                    // other than 1 and 2, falls through to the push below.
                    if (indevAdr == 1)
                    {
                        Common.ExLog.DAMLog("表示入口压感车辆进场打开道闸" + indevAdr.ToString());
                    }
                    else if (indevAdr == 2)
                    {
                        Common.ExLog.DAMLog("表示出口压感车辆出场打开道闸" + indevAdr.ToString());
                    }
                    // A true barrier state is pushed as status "2" and a false one as "3".
                    if (state == true)
                    {
                        string status_type = "2";
                        PushToBC(devAdress, status_type);
                    }
                    else
                    {
                        string status_type = "3";
                        PushToBC(devAdress, status_type);
                    }
                }
            }
        }
        /// <summary>
        /// 关闭道闸
        /// </summary>
        /// <returns></returns>
        public static bool CloseGate(string devAdr)
        {
            // Calls OpenWorkEnd for device id 1 on the shared board and returns its result. dam is
            // already set by its field initializer before any initWork call.
            int devid = 1;
            return dam.OpenWorkEnd(devid);
        }
    }
}
