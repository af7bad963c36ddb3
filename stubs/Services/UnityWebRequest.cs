// Stand-in for UnityWebRequest and WWWForm: requests to the score server's host are answered in process (ScoreServer); other hosts cannot be reached.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class WWWForm
    {
        readonly Dictionary<string, string> fields = new Dictionary<string, string>();
        public IDictionary<string, string> Fields { get { return fields; } }
        public void AddField(string fieldName, string value) { fields[fieldName] = value ?? ""; }
        public void AddField(string fieldName, int i) { fields[fieldName] = i.ToString(); }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text { get; internal set; } = "";
        public byte[] data { get { return System.Text.Encoding.UTF8.GetBytes(text); } }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
        internal void Done() { Finish(); }
    }

    public class UnityWebRequest : IDisposable
    {
        readonly IDictionary<string, string> fields;

        public UnityWebRequest(string url, string method, IDictionary<string, string> fields)
        {
            this.url = url; this.method = method; this.fields = fields ?? new Dictionary<string, string>();
        }

        public static UnityWebRequest Post(string uri, WWWForm formData) { return new UnityWebRequest(uri, "POST", new Dictionary<string, string>(formData.Fields)); }

        // GET sends its fields in the query string.
        public static UnityWebRequest Get(string uri)
        {
            var q = new Dictionary<string, string>();
            int at = uri.IndexOf('?');
            if (at >= 0)
                foreach (var kv in uri.Substring(at + 1).Split('&').Where(s => s.Length > 0).Select(s => s.Split(new[] { '=' }, 2)))
                    q[Uri.UnescapeDataString(kv[0])] = kv.Length > 1 ? Uri.UnescapeDataString(kv[1].Replace('+', ' ')) : "";
            return new UnityWebRequest(uri, "GET", q);
        }

        public string url { get; }
        public string method { get; }
        public bool isDone { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get { return responseCode >= 400; } }
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public DownloadHandler downloadHandler { get; set; } = new DownloadHandler();

        // The answer is there at once: the operation returned is already done.
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || uri.Host != ScoreServer.Host)
            {
                isNetworkError = true;
                error = "Cannot resolve destination host";
            }
            else
            {
                string body;
                responseCode = ScoreServer.Handle(uri.AbsolutePath, fields, out body);
                downloadHandler.text = body;
                if (isHttpError) error = "HTTP/1.1 " + responseCode + " " + Reason(responseCode);
            }
            isDone = true;
            var op = new UnityWebRequestAsyncOperation { webRequest = this };
            op.Done();
            return op;
        }

        static string Reason(long code)
        {
            switch (code) { case 400: return "Bad Request"; case 404: return "Not Found"; case 503: return "Service Unavailable"; default: return "Error"; }
        }

        public void Dispose() { }
    }
}
