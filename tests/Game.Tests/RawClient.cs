/*
 * Connects to the test server over TCP, logs in with AUTH, then sends and reads the binary frames
 * directly. Send builds a 16-byte header followed by a MessagePack-wrapped JSON string. A
 * background thread parses every incoming frame into Frames. Request and WaitFor poll that shared
 * list under its lock, and match replies by kind, type and how many frames had already arrived.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using MessagePack;
using Newtonsoft.Json.Linq;

namespace Game.Tests
{
    // A second user at the server stand-in (a moderator moving the rounds, another player), speaking the client's frames.
    public sealed class RawClient : IDisposable
    {
        readonly TcpClient tcp;
        readonly NetworkStream stream;
        int session;
        /// <summary>
        /// Every frame received since connecting, in arrival order and never cleared. The reader
        /// thread appends to it, and all access locks the list itself. Its Count is the index that
        /// callers pass as `after`.
        /// </summary>
        public readonly List<(bool notify, int type, int result, JObject body)> Frames = new List<(bool, int, int, JObject)>();

        public RawClient(string username, string password)
        {
            tcp = new TcpClient("127.0.0.1", Play.Server.TcpPort);
            stream = tcp.GetStream();
            // The reader has to be running before the AUTH request, because Request only waits on
            // frames that the reader adds. session is still 0 in this first frame.
            new Thread(Read) { IsBackground = true }.Start();
            var reply = Request(WarpRequestTypeCode.AUTH, new JObject { ["loginType"] = GameConstants.LOGIN_USERNAME, ["username"] = username, ["password"] = password });
            if (reply.result != 0) throw new InvalidOperationException("log-in failed: " + reply.result);
            session = (int)reply.body["sessionid"];
            User = (JObject)reply.body["desc"];
        }

        public JObject User;

        public void Send(WarpRequestTypeCode code, JObject body)
        {
            byte[] payload = MessagePackSerializer.Serialize(body.ToString(Newtonsoft.Json.Formatting.None));
            // Header layout: byte 1 holds the request code, bytes 2–5 the session, byte 11 a fixed
            // 3, and bytes 12–15 the payload length; all other header bytes stay zero. For
            // example, a 300-byte payload writes 0, 0, 1, 44 into bytes 12–15.
            var frame = new byte[16 + payload.Length];
            frame[1] = (byte)code;
            BigEndian(frame, 2, session);
            frame[11] = 3;
            BigEndian(frame, 12, payload.Length);
            payload.CopyTo(frame, 16);
            stream.Write(frame, 0, frame.Length);
        }

        // Sends a request and waits for the response of that code.
        public (int result, JObject body) Request(WarpRequestTypeCode code, JObject body)
        {
            int seen;
            // The count is taken before sending, so a response with the same code that arrived
            // earlier cannot be matched.
            lock (Frames) seen = Frames.Count;
            Send(code, body);
            var f = WaitFor(false, (int)code, seen);
            return (f.result, f.body);
        }

        // Waits for a frame (notification or response) of a type, after the first `after` frames.
        public (bool notify, int type, int result, JObject body) WaitFor(bool notify, int type, int after = 0, double seconds = 10)
        {
            var clock = Stopwatch.StartNew();
            while (clock.Elapsed.TotalSeconds < seconds)
            {
                // Each poll rescans from index `after` and returns the earliest match, so two
                // waits on the same type both get the same frame.
                lock (Frames)
                    foreach (var f in Frames.Skip(after))
                        if (f.notify == notify && f.type == type) return f;
                Thread.Sleep(10);
            }
            throw new TimeoutException((notify ? "notification " : "response ") + type);
        }

        static void BigEndian(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

        void Read()
        {
            // The loop ends only when the stream fails: Dispose closes the socket, the blocked
            // read throws one of the caught exceptions, and the thread exits quietly.
            try
            {
                var r = new BinaryReader(stream);
                while (true)
                {
                    // A first byte of 2 marks a notification. Notifications carry no result byte,
                    // so their header is 8 bytes, against 9 for responses.
                    bool notify = r.ReadByte() == 2;
                    int type = r.ReadByte();
                    int result = notify ? 0 : r.ReadByte();
                    r.ReadBytes(2);
                    byte[] len = r.ReadBytes(4);
                    int n = (len[0] << 24) | (len[1] << 16) | (len[2] << 8) | len[3];
                    string json = MessagePackSerializer.Deserialize<string>(r.ReadBytes(n));
                    JObject body;
                    // A body that is not valid JSON is stored as an empty object, so the reader
                    // keeps going.
                    try { body = JObject.Parse(json); } catch (Newtonsoft.Json.JsonException) { body = new JObject(); }
                    lock (Frames) Frames.Add((notify, type, result, body));
                }
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is EndOfStreamException) { }
        }

        public void Dispose() { tcp.Close(); }
    }
}
