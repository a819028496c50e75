// Stand-in for UnityEngine.WWW and WWWForm: the request goes through HttpClient; a coroutine waits on it until it is done.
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
        public Dictionary<string, string> headers { get; } = new Dictionary<string, string>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
        public byte[] data { get { return Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value)))); } }
    }

    public class WWW : IDisposable, IYieldable
    {
        /// <summary>
        /// Every request here gives up after 30 seconds and puts the exception's message in error,
        /// unlike Unity's WWW, which sets no timeout of its own.
        /// </summary>
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        readonly Task task;
        public string url { get; }
        public string text { get; private set; } = "";
        public byte[] bytes { get; private set; } = new byte[0];
        public string error { get; private set; }
        public Dictionary<string, string> responseHeaders { get; } = new Dictionary<string, string>();
        public bool isDone { get { return task.IsCompleted; } }
        bool IYieldable.Finished { get { return isDone; } }

        public WWW(string url) : this(url, null, new Dictionary<string, string>()) { }
        public WWW(string url, WWWForm form) : this(url, form.data, Merge(form.headers, "application/x-www-form-urlencoded")) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            var req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
            string contentType = null;
            foreach (var h in headers ?? new Dictionary<string, string>())
            {
                if (h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) contentType = h.Value;
                else req.Headers.TryAddWithoutValidation(h.Key, h.Value);
            }
            if (postData != null)
            {
                req.Content = new ByteArrayContent(postData);
                if (contentType != null) req.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
            }
            task = Send(req);
        }
        static Dictionary<string, string> Merge(Dictionary<string, string> h, string contentType)
        {
            var d = new Dictionary<string, string>(h);
            if (!d.ContainsKey("Content-Type")) d["Content-Type"] = contentType;
            return d;
        }

        async Task Send(HttpRequestMessage req)
        {
            try
            {
                using (var resp = await client.SendAsync(req).ConfigureAwait(false))
                {
                    bytes = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    text = Encoding.UTF8.GetString(bytes);
                    foreach (var h in resp.Headers.Concat(resp.Content.Headers)) responseHeaders[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
                    responseHeaders["STATUS"] = "HTTP/1.1 " + (int)resp.StatusCode + " " + resp.ReasonPhrase;
                    if (!resp.IsSuccessStatusCode) error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                }
            }
            catch (Exception e) { error = e.Message; }
        }

        /// <summary>
        /// This stub's Dispose does nothing, so an unfinished request keeps running, unlike Unity's
        /// WWW, whose Dispose aborts the request and frees it.
        /// </summary>
        public void Dispose() { }
    }
}
