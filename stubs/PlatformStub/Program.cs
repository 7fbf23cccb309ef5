// PlatformStub: a stand-in for the parking platforms that the push service talks to, for trying
// the service on this machine. It is not a real platform and not part of the service.
// - HTTP (SR1 ZTE, SR2 SPT, SR4 BlackCat, SR5 SHLZJ, BC_Http, QF bill upload): POST /{model class name}
//   with the JSON of the request; 200 = success with a JSON result, 401 = token invalid.
// - TCP (SR3 BC and the local server "Local"): one JSON line per message, {"cmd": ..., "data": ...};
//   every message gets a line with the same cmd back; lines typed on standard input are sent as
//   commands to the connected clients and their replies are printed.
// Every port also understands the other protocol (BC_Http uses the SR3 row's address).
// Everything received is printed and appended to the log file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PlatformStub
{
    class Program
    {
        static int httpPort = 8081, sr3Port = 9001, localPort = 9002, holdSeconds = 3;
        static string whiteListFile = "whitelist.json", logFile = "platform.log";

        static readonly object logLock = new object();
        /// <summary>Tokens issued by apigettoken; ZTE calls must carry one in the "token" header.</summary>
        static readonly HashSet<string> tokens = new HashSet<string>();
        static readonly string[] zteModels = { "inoutinfo", "handlepictures", "baseinfo" };
        /// <summary>Connected TCP clients per channel (SR3, Local).</summary>
        static readonly Dictionary<string, List<Peer>> clients = new Dictionary<string, List<Peer>>();
        /// <summary>Commands sent per channel whose reply is still awaited (by cmd).</summary>
        static readonly Dictionary<string, HashSet<string>> pending = new Dictionary<string, HashSet<string>>();
        static DateTime whiteListServed = DateTime.MaxValue;
        static readonly Encoding latin1 = Encoding.GetEncoding("ISO-8859-1");
        static readonly Regex httpRequestLine = new Regex(@"^[A-Z]+ \S+ HTTP/1\.[01]$");

        class Peer
        {
            public string Channel;
            public NetworkStream Stream;
        }

        static void Main(string[] args)
        {
            Console.WriteLine("PlatformStub - stand-in for the parking platforms, for trying the push service on this machine (not a real platform).");
            Console.WriteLine("HTTP: SR1 ZTE, SR2 SPT, SR4 BlackCat, SR5 SHLZJ, BC_Http, QF bill upload. TCP JSON lines: SR3 BC, Local server.");
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                string v = args[i + 1];
                switch (args[i])
                {
                    case "--http": httpPort = int.Parse(v); break;
                    case "--sr3": sr3Port = int.Parse(v); break;
                    case "--local": localPort = int.Parse(v); break;
                    case "--whitelist": whiteListFile = v; break;
                    case "--log": logFile = v; break;
                    case "--hold": holdSeconds = int.Parse(v); break;
                    default: Console.WriteLine("unknown option " + args[i]); return;
                }
            }
            Listen(httpPort, "HTTP");
            Listen(sr3Port, "SR3");
            Listen(localPort, "Local");
            Console.WriteLine("Listening on 127.0.0.1: HTTP " + httpPort + ", SR3 " + sr3Port + ", Local " + localPort
                + "; whitelist " + Path.GetFullPath(whiteListFile) + "; log " + Path.GetFullPath(logFile));
            Console.WriteLine("Commands: GetPayInfo|AfterPay|WhiteList|ModifyDealType {json} (to SR3), OnlineStoredPay+Request {json} (to Local)");
            string line;
            while ((line = Console.ReadLine()) != null)
                Command(line);
            Thread.Sleep(Timeout.Infinite);
        }

        static void Listen(int port, string channel)
        {
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    new Thread(() => Serve(client, channel)) { IsBackground = true }.Start();
                }
            }) { IsBackground = true }.Start();
        }

        /// <summary>One connection: an HTTP request, or a JSON-line client that stays connected.</summary>
        static void Serve(TcpClient client, string channel)
        {
            NetworkStream ns = client.GetStream();
            var input = new BufferedStream(ns);
            var peer = new Peer { Channel = channel, Stream = ns };
            bool registered = false;
            try
            {
                string line = null;
                // An HTTP client speaks at once; a TCP client may wait for commands.
                if (client.Client.Poll(500000, SelectMode.SelectRead))
                {
                    line = ReadLine(input);
                    if (line == null)
                        return;
                    if (httpRequestLine.IsMatch(line))
                    {
                        ServeHttp(line, input, ns);
                        return;
                    }
                }
                lock (clients)
                {
                    if (!clients.ContainsKey(channel))
                        clients[channel] = new List<Peer>();
                    clients[channel].Add(peer);
                }
                registered = true;
                Log(channel, "client connected " + client.Client.RemoteEndPoint);
                if (line == null)
                    line = ReadLine(input);
                while (line != null)
                {
                    if (line.Trim().Length > 0)
                        OnLine(peer, line);
                    line = ReadLine(input);
                }
            }
            catch (Exception ex)
            {
                Log(channel, "connection error: " + ex.Message);
            }
            finally
            {
                if (registered)
                {
                    lock (clients)
                        clients[channel].Remove(peer);
                    Log(channel, "client disconnected");
                }
                client.Close();
            }
        }

        #region TCP (SR3, Local)
        /// <summary>A line from a TCP client: the reply to a command sent from here, or a message to answer.</summary>
        static void OnLine(Peer peer, string line)
        {
            Log(peer.Channel, "<- " + line);
            JObject msg;
            try { msg = JObject.Parse(line); }
            catch { Log(peer.Channel, "not a JSON object, ignored"); return; }
            string cmd = (string)msg["cmd"];
            bool isReply;
            lock (pending)
                isReply = cmd != null && pending.ContainsKey(peer.Channel) && pending[peer.Channel].Remove(cmd);
            if (isReply)
            {
                Console.WriteLine("reply to " + cmd + ": " + (msg["data"] ?? new JObject()).ToString(Formatting.None));
                return;
            }
            JObject data = msg["data"] as JObject ?? new JObject();
            JObject result = Generic(data);
            result["status"] = "success";
            if (cmd == "OnlinePay")
            {
                // The platform pays what is asked: nothing remains due.
                result["datas"] = new JObject
                {
                    ["payCharge"] = 0,
                    ["cloudCharge"] = data["payCharge"] ?? 0,
                    ["msg"] = "STUB" + DateTime.Now.ToString("yyyyMMddHHmmssfff")
                };
            }
            Send(peer, new JObject { ["cmd"] = cmd, ["data"] = result });
        }

        /// <summary>A typed line "Name {json}" becomes a command to the connected clients of its channel.</summary>
        static void Command(string line)
        {
            line = line.Trim();
            if (line.Length == 0)
                return;
            int sp = line.IndexOf(' ');
            string cmd = sp < 0 ? line : line.Substring(0, sp);
            string json = sp < 0 ? "{}" : line.Substring(sp + 1);
            string channel = "SR3";
            if (cmd == "OnlineStoredPay+Request" || cmd == "OnlineStoredPay")
            {
                cmd = "OnlineStoredPay";
                channel = "Local";
            }
            JToken data;
            try { data = JToken.Parse(json); }
            catch (Exception ex) { Console.WriteLine("not JSON: " + ex.Message); return; }
            List<Peer> peers;
            lock (clients)
                peers = clients.ContainsKey(channel) ? clients[channel].ToList() : new List<Peer>();
            if (peers.Count == 0)
            {
                Console.WriteLine("no " + channel + " client connected");
                return;
            }
            lock (pending)
            {
                if (!pending.ContainsKey(channel))
                    pending[channel] = new HashSet<string>();
                pending[channel].Add(cmd);
            }
            foreach (Peer p in peers)
                Send(p, new JObject { ["cmd"] = cmd, ["data"] = data });
        }

        static void Send(Peer peer, JObject msg)
        {
            string line = msg.ToString(Formatting.None);
            byte[] bytes = Encoding.UTF8.GetBytes(line + "\n");
            try
            {
                lock (peer)
                    peer.Stream.Write(bytes, 0, bytes.Length);
                Log(peer.Channel, "-> " + line);
            }
            catch (Exception ex)
            {
                Log(peer.Channel, "send failed: " + ex.Message);
            }
        }
        #endregion

        #region HTTP
        static void ServeHttp(string requestLine, Stream input, NetworkStream output)
        {
            string[] parts = requestLine.Split(' ');
            string path = parts[1];
            var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            string h;
            while (!string.IsNullOrEmpty(h = ReadLine(input)))
            {
                int i = h.IndexOf(':');
                if (i > 0)
                    headers[h.Substring(0, i).Trim()] = h.Substring(i + 1).Trim();
            }
            if (Header(headers, "Expect").ToLower().Contains("100-continue"))
                WriteText(output, "HTTP/1.1 100 Continue\r\n\r\n");
            byte[] body = ReadBody(input, headers);
            string name = path.Split('?')[0].TrimEnd('/');
            name = name.Substring(name.LastIndexOf('/') + 1);
            string token = Header(headers, "token");

            int status = 200;
            JObject reply;
            try
            {
                if (Header(headers, "Content-Type").StartsWith("multipart/form-data"))
                    reply = BillUpload(requestLine, Header(headers, "Content-Type"), body);
                else
                {
                    string text = Encoding.UTF8.GetString(body);
                    Log("HTTP", requestLine + (token.Length > 0 ? " token=" + token : "") + " <- " + text);
                    JToken parsed = text.Trim().Length == 0 ? new JObject() : JToken.Parse(text);
                    JObject req = parsed as JObject ?? new JObject();
                    if (name.Equals("apigettoken", StringComparison.OrdinalIgnoreCase))
                    {
                        string issued = Guid.NewGuid().ToString("N");
                        lock (tokens)
                            tokens.Add(issued);
                        reply = new JObject { ["code"] = "0", ["msg"] = "success", ["token"] = issued };
                    }
                    else if (zteModels.Contains(name) && !TokenIssued(token))
                    {
                        status = 401;
                        reply = new JObject { ["code"] = "401", ["msg"] = "token invalid" };
                    }
                    else if (name == "WhiteList_Http")
                        reply = WhiteList();
                    else
                        reply = Generic(req);
                }
            }
            catch (Exception ex)
            {
                status = ex is JsonReaderException ? 400 : 500;
                reply = new JObject { ["code"] = status.ToString(), ["msg"] = ex.Message };
            }
            string json = reply.ToString(Formatting.None);
            byte[] bytes = Encoding.UTF8.GetBytes(json);
            string reason = status == 200 ? "OK" : status == 401 ? "Unauthorized" : status == 400 ? "Bad Request" : "Internal Server Error";
            WriteText(output, "HTTP/1.1 " + status + " " + reason + "\r\nContent-Type: application/json; charset=utf-8\r\nContent-Length: "
                + bytes.Length + "\r\nConnection: close\r\n\r\n");
            output.Write(bytes, 0, bytes.Length);
            Log("HTTP", "-> " + status + " " + json);
        }

        static bool TokenIssued(string token)
        {
            lock (tokens)
                return tokens.Contains(token);
        }

        /// <summary>BC_Http long poll: answers at once when the file changed since the last answer, else after holdSeconds.</summary>
        static JObject WhiteList()
        {
            Func<DateTime> stamp = () => File.Exists(whiteListFile) ? File.GetLastWriteTimeUtc(whiteListFile) : DateTime.MinValue;
            for (int i = 0; i < holdSeconds * 10 && stamp() == whiteListServed; i++)
                Thread.Sleep(100);
            whiteListServed = stamp();
            JArray datas = File.Exists(whiteListFile) ? JArray.Parse(File.ReadAllText(whiteListFile)) : new JArray();
            return new JObject { ["code"] = "0", ["msg"] = "success", ["datas"] = datas };
        }

        /// <summary>QF bill upload (multipart): keeps the file and answers with the MD5 it computes (upper-case hex, as the service sends it).</summary>
        static JObject BillUpload(string requestLine, string contentType, byte[] body)
        {
            string boundary = Regex.Match(contentType, "boundary=\"?([^\";]+)\"?").Groups[1].Value;
            var fields = new Dictionary<string, string>();
            byte[] file = null;
            string fileName = "";
            foreach (string part in latin1.GetString(body).Split(new[] { "--" + boundary }, StringSplitOptions.None))
            {
                int sep = part.IndexOf("\r\n\r\n");
                if (sep < 0)
                    continue;
                string head = part.Substring(0, sep);
                string content = part.Substring(sep + 4);
                if (content.EndsWith("\r\n"))
                    content = content.Substring(0, content.Length - 2);
                Match fn = Regex.Match(head, "filename=\"?([^\";\r\n]+)");
                if (fn.Success)
                {
                    fileName = Path.GetFileName(fn.Groups[1].Value);
                    file = latin1.GetBytes(content);
                }
                else
                    fields[Regex.Match(head, "\\bname=\"?([^\";\r\n]+)").Groups[1].Value] = Encoding.UTF8.GetString(latin1.GetBytes(content));
            }
            file = file ?? new byte[0];
            string md5;
            using (var m = MD5.Create())
                md5 = string.Concat(m.ComputeHash(file).Select(b => b.ToString("X2")));
            string folder = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(logFile)), "received");
            Directory.CreateDirectory(folder);
            if (fileName.Length > 0)
                File.WriteAllBytes(Path.Combine(folder, fileName), file);
            Log("HTTP", requestLine + " <- multipart " + string.Join(", ", fields.Select(f => f.Key + "=" + f.Value))
                + ", file " + fileName + " (" + file.Length + " bytes, MD5 " + md5 + ", kept in " + folder + ")");
            string sent;
            bool match = fields.TryGetValue("fileMd5", out sent) && sent.Equals(md5, StringComparison.OrdinalIgnoreCase);
            return new JObject
            {
                ["code"] = match ? "0" : "1",
                ["msg"] = match ? "success" : "fileMd5 does not match the received file",
                ["fileName"] = fileName,
                ["fileSize"] = file.Length,
                ["fileMd5"] = md5
            };
        }

        static byte[] ReadBody(Stream input, Dictionary<string, string> headers)
        {
            var body = new MemoryStream();
            if (Header(headers, "Transfer-Encoding").ToLower().Contains("chunked"))
            {
                int size;
                while ((size = Convert.ToInt32(ReadLine(input).Split(';')[0].Trim(), 16)) > 0)
                {
                    body.Write(ReadExactly(input, size), 0, size);
                    ReadLine(input);
                }
                while (!string.IsNullOrEmpty(ReadLine(input))) { }
            }
            else if (Header(headers, "Content-Length").Length > 0)
            {
                int length = int.Parse(Header(headers, "Content-Length"));
                body.Write(ReadExactly(input, length), 0, length);
            }
            return body.ToArray();
        }

        static string Header(Dictionary<string, string> headers, string name)
        {
            string v;
            return headers.TryGetValue(name, out v) ? v : "";
        }
        #endregion

        /// <summary>
        /// Success answer carrying back what the service checks: the ids of the request (names ending
        /// in Id/No, also one level down), and for a batch ("list") one entry per item with its own
        /// fields, status 0 and name = picName.
        /// </summary>
        static JObject Generic(JObject req)
        {
            var res = new JObject { ["code"] = "0", ["msg"] = "success" };
            foreach (JProperty p in req.Properties())
            {
                if (p.Value is JValue && IsId(p.Name))
                    res[p.Name] = p.Value;
                else if (p.Value is JObject inner)
                {
                    foreach (JProperty q in inner.Properties())
                        if (q.Value is JValue && IsId(q.Name))
                            res[q.Name] = q.Value;
                }
                else if (p.Name == "list" && p.Value is JArray items)
                    res["data"] = new JArray(items.OfType<JObject>().Select(Item));
            }
            return res;
        }

        static JObject Item(JObject item)
        {
            var r = new JObject();
            foreach (JProperty p in item.Properties())
                if (p.Value is JValue v && !(v.Type == JTokenType.String && ((string)v).Length > 256))
                    r[p.Name] = v;
            r["status"] = 0;
            if (item["picName"] != null)
                r["name"] = item["picName"];
            return r;
        }

        static bool IsId(string name)
        {
            return name.EndsWith("id", StringComparison.OrdinalIgnoreCase) || name.EndsWith("No");
        }

        static string ReadLine(Stream input)
        {
            var bytes = new List<byte>();
            int b;
            while ((b = input.ReadByte()) >= 0 && b != '\n')
                bytes.Add((byte)b);
            if (b < 0 && bytes.Count == 0)
                return null;
            return Encoding.UTF8.GetString(bytes.ToArray()).TrimEnd('\r');
        }

        static byte[] ReadExactly(Stream input, int count)
        {
            var buffer = new byte[count];
            int read = 0, n;
            while (read < count && (n = input.Read(buffer, read, count - read)) > 0)
                read += n;
            if (read < count)
                throw new IOException("connection closed in the middle of the body");
            return buffer;
        }

        static void WriteText(Stream output, string text)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(text);
            output.Write(bytes, 0, bytes.Length);
        }

        /// <summary>Prints the line (long ones shortened) and appends it in full to the log file.</summary>
        static void Log(string channel, string text)
        {
            string line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " [" + channel + "] " + text;
            lock (logLock)
            {
                Console.WriteLine(line.Length > 2000 ? line.Substring(0, 2000) + "... (" + line.Length + " chars)" : line);
                File.AppendAllText(logFile, line + Environment.NewLine);
            }
        }
    }
}
