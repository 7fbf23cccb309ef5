/*
 * Keeps one TCP connection to a push server and exchanges newline-delimited JSON with it in both
 * directions. Connect opens the socket and starts a background reader; InfoPush either answers a
 * previously received command, writes a one-way message, or writes a request and blocks until the
 * reader hands back a reply with the same cmd. Incoming lines that match no pending request become
 * model objects raised through RecMsgEvent. Drop tears the connection down once, wakes every
 * waiter and raises ConnectOverEvent, and the next push reconnects.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using CommunicationThirdService.Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PMS.Model.ThirdService;

namespace CommunicationThirdService.PushTargetType
{
    /// <summary>
    /// TCP 推送（SR3 与 Local）：每条报文一行 JSON {"cmd": 报文类名, "data": 请求或应答}
    /// </summary>
    public class TargetType_BC : IPushInfo
    {
        /// <summary>
        /// 等待应答的时间（毫秒）
        /// </summary>
        public static int ReplyTimeout = 10000;

        private readonly PMS.Model.PushInfo.PushServerInfo server;
        /// <summary>
        /// 收到命令时报文类所在的命名空间
        /// </summary>
        private readonly string modelNamespace;
        private readonly bool isLocal;

        private readonly object sync = new object();
        /// <summary>
        /// Lets one confirmed request wait at a time, because replies are matched by cmd alone and
        /// carry no request id.
        /// </summary>
        private readonly object confirmLock = new object();
        private TcpClient client;
        private StreamWriter writer;

        /// <summary>
        /// 发出后等待应答的 cmd
        /// </summary>
        private readonly Dictionary<string, TaskCompletionSource<JToken>> waiting = new Dictionary<string, TaskCompletionSource<JToken>>();
        /// <summary>
        /// 收到的命令的 request 对象：再次推送它就是发回应答
        /// </summary>
        private readonly ConditionalWeakTable<object, object> received = new ConditionalWeakTable<object, object>();

        public TargetType_BC(PMS.Model.PushInfo.PushServerInfo info, bool isLocal = false)
        {
            server = info;
            this.isLocal = isLocal;
            modelNamespace = isLocal ? "PMS.Model.ThirdService.DF" : "PMS.Model.ThirdService.BC";
        }

        public bool IsWork { get; set; }

        public event EventHandler RecMsgEvent;
        public event EventHandler ConnectOverEvent;
        public event EventHandler<TokenInvalidEventArgs> TokenInvalidEvent;

        public bool Connect()
        {
            lock (sync)
            {
                // An existing client is reused without a liveness check; only Drop clears it.
                if (client != null)
                    return true;
                var c = new TcpClient();
                try
                {
                    // Port is parsed here, so a non-numeric port ends in the catch; the attempt is
                    // abandoned after 5 seconds.
                    if (!c.ConnectAsync(server.IPAddress, int.Parse(server.Port)).Wait(5000))
                    {
                        c.Close();
                        return false;
                    }
                    NetworkStream stream = c.GetStream();
                    // No BOM, "\n" endings and AutoFlush, so each WriteLine goes out as one
                    // complete line.
                    writer = new StreamWriter(stream, new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
                    client = c;
                    var reader = new StreamReader(stream, Encoding.UTF8);
                    // The reader is given this client so Drop can tell whether it still owns the
                    // current connection; as a background thread it doesn't keep the process
                    // alive.
                    new Thread(() => ReadLoop(c, reader)) { IsBackground = true }.Start();
                    MyLog.Instance.CommunicationLog("连接 " + server.IPAddress + ":" + server.Port);
                    return true;
                }
                catch (Exception ex)
                {
                    c.Close();
                    MyLog.Instance.ExceptionLog("连接 " + server.IPAddress + ":" + server.Port + " 失败: " + ex.GetBaseException().Message);
                    return false;
                }
            }
        }

        public Rsp InfoPush(InfoBase info, InfoSendTypes sendType)
        {
            Rsp rsp = new Rsp();
            // The runtime class name is the wire cmd, and the reply must come back under the same
            // name.
            string cmd = info.GetType().Name;
            try
            {
                if (!Connect())
                {
                    rsp.errorMsg = "未连接";
                    return rsp;
                }
                // 对收到命令的应答：发回 result，不等待
                if (info.request != null && received.TryGetValue(info.request, out _))
                {
                    received.Remove(info.request);
                    Send(cmd, info.result);
                    rsp.result = RspResultTypes.SUCCESS;
                    return rsp;
                }
                // 不确认的发送只写出；报文带应答类型时仍等待应答
                if (sendType == InfoSendTypes.NotConfirm && info.result == null)
                {
                    Send(cmd, info.request);
                    rsp.result = RspResultTypes.SUCCESS;
                    return rsp;
                }
                lock (confirmLock)
                {
                    // Registered before the send so a reply read right after the write finds its
                    // waiter.
                    var tcs = new TaskCompletionSource<JToken>();
                    lock (waiting)
                        waiting[cmd] = tcs;
                    try
                    {
                        Send(cmd, info.request);
                        // A null Result means Drop released the wait because the connection
                        // closed; it counts as no reply.
                        if (tcs.Task.Wait(ReplyTimeout) && tcs.Task.Result != null)
                        {
                            JToken data = tcs.Task.Result;
                            // JSON null data is still SUCCESS, just without resultModel; a result
                            // type not derived from ResultBase makes the cast throw into the
                            // catch.
                            if (info.result != null && data.Type != JTokenType.Null)
                                rsp.resultModel = (ResultBase)data.ToObject(info.result.GetType());
                            rsp.result = RspResultTypes.SUCCESS;
                        }
                        else
                        {
                            rsp.errorMsg = cmd + " 无应答";
                        }
                    }
                    finally
                    {
                        lock (waiting)
                        {
                            if (waiting.TryGetValue(cmd, out var t) && t == tcs)
                                waiting.Remove(cmd);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                rsp.errorMsg = cmd + ": " + ex.Message;
            }
            if (rsp.errorMsg != null)
                MyLog.Instance.ExceptionLog(rsp.errorMsg);
            return rsp;
        }

        private void Send(string cmd, object data)
        {
            // Example: a GetPayInfo push whose request has plateId "A1" goes out as
            // {"cmd":"GetPayInfo","data":{"plateId":"A1"}} on one line.
            var jo = new JObject
            {
                ["cmd"] = cmd,
                ["data"] = data == null ? JValue.CreateNull() : JToken.FromObject(data)
            };
            string line = jo.ToString(Formatting.None);
            TcpClient c;
            lock (sync)
            {
                // Captured under the lock so the Drop below tears down only the connection that
                // failed.
                c = client;
                if (c == null)
                    throw new IOException("未连接");
                try
                {
                    writer.WriteLine(line);
                    MyLog.Instance.CommunicationLog("-> " + line);
                    return;
                }
                catch (IOException) { }
                catch (ObjectDisposedException) { }
            }
            // Called outside the lock, so ConnectOverEvent handlers don't run while sync is held.
            Drop(c);
            throw new IOException("发送失败，连接已断开");
        }

        private void ReadLoop(TcpClient c, StreamReader reader)
        {
            try
            {
                string line;
                // Null means the peer closed; a read error also ends the loop, and both lead to
                // Drop.
                while ((line = reader.ReadLine()) != null)
                {
                    if (line.Trim().Length > 0)
                        OnLine(line);
                }
            }
            catch (Exception) { }
            Drop(c);
        }

        /// <summary>
        /// 一行是所等应答，或对方发来的命令
        /// </summary>
        private void OnLine(string line)
        {
            MyLog.Instance.CommunicationLog("<- " + line);
            try
            {
                JObject jo = JObject.Parse(line);
                string cmd = (string)jo["cmd"];
                JToken data = jo["data"] ?? JValue.CreateNull();
                if (string.IsNullOrEmpty(cmd))
                    return;
                TaskCompletionSource<JToken> tcs;
                lock (waiting)
                {
                    // Any line whose cmd has a pending waiter is taken as that reply, whatever the
                    // peer meant by it.
                    if (waiting.TryGetValue(cmd, out tcs))
                        waiting.Remove(cmd);
                }
                if (tcs != null)
                {
                    tcs.TrySetResult(data);
                    return;
                }

                // cmd must name an InfoBase subclass in InfoBase's assembly under modelNamespace,
                // with a public parameterless constructor for Activator.
                Type type = typeof(InfoBase).Assembly.GetType(modelNamespace + "." + cmd);
                if (type == null || !typeof(InfoBase).IsAssignableFrom(type))
                {
                    MyLog.Instance.ExceptionLog("未知命令 " + cmd);
                    return;
                }
                var model = (InfoBase)Activator.CreateInstance(type);
                // Only a nested class named Request is filled from data; otherwise request stays
                // as the constructor left it.
                Type requestType = type.GetNestedType("Request");
                if (requestType != null && data.Type != JTokenType.Null)
                    model.request = data.ToObject(requestType);
                if (model.request != null)
                    received.Add(model.request, null);
                // DF 的处理按 "OnlineStoredPay+Request" 查找，所以 Local 交出 Request 本身
                object sender = isLocal && model.request != null ? model.request : model;
                // Raised on the thread pool so reading continues; a handler making a confirmed
                // push needs this loop to read its reply.
                ThreadPool.QueueUserWorkItem(_ => RecMsgEvent?.Invoke(sender, EventArgs.Empty));
            }
            catch (Exception ex)
            {
                MyLog.Instance.ExceptionLog(ex.ToString());
            }
        }

        private void Drop(TcpClient c)
        {
            lock (sync)
            {
                // A late call from an old reader or a failed send can't close a newer connection.
                if (client != c)
                    return;
                client = null;
                writer = null;
            }
            c.Close();
            lock (waiting)
            {
                // Waiters get null so InfoPush returns at once instead of waiting out
                // ReplyTimeout.
                foreach (var t in waiting.Values)
                    t.TrySetResult(null);
                waiting.Clear();
            }
            MyLog.Instance.CommunicationLog("连接断开 " + server.IPAddress + ":" + server.Port);
            // Raised synchronously on the thread that hit the failure, the reader or a sender.
            ConnectOverEvent?.Invoke(this, EventArgs.Empty);
        }
    }
}
