/*
 * Posts each message as JSON over HTTP and reads the reply synchronously. A token from an
 * apigettoken reply is kept per server key and sent as a header on later posts, while a 401 raises
 * TokenInvalidEvent. Nothing stays connected, so Connect always returns true and the receive and
 * disconnect events are never raised.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using CommunicationThirdService.Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PMS.Model.ThirdService;

namespace CommunicationThirdService.PushTargetType
{
    /// <summary>
    /// HTTP 推送：POST info.request 的 JSON 到 http://{IPAddress}:{Port}/{报文类名}，200 为成功
    /// </summary>
    public class TargetType_Http : IPushInfo
    {
        /// <summary>
        /// apigettoken 应答带回的令牌，按服务器（key）保存
        /// </summary>
        private static readonly ConcurrentDictionary<string, string> tokens = new ConcurrentDictionary<string, string>();

        private readonly string key;
        private readonly string baseUrl;

        public TargetType_Http(string key, PMS.Model.PushInfo.PushServerInfo info)
        {
            this.key = key;
            baseUrl = "http://" + info.IPAddress + ":" + info.Port + "/";
        }

        public bool IsWork { get; set; } = true;

        public event EventHandler RecMsgEvent;
        public event EventHandler ConnectOverEvent;
        public event EventHandler<TokenInvalidEventArgs> TokenInvalidEvent;

        public bool Connect()
        {
            return true;
        }

        public Rsp InfoPush(InfoBase info, InfoSendTypes sendType)
        {
            Rsp rsp = new Rsp();
            // sendType is not consulted: every push waits for the HTTP response.
            string name = info.GetType().Name;
            try
            {
                var req = (HttpWebRequest)WebRequest.Create(baseUrl + name);
                req.Method = "POST";
                req.ContentType = "application/json; charset=utf-8";
                // Bounds getting the request stream and the response, in milliseconds.
                req.Timeout = 10000;
                // Tokens are shared by every instance with the same key for the process lifetime.
                if (tokens.TryGetValue(key, out string token))
                    req.Headers["token"] = token;
                // A null request is posted as the JSON literal null.
                byte[] body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(info.request));
                req.ContentLength = body.Length;
                using (Stream s = req.GetRequestStream())
                    s.Write(body, 0, body.Length);

                using (var resp = (HttpWebResponse)req.GetResponse())
                using (var reader = new StreamReader(resp.GetResponseStream(), Encoding.UTF8))
                {
                    string text = reader.ReadToEnd();
                    MyLog.Instance.CommunicationLog(key + " " + name + " <- " + text);
                    // A blank body leaves resultModel null but the push still succeeds.
                    if (info.result != null && text.Trim().Length > 0)
                        rsp.resultModel = (ResultBase)JsonConvert.DeserializeObject(text, info.result.GetType());
                    // Runs before SUCCESS is set, so a body that isn't JSON fails the push.
                    if (name == "apigettoken")
                        KeepToken(text);
                    rsp.result = RspResultTypes.SUCCESS;
                }
            }
            catch (WebException ex) when (ex.Response is HttpWebResponse r)
            {
                rsp.errorMsg = name + ": HTTP " + (int)r.StatusCode;
                r.Close();
                if (r.StatusCode == HttpStatusCode.Unauthorized)
                    TokenInvalidEvent?.Invoke(this, new TokenInvalidEventArgs { parkID = info.ParkID, serverID = key });
            }
            catch (Exception ex)
            {
                rsp.errorMsg = name + ": " + ex.Message;
            }
            if (rsp.errorMsg != null)
                MyLog.Instance.ExceptionLog(key + " " + rsp.errorMsg);
            return rsp;
        }

        /// <summary>
        /// 取应答中第一个名为 token 的字段
        /// </summary>
        private void KeepToken(string text)
        {
            var json = JToken.Parse(text) as JContainer;
            // Document order, so the first match at any depth wins: {"data":{"Token":"abc"}}
            // stores abc; a non-string value or a body that is a bare value stores nothing.
            var prop = json?.Descendants().OfType<JProperty>()
                .FirstOrDefault(p => string.Equals(p.Name, "token", StringComparison.OrdinalIgnoreCase));
            if (prop != null && prop.Value.Type == JTokenType.String)
                tokens[key] = (string)prop.Value;
        }
    }
}
