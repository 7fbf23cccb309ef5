/*
 * Local HTTP and TCP servers on the loopback address that play the platform side in the tests.
 * Each peer runs one background thread that records every incoming message in a BlockingCollection
 * and then asks the settable Reply delegate what to send back. A test therefore sets Reply before
 * traffic starts, then calls Next to wait, with a timeout, for messages in arrival order. FreePort
 * supplies the ports by letting the system pick one.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace ThirdServiceLib.Tests
{
    /// <summary>
    /// A platform on 127.0.0.1 over HTTP: keeps each request (path and body) and answers with
    /// Reply(path, body) -> (status, body).
    /// </summary>
    class HttpPeer : IDisposable
    {
        public readonly int Port = FreePort();
        /// <summary>
        /// Filled by the listener thread and drained by Next; each entry pairs the trimmed path
        /// with the raw request body.
        /// </summary>
        public readonly BlockingCollection<KeyValuePair<string, string>> Received = new BlockingCollection<KeyValuePair<string, string>>();
        /// <summary>
        /// One entry per request holding its token header, null when the header is absent; the
        /// listener thread adds under lock(Tokens), so readers should lock it too.
        /// </summary>
        public readonly List<string> Tokens = new List<string>();
        public Func<string, string, Tuple<int, string>> Reply = (path, body) => Tuple.Create(200, "{}");
        readonly HttpListener listener = new HttpListener();

        public HttpPeer()
        {
            listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
            listener.Start();
            // Requests are served one at a time: the next GetContext call waits until the current
            // response is closed.
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext ctx;
                    // Dispose closes the listener, which makes GetContext throw; returning here
                    // ends the thread.
                    try { ctx = listener.GetContext(); } catch { return; }
                    string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
                    // AbsolutePath leaves out the query, and trimming the slashes turns /inoutinfo
                    // into inoutinfo, the form the tests compare against.
                    string path = ctx.Request.Url.AbsolutePath.Trim('/');
                    lock (Tokens) Tokens.Add(ctx.Request.Headers["token"]);
                    Received.Add(new KeyValuePair<string, string>(path, body));
                    var answer = Reply(path, body);
                    ctx.Response.StatusCode = answer.Item1;
                    byte[] bytes = Encoding.UTF8.GetBytes(answer.Item2);
                    ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    ctx.Response.Close();
                }
            }) { IsBackground = true }.Start();
        }

        /// <summary>
        /// The next request, or null after the timeout.
        /// </summary>
        public KeyValuePair<string, string>? Next(int ms = 5000)
        {
            KeyValuePair<string, string> item;
            return Received.TryTake(out item, ms) ? item : (KeyValuePair<string, string>?)null;
        }

        public static int FreePort()
        {
            // Port 0 lets the system choose a free port; stopping the listener releases it for the
            // caller to bind.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        public void Dispose()
        {
            listener.Close();
        }
    }

    /// <summary>
    /// A platform on 127.0.0.1 over TCP, one JSON line a message: keeps each line it reads and
    /// answers with Reply(line), or nothing when it returns null.
    /// </summary>
    class TcpPeer : IDisposable
    {
        public readonly int Port;
        public readonly BlockingCollection<string> Received = new BlockingCollection<string>();
        public Func<string, string> Reply = line => null;
        readonly TcpListener listener;
        StreamWriter writer;

        public TcpPeer(int port = 0)
        {
            Port = port > 0 ? port : HttpPeer.FreePort();
            listener = new TcpListener(IPAddress.Loopback, Port);
            listener.Start();
            new Thread(() =>
            {
                try
                {
                    var client = listener.AcceptTcpClient();
                    var stream = client.GetStream();
                    // No byte-order mark and a bare \n keep each line plain JSON; AutoFlush sends
                    // every line at once.
                    lock (this) writer = new StreamWriter(stream, new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
                    var reader = new StreamReader(stream, Encoding.UTF8);
                    string line;
                    // ReadLine returns null when the client closes; errors are swallowed by the
                    // catch and end the thread.
                    while ((line = reader.ReadLine()) != null)
                    {
                        Received.Add(line);
                        string answer = Reply(line);
                        if (answer != null) Send(answer);
                    }
                }
                catch { }
            }) { IsBackground = true }.Start();
        }

        public void Send(string line)
        {
            // Polls up to 100 times at 50 ms, about 5 s in all, for a client to connect and set
            // the writer.
            for (int i = 0; i < 100 && writer == null; i++) Thread.Sleep(50);
            // The lock keeps replies from the reader thread and direct Send calls from
            // interleaving.
            lock (this) writer.WriteLine(line);
        }

        public string Next(int ms = 5000)
        {
            string line;
            return Received.TryTake(out line, ms) ? line : null;
        }

        public void Dispose()
        {
            listener.Stop();
        }
    }
}
