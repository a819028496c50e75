/*
 * Sends one HTTP request to a Graph API address and hands the result to a callback, using a
 * short-lived component for each request. The static Post, Get and Request methods add an
 * AsyncRequestString through ComponentFactory and fill its fields through the chained setters.
 * Unity then runs Start as a coroutine, which builds either a GET address or a form body, waits
 * for the WWW download, calls the callback with a GraphResult, disposes the WWW and destroys the
 * component. Each request gets its own component, so requests share no fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    internal class AsyncRequestString : MonoBehaviour
    {
        private Uri url;
        private HttpMethod method;
        private IDictionary<string, string> formData;
        private WWWForm query;
        private FacebookDelegate<IGraphResult> callback;

        /// <summary>
        /// A Dictionary argument binds to the IDictionary overload of Request, not the WWWForm one,
        /// so Post and Get always send their pairs as formData.
        /// </summary>
        internal static void Post(
            Uri url,
            Dictionary<string, string> formData = null,
            FacebookDelegate<IGraphResult> callback = null)
        {
            AsyncRequestString.Request(url, HttpMethod.POST, formData, callback);
        }

        internal static void Get(
            Uri url,
            Dictionary<string, string> formData = null,
            FacebookDelegate<IGraphResult> callback = null)
        {
            AsyncRequestString.Request(url, HttpMethod.GET, formData, callback);
        }

        /// <summary>
        /// The setters run right after AddComponent and before Unity calls Start, so every field is
        /// in place when the coroutine reads it.
        /// </summary>
        internal static void Request(Uri url, HttpMethod method, WWWForm query = null, FacebookDelegate<IGraphResult> callback = null)
        {
            ComponentFactory.AddComponent<AsyncRequestString>()
                .SetUrl(url)
                .SetMethod(method)
                .SetQuery(query)
                .SetCallback(callback);
        }

        internal static void Request(Uri url, HttpMethod method, IDictionary<string, string> formData = null, FacebookDelegate<IGraphResult> callback = null)
        {
            ComponentFactory.AddComponent<AsyncRequestString>()
                .SetUrl(url)
                .SetMethod(method)
                .SetFormData(formData)
                .SetCallback(callback);
        }

        internal IEnumerator Start()
        {
            WWW www;
            if (this.method == HttpMethod.GET)
            {
                // Parameters join an existing query with & or start a new one with ?. Each pair
                // adds key=value&, so {a: 1} on an address with no query appends ?a=1&, and no
                // pairs leave a bare ?. On GET only formData is sent; a form set through SetQuery
                // is not read here.
                string urlParams = this.url.AbsoluteUri.Contains("?") ? "&" : "?";
                if (this.formData != null)
                {
                    foreach (KeyValuePair<string, string> pair in this.formData)
                    {
                        urlParams += string.Format(
                            "{0}={1}&",
                            Uri.EscapeDataString(pair.Key),
                            Uri.EscapeDataString(pair.Value));
                    }
                }

                Dictionary<string, string> headers = new Dictionary<string, string>();
                headers["User-Agent"] = Constants.GraphApiUserAgent;

                www = new WWW(this.url + urlParams, null, headers);
            }
            else
            {
                if (this.query == null)
                {
                    this.query = new WWWForm();
                }

                // DELETE goes out as a form post that carries method=delete, because a WWW given a
                // form body posts it.
                if (this.method == HttpMethod.DELETE)
                {
                    this.query.AddField("method", "delete");
                }

                if (this.formData != null)
                {
                    foreach (KeyValuePair<string, string> pair in this.formData)
                    {
                        this.query.AddField(pair.Key, pair.Value);
                    }
                }

                this.query.headers["User-Agent"] = Constants.GraphApiUserAgent;
                www = new WWW(this.url.AbsoluteUri, this.query);
            }

            // Suspends the coroutine until the download is done, so the result built below is
            // complete.
            yield return www;

            if (this.callback != null)
            {
                this.callback(new GraphResult(www));
            }

            // The GraphResult is built before Dispose. Destroy then removes only this component,
            // not its GameObject.
            www.Dispose();

            Destroy(this);
        }

        internal AsyncRequestString SetUrl(Uri url)
        {
            this.url = url;
            return this;
        }

        internal AsyncRequestString SetMethod(HttpMethod method)
        {
            this.method = method;
            return this;
        }

        internal AsyncRequestString SetFormData(IDictionary<string, string> formData)
        {
            this.formData = formData;
            return this;
        }

        internal AsyncRequestString SetQuery(WWWForm query)
        {
            this.query = query;
            return this;
        }

        internal AsyncRequestString SetCallback(FacebookDelegate<IGraphResult> callback)
        {
            this.callback = callback;
            return this;
        }
    }
}
