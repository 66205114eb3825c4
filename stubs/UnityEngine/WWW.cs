// Stand-in of Unity's engine API (UnityEngine): WWW and WWWForm, real HTTP on a background thread.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWWForm
    {
        readonly StringBuilder body = new StringBuilder();

        public void AddField(string fieldName, string value)
        {
            if (body.Length > 0) body.Append('&');
            body.Append(WWW.EscapeURL(fieldName)).Append('=').Append(WWW.EscapeURL(value ?? string.Empty));
        }
        public void AddField(string fieldName, int value) { AddField(fieldName, value.ToString()); }

        public byte[] data { get { return Encoding.UTF8.GetBytes(body.ToString()); } }
        public Dictionary<string, string> headers
        {
            get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
        }
    }

    public sealed class WWW : IDisposable
    {
        static readonly List<Task> inFlight = new List<Task>();
        readonly Task request;
        byte[] body = new byte[0];
        string failure;
        volatile bool finished;

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            request = Task.Run(() => Send(postData, headers));
            lock (inFlight) inFlight.Add(request);
        }

        public string url { get; private set; }
        public bool isDone { get { return finished; } }
        /// <summary>
        /// Progress jumps from 0 to 1 here, whereas Unity reports intermediate download progress.
        /// </summary>
        public float progress { get { return finished ? 1f : 0f; } }
        public string error { get { return finished ? failure : null; } }
        public byte[] bytes { get { return finished ? body : new byte[0]; } }
        public string text { get { return finished ? Encoding.UTF8.GetString(body) : string.Empty; } }

        void Send(byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                var http = (HttpWebRequest)WebRequest.Create(url);
                http.Proxy = null;
                http.Timeout = 60000;
                if (postData != null)
                {
                    http.Method = "POST";
                    // Only Content-Type is taken from the headers and any other entries are not
                    // sent, whereas Unity adds every given header to the request.
                    http.ContentType = headers != null && headers.ContainsKey("Content-Type") ? headers["Content-Type"] : "application/x-www-form-urlencoded";
                    http.ContentLength = postData.Length;
                    using (var s = http.GetRequestStream()) s.Write(postData, 0, postData.Length);
                }
                using (var response = (HttpWebResponse)http.GetResponse())
                    body = ReadAll(response);
            }
            catch (WebException e) when (e.Response is HttpWebResponse failed)
            {
                using (failed)
                {
                    failure = (int)failed.StatusCode + " " + failed.StatusDescription;
                    body = ReadAll(failed);
                }
            }
            catch (Exception e)
            {
                failure = e.Message;
            }
            finally
            {
                finished = true;
            }
        }

        static byte[] ReadAll(WebResponse response)
        {
            using (var s = response.GetResponseStream())
            using (var m = new MemoryStream())
            {
                s.CopyTo(m);
                return m.ToArray();
            }
        }

        // The frame loop waits here, so that a request ends within the frame it was sent in.
        internal static void WaitForRequestsInFlight()
        {
            Task[] tasks;
            lock (inFlight)
            {
                tasks = inFlight.ToArray();
                inFlight.Clear();
            }
            Task.WaitAll(tasks, 120000);
        }

        /// <summary>
        /// Empty here, so the request keeps running, whereas Unity's Dispose aborts a download
        /// still in progress.
        /// </summary>
        public void Dispose() { }

        // Form encoding: letters, digits and -_.!*'() stay, a space becomes '+', the rest %xx.
        public static string EscapeURL(string s)
        {
            var sb = new StringBuilder();
            foreach (byte b in Encoding.UTF8.GetBytes(s))
            {
                char c = (char)b;
                if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || "-_.!*'()".IndexOf(c) >= 0) sb.Append(c);
                else if (c == ' ') sb.Append('+');
                else sb.Append('%').Append(b.ToString("x2"));
            }
            return sb.ToString();
        }

        public static string UnEscapeURL(string s)
        {
            return Uri.UnescapeDataString(s.Replace('+', ' '));
        }
    }
}
