// Stand-in for BestHTTP: HTTPRequest sends through HttpClient and calls back on the engine's main loop.
// HTTPManager.HostMap (or the environment variable HTTP_HOST_MAP="host=127.0.0.1:port;...") points a host name at another address.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;

namespace BestHTTP
{
    public enum HTTPMethods { Get, Head, Post, Put, Delete, Patch }

    public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);

    public static class HTTPManager
    {
        internal static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        public static readonly Dictionary<string, string> HostMap = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        /// <summary>Host-facing (not BestHTTP API): the requests sent and not yet answered, so a host can let real time pass for them.</summary>
        public static int RequestsInFlight { get { return inFlight; } }
        static int inFlight;
        internal static void Sending(int change) { System.Threading.Interlocked.Add(ref inFlight, change); }

        static HTTPManager()
        {
            foreach (var pair in (Environment.GetEnvironmentVariable("HTTP_HOST_MAP") ?? "").Split(';', StringSplitOptions.RemoveEmptyEntries))
            {
                var kv = pair.Split('=', 2);
                if (kv.Length == 2) HostMap[kv[0].Trim()] = kv[1].Trim();
            }
        }

        internal static Uri Map(Uri uri)
        {
            if (!HostMap.TryGetValue(uri.Host, out var to)) return uri;
            var parts = to.Split(':');
            var b = new UriBuilder(uri) { Host = parts[0] };
            if (parts.Length > 1) b.Port = int.Parse(parts[1]);
            return b.Uri;
        }
    }

    public class HTTPResponse
    {
        public int StatusCode { get; internal set; }
        public string Message { get; internal set; }
        public byte[] Data { get; internal set; }
        public bool IsSuccess { get { return StatusCode >= 200 && StatusCode < 300; } }
        public string DataAsText { get { return Data == null ? "" : Encoding.UTF8.GetString(Data); } }
    }

    public enum HTTPRequestStates { Initial, Queued, Processing, Finished, Error, Aborted, ConnectionTimedOut, TimedOut }

    public class HTTPRequest : IYieldable
    {
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        public Uri Uri { get; }
        public HTTPMethods MethodType { get; }
        public OnRequestFinishedDelegate Callback { get; set; }
        public byte[] RawData { get; set; }
        public HTTPResponse Response { get; private set; }
        public Exception Exception { get; private set; }
        public HTTPRequestStates State { get; private set; }
        bool IYieldable.Finished { get { return State >= HTTPRequestStates.Finished; } }

        public HTTPRequest(Uri uri, HTTPMethods methodType, OnRequestFinishedDelegate callback)
        {
            Uri = uri; MethodType = methodType; Callback = callback;
        }
        public HTTPRequest(Uri uri, OnRequestFinishedDelegate callback) : this(uri, HTTPMethods.Get, callback) { }

        public void SetHeader(string name, string value) { headers[name] = value; }
        public void AddField(string name, string value) { RawData = Encoding.UTF8.GetBytes((RawData == null ? "" : Encoding.UTF8.GetString(RawData) + "&") + Uri.EscapeDataString(name) + "=" + Uri.EscapeDataString(value)); }

        public HTTPRequest Send()
        {
            State = HTTPRequestStates.Processing;
            HTTPManager.Sending(1);
            Task.Run(Run);
            return this;
        }

        async Task Run()
        {
            HTTPResponse response = null;
            try
            {
                var msg = new HttpRequestMessage(new HttpMethod(MethodType.ToString().ToUpperInvariant()), HTTPManager.Map(Uri));
                string contentType = null;
                foreach (var h in headers)
                    if (h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) contentType = h.Value;
                    else msg.Headers.TryAddWithoutValidation(h.Key, h.Value);
                if (RawData != null)
                {
                    msg.Content = new ByteArrayContent(RawData);
                    if (contentType != null) msg.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
                }
                using (var resp = await HTTPManager.client.SendAsync(msg).ConfigureAwait(false))
                {
                    response = new HTTPResponse
                    {
                        StatusCode = (int)resp.StatusCode,
                        Message = resp.ReasonPhrase,
                        Data = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false)
                    };
                }
                // Any failure, the client's 30-second timeout included, ends in State Error here.
                // This stub never sets Queued, Aborted, ConnectionTimedOut or TimedOut, though
                // BestHTTP has those states.
                State = HTTPRequestStates.Finished;
            }
            catch (Exception e) { Exception = e; State = HTTPRequestStates.Error; Debug.Log("BestHTTP: " + e.Message); }
            Response = response;
            HTTPManager.Sending(-1);
            Engine.OnMainThread(() => Callback?.Invoke(this, response));
        }
    }
}
