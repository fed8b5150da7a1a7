// Stand-in for the game's server: sessions over TCP, frames exactly as TemplateWarpClient writes and reads them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using MessagePack;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public partial class Server
    {
        readonly string dataPath;
        TcpListener listener;
        public int TcpPort, HttpPort;
        public readonly object Lock = new object();
        readonly List<Session> sessions = new List<Session>();
        readonly Dictionary<int, Action<Session, byte, JObject>> handlers = new Dictionary<int, Action<Session, byte, JObject>>();

        public Server(string dataPath)
        {
            this.dataPath = dataPath;
            Reset();
        }

        // Reloads the state from the data file (tests call it between runs).
        public void Reset()
        {
            lock (Lock)
            {
                foreach (var s in sessions.ToList()) s.Close();
                sessions.Clear();
                State = World.Load(dataPath);
            }
        }

        public void Start(int tcpPort = 0, int httpPort = 0)
        {
            RegisterHandlers();
            listener = new TcpListener(IPAddress.Loopback, tcpPort);
            listener.Start();
            TcpPort = ((IPEndPoint)listener.LocalEndpoint).Port;
            new Thread(AcceptLoop) { IsBackground = true }.Start();
            StartHttp(httpPort);
        }

        public void Stop()
        {
            listener?.Stop();
            StopHttp();
            lock (Lock) { foreach (var s in sessions.ToList()) s.Close(); sessions.Clear(); }
        }

        void AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try { client = listener.AcceptTcpClient(); } catch { return; }
                var session = new Session(this, client);
                lock (Lock) sessions.Add(session);
                new Thread(session.ReadLoop) { IsBackground = true }.Start();
            }
        }

        internal void Dropped(Session s)
        {
            lock (Lock) { sessions.Remove(s); OnDisconnect(s); }
        }

        public IEnumerable<Session> Sessions { get { lock (Lock) return sessions.ToList(); } }

        internal void Handle(Session s, byte type, int sessionId, string json)
        {
            JObject body;
            try { body = string.IsNullOrEmpty(json) ? new JObject() : JObject.Parse(json); }
            catch (Newtonsoft.Json.JsonException) { s.Respond(type, (int)WarpResponseResultCode.BAD_REQUEST); return; }
            lock (Lock)
            {
                if (s.Expired) return;
                // A session id this server does not hold (issued before a restart, or signed out): the session has expired
                // and the server stops answering that link.
                if (sessionId != 0 && sessionId != s.SessionId && !State.sessionIds.Contains(sessionId))
                {
                    s.Expired = true;
                    s.Respond(type, (int)WarpResponseResultCode.INVALID_SESSION);
                    return;
                }
                if (type != (byte)WarpRequestTypeCode.AUTH && type != (byte)WarpRequestTypeCode.SEND_KEEP_ALIVE && s.User == null)
                {
                    s.Respond(type, (int)WarpResponseResultCode.AUTH_ERROR);
                    return;
                }
                s.Carried = sessionId;
                if (handlers.TryGetValue(type, out var h)) h(s, type, body);
                else s.Respond(type, (int)WarpResponseResultCode.BAD_REQUEST);
            }
        }

        void On(WarpRequestTypeCode code, Action<Session, byte, JObject> handler) { handlers[(int)code] = handler; }
    }

    public partial class Session
    {
        readonly Server server;
        readonly TcpClient client;
        readonly NetworkStream stream;
        readonly object writeLock = new object();
        public Account User;
        public int SessionId;
        public int Carried; // the session id in the header of the request being handled
        public bool Expired;
        public string Address;

        public Session(Server server, TcpClient client)
        {
            this.server = server;
            this.client = client;
            stream = client.GetStream();
            Address = ((IPEndPoint)client.Client.RemoteEndPoint).Address.ToString();
        }

        // Request frame: [0][type][session:4][requestId:4][reserved][payloadType][len:4][payload], big-endian.
        public void ReadLoop()
        {
            try
            {
                var header = new byte[16];
                while (true)
                {
                    ReadExact(header, 16);
                    byte type = header[1];
                    int len = BigEndian(header, 12);
                    var payload = new byte[len];
                    ReadExact(payload, len);
                    server.Handle(this, type, BigEndian(header, 2), Unpack(payload));
                }
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is EndOfStreamException || e is InvalidOperationException) { }
            finally { Close(); server.Dropped(this); }
        }

        void ReadExact(byte[] buf, int n)
        {
            int got = 0;
            while (got < n)
            {
                int r = stream.Read(buf, got, n - got);
                if (r <= 0) throw new EndOfStreamException();
                got += r;
            }
        }

        static int BigEndian(byte[] b, int at) { return (b[at] << 24) | (b[at + 1] << 16) | (b[at + 2] << 8) | b[at + 3]; }

        static string Unpack(byte[] payload)
        {
            if (payload.Length == 0) return "";
            return MessagePackSerializer.Deserialize<string>(payload);
        }

        // Response frame: [1][type][result][reserved][payloadType=3][len:4][payload]
        public void Respond(byte type, int result, string json = null)
        {
            Write(new byte[] { 1, type, (byte)result, 0, 3 }, json);
        }

        public void Respond(WarpRequestTypeCode type, int result, string json = null) { Respond((byte)type, result, json); }

        // Notification frame: [2][type][reserved][payloadType=3][len:4][payload]
        public void Notify(int type, string json)
        {
            Write(new byte[] { 2, (byte)type, 0, 3 }, json);
        }

        void Write(byte[] head, string json)
        {
            byte[] payload = MessagePackSerializer.Serialize(json ?? "{}");
            var frame = new byte[head.Length + 4 + payload.Length];
            head.CopyTo(frame, 0);
            int len = payload.Length;
            frame[head.Length] = (byte)(len >> 24); frame[head.Length + 1] = (byte)(len >> 16);
            frame[head.Length + 2] = (byte)(len >> 8); frame[head.Length + 3] = (byte)len;
            payload.CopyTo(frame, head.Length + 4);
            lock (writeLock)
            {
                try { stream.Write(frame, 0, frame.Length); } catch (Exception e) when (e is IOException || e is ObjectDisposedException) { }
            }
        }

        public void Close()
        {
            try { client.Close(); } catch (ObjectDisposedException) { }
        }
    }
}
