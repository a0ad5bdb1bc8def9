/*
 * Adapts an HttpWebRequest created from a URL to IHttpWebRequest. It forwards credentials,
 * timeout, range and GetResponse, and wraps the response in HttpResponseProxy.
 */
using System;
using System.Net;

namespace CyvoTor.DownloadManager
{
    internal class HttpWebRequestProxy : IHttpWebRequest
    {
        private readonly HttpWebRequest _httpWebRequest;

        public HttpWebRequestProxy(string url)
        {
            _httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
            // A 3-second default; Downloader.StartDownload sets 10 seconds before sending.
            _httpWebRequest.Timeout = 3000;
        }

        public ICredentials Credentials
        {
            get { return _httpWebRequest.Credentials; }
            set { _httpWebRequest.Credentials = value; }
        }

        public Uri RequestUri
        {
            get { return _httpWebRequest.RequestUri; }
        }

        public IHttpWebResponse GetResponse()
        {
            return new HttpResponseProxy(_httpWebRequest.GetResponse());
        }

        public int Timeout
        {
            get { return _httpWebRequest.Timeout; }
            set { _httpWebRequest.Timeout = value; }
        }

        public void AddRange(int range)
        {
            // A single offset asks for the bytes from that position to the end; 0 asks for the
            // whole file.
            _httpWebRequest.AddRange(range);
        }
    }
}
