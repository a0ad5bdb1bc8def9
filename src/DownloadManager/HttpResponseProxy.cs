/*
 * Adapts a WebResponse to IHttpWebResponse. It passes the content length through and wraps the
 * response stream in a new StreamProxy on each GetResponseStream call.
 */
using System.Net;

namespace CyvoTor.DownloadManager
{
    internal sealed class HttpResponseProxy : IHttpWebResponse
    {
        private readonly WebResponse _webResponse;

        public HttpResponseProxy(WebResponse webResponse)
        {
            _webResponse = webResponse;
        }

        public long ContentLength
        {
            get { return _webResponse.ContentLength; }
            set { _webResponse.ContentLength = value; }
        }

        public IStream GetResponseStream()
        {
            return new StreamProxy(_webResponse.GetResponseStream());
        }
    }
}
