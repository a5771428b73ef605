/*
 * Runs ASP.NET requests in-process, without a web server, and hands back what each request wrote.
 * Process builds a WorkerRequest, gives it to HttpRuntime, then blocks until the runtime calls
 * EndOfRequest, which sets the Done event. While the request runs, the status, headers and body
 * bytes arrive through the Send overrides and are stored in the request's Answer and Output.
 * Answer is serializable, so it goes back to the calling domain as a copy, while SiteHost itself
 * is reached through a proxy.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Web;
using System.Web.Hosting;

namespace Tests
{
    /// <summary>
    /// What a request answered: status, headers and body.
    /// </summary>
    [Serializable]
    public class Answer
    {
        /// <summary>
        /// Stays 0 if the runtime never calls SendStatus.
        /// </summary>
        public int Status;
        /// <summary>
        /// Keys use the default case-sensitive comparer, so lookups must match the runtime's
        /// spelling, such as "Location".
        /// </summary>
        public Dictionary<string, string> Headers = new Dictionary<string, string>();
        public string Body;
    }

    /// <summary>
    /// Lives in the site's application domain and runs requests through ASP.NET there.
    /// </summary>
    public class SiteHost : MarshalByRefObject
    {
        public override object InitializeLifetimeService()
        {
            // A null lease keeps the cross-domain proxy alive for as long as the tests hold it,
            // instead of letting it expire after the default idle time.
            return null;
        }

        public void GrantLicence()
        {
            // Static fields belong to one application domain, so this takes effect only for
            // requests run through Process in this host's domain.
            Jaldelor.JaldeloriTest.cfg_hasLicence = "1";
        }

        public Answer Process(string page, string query, string cookie, string contentType, byte[] body)
        {
            WorkerRequest request = new WorkerRequest(page, query, cookie, contentType, body);
            HttpRuntime.ProcessRequest(request);
            // The runtime may finish the request on another thread after ProcessRequest returns,
            // so Output is only complete once Done is set. After 60 seconds the page name is
            // thrown as a TimeoutException.
            if (!request.Done.WaitOne(TimeSpan.FromSeconds(60))) throw new TimeoutException(page);
            request.Answer.Body = Encoding.UTF8.GetString(request.Output.ToArray());
            return request.Answer;
        }

        private class WorkerRequest : SimpleWorkerRequest
        {
            public readonly ManualResetEvent Done = new ManualResetEvent(false);
            public readonly MemoryStream Output = new MemoryStream();
            public readonly Answer Answer = new Answer();
            private readonly string path, query, cookie, contentType;
            private readonly byte[] body;

            /// <summary>
            /// The base class gets TextWriter.Null because body bytes are collected through the
            /// SendResponseFromMemory override into Output.
            /// </summary>
            public WorkerRequest(string page, string query, string cookie, string contentType, byte[] body)
                : base(page, query, TextWriter.Null)
            {
                path = "/" + page;
                this.query = query;
                this.cookie = cookie;
                this.contentType = contentType;
                this.body = body;
            }

            // Mono's SimpleWorkerRequest takes what follows a page's first '/' as path info.
            public override string GetUriPath() { return path; }
            public override string GetFilePath() { return path; }
            public override string GetPathInfo() { return ""; }
            /// <summary>
            /// With page "a.aspx", path is "/a.aspx": query "" gives "/a.aspx" and query "x=1"
            /// gives "/a.aspx?x=1".
            /// </summary>
            public override string GetRawUrl() { return query == "" ? path : path + "?" + query; }
            /// <summary>
            /// Any non-null body, even an empty array, makes the request a POST with Content-Length
            /// "0".
            /// </summary>
            public override string GetHttpVerbName() { return body == null ? "GET" : "POST"; }
            public override string GetKnownRequestHeader(int index)
            {
                if (index == HeaderCookie) return cookie;
                if (index == HeaderContentType) return contentType;
                if (index == HeaderContentLength) return body == null ? null : body.Length.ToString();
                return base.GetKnownRequestHeader(index);
            }
            public override byte[] GetPreloadedEntityBody() { return body; }
            /// <summary>
            /// Tells the runtime that GetPreloadedEntityBody already holds the whole body, so it
            /// asks for no further reads.
            /// </summary>
            public override bool IsEntireEntityBodyIsPreloaded() { return true; }
            public override void SendStatus(int statusCode, string statusDescription) { Answer.Status = statusCode; }
            /// <summary>
            /// A header sent more than once is overwritten, so only its last value is kept.
            /// </summary>
            public override void SendKnownResponseHeader(int index, string value) { Answer.Headers[GetKnownResponseHeaderName(index)] = value; }
            public override void SendUnknownResponseHeader(string name, string value) { Answer.Headers[name] = value; }
            public override void SendResponseFromMemory(byte[] data, int length) { Output.Write(data, 0, length); }
            /// <summary>
            /// Releases the wait in Process.
            /// </summary>
            public override void EndOfRequest() { Done.Set(); }
        }
    }
}
