// Stand-in for the DAM0204 sensor board library (the lane's loop/gate sensor board, a device).
// Init(ip, port) connects over TCP (an ip written "host:port" names its own port) and reads one
// line per state change: "<Name> <0|1>", where Name is LoopState, DoorOpen, BarrierGateState or
// ShakeOver; each raises the event of that name with the state as a boxed bool sender.
// OpenWorkEnd(devId) writes the line "OpenWorkEnd <devId>".
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SensorControl
{
    public enum SensorTypes
    {
        SensorType_BarrierLoop,
        SensorType_GrooveDoorLoop,
        SensorType_ShakeLoop,
        SensorType_Gate,
    }

    public class FuncPara
    {
        public SensorTypes Type { get; }
        public bool Enable { get; }
        public int Index { get; }

        public FuncPara(SensorTypes type, bool enable, int index)
        {
            Type = type;
            Enable = enable;
            Index = index;
        }
    }

    public class DAM0204
    {
        public event EventHandler LoopStateEvent;
        public event EventHandler DoorOpenEvent;
        public event EventHandler BarrierGateStateEvent;
        public event EventHandler ShakeOverEvent;

        private TcpClient client;
        private StreamWriter writer;

        public bool FuncEnable(FuncPara para)
        {
            return para != null;
        }

        public bool Init(string ip, int port)
        {
            try
            {
                int colon = ip.LastIndexOf(':');
                if (colon > 0 && int.TryParse(ip.Substring(colon + 1), out int own))
                {
                    port = own;
                    ip = ip.Substring(0, colon);
                }
                client = new TcpClient(ip, port);
                NetworkStream stream = client.GetStream();
                writer = new StreamWriter(stream, new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
                var reader = new StreamReader(stream, Encoding.UTF8);
                new Thread(() => ReadLoop(reader)) { IsBackground = true }.Start();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool OpenWorkEnd(int devId)
        {
            try
            {
                writer.WriteLine("OpenWorkEnd " + devId);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private void ReadLoop(StreamReader reader)
        {
            try
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    string[] parts = line.Trim().Split(' ');
                    if (parts.Length != 2)
                        continue;
                    object state = parts[1] == "1";
                    EventHandler handler = null;
                    switch (parts[0])
                    {
                        case "LoopState": handler = LoopStateEvent; break;
                        case "DoorOpen": handler = DoorOpenEvent; break;
                        case "BarrierGateState": handler = BarrierGateStateEvent; break;
                        case "ShakeOver": handler = ShakeOverEvent; break;
                    }
                    try { handler?.Invoke(state, EventArgs.Empty); }
                    catch (Exception) { }
                }
            }
            catch (Exception) { }
        }
    }
}
