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
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text { get; internal set; } = "";
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal void Done() { Finish(); }
    }

    public class UnityWebRequest : IDisposable
    {
        readonly IDictionary<string, string> fields;

        public UnityWebRequest(string url, IDictionary<string, string> fields)
        {
            this.url = url; this.fields = fields ?? new Dictionary<string, string>();
        }

        public static UnityWebRequest Post(string uri, WWWForm formData) { return new UnityWebRequest(uri, new Dictionary<string, string>(formData.Fields)); }

        public string url { get; }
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
            var op = new UnityWebRequestAsyncOperation();
            op.Done();
            return op;
        }

        static string Reason(long code)
        {
            switch (code) { case 400: return "Bad Request"; case 404: return "Not Found"; case 503: return "Service Unavailable"; default: return "Error"; }
        }

        /// <summary>
        /// Dispose releases nothing here; Unity's Dispose frees the request's native resources and
        /// its handlers.
        /// </summary>
        public void Dispose() { }
    }
}
