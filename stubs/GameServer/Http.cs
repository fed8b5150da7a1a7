// Stand-in for the game's server: the HTTP API (/api/...) and the geo lookup (/geo), on loopback.
using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public partial class Server
    {
        HttpListener http;

        void StartHttp(int port)
        {
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            HttpPort = port;
            http = new HttpListener();
            http.Prefixes.Add("http://127.0.0.1:" + port + "/");
            http.Start();
            new Thread(() =>
            {
                while (http.IsListening)
                {
                    HttpListenerContext ctx;
                    try { ctx = http.GetContext(); } catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException) { return; }
                    ThreadPool.QueueUserWorkItem(_ => Serve(ctx));
                }
            }) { IsBackground = true }.Start();
        }

        public bool Listening { get { return http != null && http.IsListening; } }

        void StopHttp() { try { http?.Stop(); } catch (ObjectDisposedException) { } }

        void Serve(HttpListenerContext ctx)
        {
            var req = ctx.Request;
            string body = new StreamReader(req.InputStream, Encoding.UTF8).ReadToEnd();
            NameValueCollection form = System.Web.HttpUtility.ParseQueryString(body);
            byte[] reply;
            string type = "application/json";
            lock (Lock)
            {
                string path = req.Url.AbsolutePath.TrimEnd('/');
                string token = req.Headers["token"];
                JObject json;
                switch (path)
                {
                    case "/geo":
                        string addr = req.RemoteEndPoint.Address.ToString();
                        json = new JObject { ["ip"] = addr, ["country"] = State.countries.TryGetValue(addr, out var c) ? c : IPAddress.IsLoopback(req.RemoteEndPoint.Address) ? State.country : "" };
                        break;
                    case "/api/initialize":
                        string t = Guid.NewGuid().ToString("N");
                        State.tokens.Add(t);
                        json = new JObject { ["status"] = 0, ["data"] = t };
                        break;
                    case "/api/version_cfg":
                        json = new JObject { ["status"] = 0, ["data"] = State.version };
                        break;
                    case "/api/kaptcha":
                        if (token == null || !State.tokens.Contains(token)) { json = new JObject { ["status"] = ErrorCode.CONNECT_FAIL }; break; }
                        string code = new Random().Next(1000, 10000).ToString();
                        State.captchas[token] = code;
                        Console.WriteLine("captcha for token " + token + ": " + code);
                        reply = Captcha.Png(code);
                        Write(ctx, reply, "image/png");
                        return;
                    case "/api/auth/register": json = Register(form, token); break;
                    case "/api/auth/forgot_password": json = ForgotPassword(form, token); break;
                    case "/api/dealer_cfg": json = DealerConfig(token); break;
                    case var p when p.StartsWith("/avatar/") && StreamerAvatar(p) != null:
                        Write(ctx, StreamerAvatar(p), "image/png");
                        return;
                    default:
                        ctx.Response.StatusCode = 404;
                        json = new JObject { ["status"] = 404 };
                        break;
                }
                reply = Encoding.UTF8.GetBytes(json.ToString(Newtonsoft.Json.Formatting.None));
            }
            Write(ctx, reply, type);
        }

        static void Write(HttpListenerContext ctx, byte[] reply, string type)
        {
            try
            {
                ctx.Response.ContentType = type;
                ctx.Response.ContentLength64 = reply.Length;
                ctx.Response.OutputStream.Write(reply, 0, reply.Length);
                ctx.Response.Close();
            }
            catch (Exception e) when (e is HttpListenerException || e is IOException || e is ObjectDisposedException) { }
        }

        // The captcha code that the server keeps for an API token (a test's own call, as a person would read the image).
        public string CaptchaFor(string token) { lock (Lock) return State.captchas.TryGetValue(token, out var c) ? c : null; }

        public string LatestCaptcha() { lock (Lock) return State.captchas.Values.LastOrDefault(); }

        JObject Register(NameValueCollection f, string token)
        {
            string user = f["username"] ?? "", pass = f["password"] ?? "", device = f["device_uuid"] ?? "";
            int status;
            if (token == null || !State.tokens.Contains(token)) status = ErrorCode.CONNECT_FAIL;
            else if (!State.captchas.TryGetValue(token, out var code) || code != f["captcha"]) status = -1;
            else if (!Regex.IsMatch(user, "^[a-z0-9]{4,25}$")) status = ErrorCode.USERNAME_CONDITION;
            else if (State.Find(user) != null) status = ErrorCode.USER_EXIST;
            else if (pass == user) status = ErrorCode.PASSWORD_SAME_USERNAME;
            else if (pass.Contains(user)) status = ErrorCode.PASSWORD_CONTAINS_USERNAME;
            else if (pass.Length < 8 || pass.Length > 15 || !pass.Any(char.IsLetter) || !pass.Any(char.IsDigit)) status = ErrorCode.PASSWORD_CONDITION;
            else if (State.accounts.Count(a => a.device == device) >= State.maxAccountsPerDevice) status = ErrorCode.DANGER_FRAUD;
            else status = ErrorCode.SUCCESS;
            if (token != null) State.captchas.Remove(token);
            if (status != ErrorCode.SUCCESS) return new JObject { ["status"] = status };
            var acc = new Account
            {
                id = State.accounts.Max(a => a.id) + 1, username = user, password = pass, displayName = user,
                mobile = f["mobile"] ?? "", device = device, gold = State.newAccountGold
            };
            State.accounts.Add(acc);
            return new JObject { ["status"] = status, ["data"] = State.accounts.Count(a => a.device == device) };
        }

        JObject ForgotPassword(NameValueCollection f, string token)
        {
            int status;
            var acc = State.Find(f["username"] ?? "");
            string mobile = (f["mobile"] ?? "").TrimStart('0');
            if (token == null || !State.tokens.Contains(token)) status = ErrorCode.CONNECT_FAIL;
            else if (acc == null) status = ErrorCode.USER_NOT_EXIST;
            else if (string.IsNullOrEmpty(acc.mobile)) status = ErrorCode.FORGOT_PASSWORD_NULL_MOBILE;
            else if (acc.mobile.TrimStart('0') != mobile) status = ErrorCode.FORGOT_PASSWORD_WRONG_MOBILE;
            else status = ErrorCode.SUCCESS;
            return new JObject { ["status"] = status };
        }
    }
}
