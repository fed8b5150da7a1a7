/*
 * Wraps one TcpClient for a single connection attempt. The caller drives Connect frame by frame;
 * once connected, reading moves to a background thread while Send writes on the caller's thread.
 * locker guards client, closed and the received buffer, and connected and lastError are volatile
 * so the caller's thread sees the latest values. Close may come at any time, so Connect rechecks
 * closed before each step.
 */
using System;
using System.Collections;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace Engine
{
    /// <summary>
    /// Non-blocking TCP client for WarpChannel. Connect runs as a coroutine; a background thread
    /// receives into a locked buffer that Recv empties. A failed connect sets error; a lost link only
    /// clears isConnected, which WarpChannel answers with recovery.
    /// </summary>
    public class TCPSocket
    {
        readonly string host;
        readonly int port;
        readonly object locker = new object();
        readonly MemoryStream received = new MemoryStream();
        TcpClient client;
        NetworkStream stream;
        bool closed;
        volatile bool connected;
        volatile string lastError;

        public bool isConnected { get { return connected; } }
        public string error { get { return lastError; } }

        public TCPSocket(string host, int port)
        {
            this.host = host;
            this.port = port;
        }

        public IEnumerator Connect()
        {
            TcpClient c = new TcpClient();
            lock (locker)
            {
                if (closed) yield break;
                // Storing the client under the lock lets Close reach it even while the connect is
                // still pending.
                client = c;
            }
            Task task;
            try
            {
                task = c.ConnectAsync(host, port);
            }
            catch (Exception e)
            {
                lastError = e.Message;
                yield break;
            }
            // Yields one frame at a time until the connect finishes, so the caller is never
            // blocked.
            while (!task.IsCompleted)
                yield return null;

            lock (locker)
            {
                // Close may have run while the connect was pending; in that case nothing is
                // started.
                if (closed) yield break;
                if (task.IsFaulted || task.IsCanceled)
                {
                    // GetBaseException unwraps the task's AggregateException down to the
                    // underlying socket error message.
                    lastError = task.Exception != null ? task.Exception.GetBaseException().Message : "Connect canceled";
                    yield break;
                }
                stream = c.GetStream();
                connected = true;
            }
            Thread reader = new Thread(ReadLoop);
            reader.IsBackground = true;
            reader.Start();
        }

        void ReadLoop()
        {
            byte[] buffer = new byte[8192];
            try
            {
                while (true)
                {
                    // Read blocks this thread, and a return of 0 means the peer closed the link.
                    int n = stream.Read(buffer, 0, buffer.Length);
                    if (n <= 0)
                    {
                        Lost();
                        return;
                    }
                    lock (locker)
                        received.Write(buffer, 0, n);
                }
            }
            catch (Exception)
            {
                Lost();
            }
        }

        void Lost() { connected = false; }

        /// <summary>
        /// All bytes received since the last call, or null when none came.
        /// </summary>
        public byte[] Recv()
        {
            lock (locker)
            {
                // For example, chunks of 100 and 50 bytes that arrive before a call come back as
                // one 150-byte array; the next call then returns null until more bytes come.
                if (received.Length == 0) return null;
                byte[] data = received.ToArray();
                received.SetLength(0);
                return data;
            }
        }

        public void Send(byte[] buffer)
        {
            try
            {
                // Writes synchronously on the caller's thread; on failure it marks the link lost
                // and still rethrows to the caller.
                stream.Write(buffer, 0, buffer.Length);
            }
            catch (Exception)
            {
                Lost();
                throw;
            }
        }

        public void Close()
        {
            lock (locker)
            {
                if (closed) return;
                closed = true;
                connected = false;
            }
            // Closing the client makes the reader's blocking Read fail, so the reader ends through
            // its catch.
            if (client != null) client.Close();
        }
    }
}
