// Stand-in of the game engine (Unity): its web requests. WWW makes a real HTTP GET, or a form POST, through
// HttpWebRequest with the default proxy (under Mono, the http_proxy environment variable). The request is
// made when the WWW is created and the frame waits for its answer, so that runs repeat exactly whatever
// the machine's speed; `yield return www` then goes on at the next frame.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace UnityEngine
{
    /// <summary>Fields of a form, sent as application/x-www-form-urlencoded (UTF-8).</summary>
    public class WWWForm
    {
        readonly StringBuilder m_data = new StringBuilder();

        public void AddField(string fieldName, string value)
        {
            if (m_data.Length > 0) m_data.Append('&');
            m_data.Append(Uri.EscapeDataString(fieldName ?? "")).Append('=').Append(Uri.EscapeDataString(value ?? ""));
        }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

        internal byte[] data { get { return Encoding.UTF8.GetBytes(m_data.ToString()); } }
    }

    /// <summary>A web request under way: isDone once answered; error is null on success, else the failure or
    /// the HTTP status ("404 Not Found"); text is the answer's body.</summary>
    public class WWW : CustomYieldInstruction
    {
        readonly string m_url;
        string m_error, m_text = "";
        volatile bool m_bDone;

        public WWW(string url) : this(url, null) { }
        public WWW(string url, WWWForm form)
        {
            m_url = url;
            Run(form == null ? null : form.data);
        }

        public bool isDone { get { return m_bDone; } }
        public string error { get { return m_bDone ? m_error : null; } }
        public string text { get { return m_bDone ? m_text : ""; } }
        public override bool keepWaiting { get { return !m_bDone; } }

        void Run(byte[] body)
        {
            try
            {
                var req = (HttpWebRequest)WebRequest.Create(m_url);
                req.Proxy = WebRequest.DefaultWebProxy;
                req.KeepAlive = false;
                req.ServicePoint.Expect100Continue = false;
                if (body != null)
                {
                    req.Method = "POST";
                    req.ContentType = "application/x-www-form-urlencoded";
                    req.ContentLength = body.Length;
                    using (Stream s = req.GetRequestStream()) s.Write(body, 0, body.Length);
                }
                using (var resp = (HttpWebResponse)req.GetResponse()) Answer(resp);
            }
            catch (WebException e) when (e.Response is HttpWebResponse)
            {
                using (var resp = (HttpWebResponse)e.Response) Answer(resp);
            }
            catch (Exception e) { m_error = e.Message; }
            m_bDone = true;
        }

        void Answer(HttpWebResponse resp)
        {
            using (var reader = new StreamReader(resp.GetResponseStream(), Encoding.UTF8)) m_text = reader.ReadToEnd();
            int code = (int)resp.StatusCode;
            if (code < 200 || code > 299) m_error = code + " " + resp.StatusDescription;
        }
    }
}
