using System;
using System.Net;

namespace CyvoTor.DownloadManager
{
    /// <summary>
    /// Interface for HTTPWebRequest
    /// </summary>
    public interface IHttpWebRequest
    {
        /// <summary>
        /// Gets or sets credentials
        /// </summary>
        ICredentials Credentials { get; set; }

        /// <summary>
        /// Gets Request URI
        /// </summary>
        Uri RequestUri { get; }

        /// <summary>
        /// To Get response
        /// </summary>
        /// <returns>
        /// Returns response
        /// </returns>
        IHttpWebResponse GetResponse();

        /// <summary>
        /// Gets or sets Timeout
        /// </summary>
        int Timeout { get; set; }

        /// <summary>
        /// To add a range header
        /// </summary>
        /// <param name="range">
        /// range
        /// </param>
        void AddRange(int range);
    }
}
