// Stand-in for the Unity engine: WWW and WWWForm doing real HTTP with HttpClient, without blocking the frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));

        // A fresh copy each time, as in Unity.
        public Dictionary<string, string> headers =>
            new Dictionary<string, string> { ["Content-Type"] = "application/x-www-form-urlencoded" };

        public byte[] data => Encoding.UTF8.GetBytes(string.Join("&",
            fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value))));
    }

    // Yielding it waits until the answer is in (keepWaiting until the request task ends).
    public class WWW : CustomYieldInstruction, IDisposable
    {
        // No connection is kept for reuse: each request connects afresh, as a restarted server would need.
        static readonly HttpClient client = new HttpClient(new SocketsHttpHandler { PooledConnectionLifetime = TimeSpan.Zero });
        readonly Task<(byte[] body, string error)> request;

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }

        // A null body is a GET; otherwise a POST of the body.
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            request = Send(url, postData, headers);
        }

        public bool isDone => request.IsCompleted;
        public override bool keepWaiting => !isDone;
        public byte[] bytes => isDone ? request.Result.body : new byte[0];
        public string text => Encoding.UTF8.GetString(bytes);
        public string error => isDone ? request.Result.error : null;

        // A new texture from the downloaded bytes on every read, as in Unity.
        public Texture2D texture
        {
            get { var t = new Texture2D(2, 2); t.LoadImage(bytes); return t; }
        }

        public void LoadImageIntoTexture(Texture2D tex) => tex.LoadImage(bytes);

        public void Dispose() { }

        static async Task<(byte[], string)> Send(string url, byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                var msg = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
                if (postData != null) msg.Content = new ByteArrayContent(postData);
                if (headers != null)
                    foreach (var h in headers)
                        if (!msg.Headers.TryAddWithoutValidation(h.Key, h.Value) && msg.Content != null)
                        {
                            msg.Content.Headers.Remove(h.Key);
                            msg.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                        }
                using var resp = await client.SendAsync(msg).ConfigureAwait(false);
                byte[] body = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                return (body, resp.IsSuccessStatusCode ? null : (int)resp.StatusCode + " " + resp.ReasonPhrase);
            }
            catch (Exception e)
            {
                return (new byte[0], e.InnerException?.Message ?? e.Message);
            }
        }
    }
}
