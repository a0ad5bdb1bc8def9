/*
 * Downloads one file from an HTTP request into DownloadPath in 2 KB chunks and reports through
 * three events: StateChanged, FileInformationArrivedEvent with the name and formatted size, and
 * DownloadProgressChanged once per chunk. StartDownload runs the whole transfer on the calling
 * thread. A one-second timer, created only by the internal constructor, keeps an average transfer
 * rate that the progress event reports. Network and I/O failures go to EvaluateException, which
 * either ends with a Failed state or calls StartDownload again, resuming through _resumeBuffer
 * from the bytes already written. Waits and retries share the _retryCount budget, and StopDownload
 * ends a running loop by closing the shared file stream.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Threading;
using System.Timers;

namespace CyvoTor.DownloadManager
{
    /// <summary>
    /// Downloads files over HTTP.
    /// </summary>
    public sealed class Downloader : IDownloader
    {
        private readonly IFileSystemUtilities _fileSystemUtilities;
        /// <summary>
        /// Retry budget shared by reconnect attempts in EvaluateException and network waits in
        /// IsNetworkAvailable. The public constructor starts it at 1, which allows two more tries;
        /// the internal constructor leaves it at 0, which allows three.
        /// </summary>
        private int _retryCount;
        /// <summary>
        /// Byte offset for the next request. With 0, the whole file is requested and a new local
        /// file is created. With a positive value, the rest is requested from that offset and
        /// appended to the partial file.
        /// </summary>
        private int _resumeBuffer;

        /// <summary>
        /// The file being written. The timer callback and StopDownload use it too, and it is null
        /// before the first download and after a stop.
        /// </summary>
        private FileStream _fileStream;
        /// <summary>
        /// Created only by the internal constructor, so every use below checks it for null.
        /// </summary>
        private readonly System.Timers.Timer _tmrElapsedTime;
        /// <summary>
        /// Seconds counted by the timer; the transfer rate is the file length averaged over this
        /// span.
        /// </summary>
        private int _totalSeconds;
        private int _transferRate;
        private const long ERROR_HANDLE_DISK_FULL = 0x27L;
        private const long ERROR_DISK_FULL = 0x70L;
        private EventHandler<FileInformationEventArgs> _fileSizeArrived;
        private EventHandler<DownloadProgressChangedEventArgs> _downloadProgressChanged;
        private EventHandler<StateChangedEventArgs> _stateChanged;
        public string DownloadPath { get; set; }

        public DownloaderState State { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="Downloader"/> class.
        /// This constructor is used when unit testing.
        /// </summary>
        /// <param name="fileSystemUtilities">The file system utilities.</param>
        public Downloader(IFileSystemUtilities fileSystemUtilities)
        {
            _fileSystemUtilities = fileSystemUtilities;
            _retryCount = 1;
            _resumeBuffer = 0;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Downloader"/> class.
        /// </summary>
        internal Downloader()
        {
            _fileSystemUtilities = new FileSystemUtilities();
            // Ticks once a second. System.Timers.Timer raises Elapsed on a thread-pool thread, so
            // TmrElapsedTimeTick runs alongside the download loop.
            _tmrElapsedTime = new System.Timers.Timer { Interval = 1000 };
            _tmrElapsedTime.Elapsed += TmrElapsedTimeTick;
        }

        /// <summary>
        /// Handles the timer tick and calculate the desired values.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void TmrElapsedTimeTick(object sender, System.Timers.ElapsedEventArgs e)
        {
            _totalSeconds++;

            if (_fileStream != null && _fileStream.CanWrite)
            {
                // Average rate in KB per second, rounded and then truncated to int. A file of
                // 3,145,728 bytes after 4 ticks gives 3072 / 4 = 768, shown later as 768 KB/sec.
                _transferRate = (int)Math.Round((double)_fileSystemUtilities.GetLength(_fileStream) / 1024 / _totalSeconds, 2);
            }
        }

        /// <summary>
        /// Starts the download.
        /// </summary>
        /// <param name="httpWebRequest">The HTTP web request.</param>
        public void StartDownload(IHttpWebRequest httpWebRequest)
        {
            if (httpWebRequest == null)
            {
                throw new ArgumentNullException("httpWebRequest");
            }

            // Ten seconds replaces the 3-second timeout that HttpWebRequestProxy sets at
            // construction. A timeout is reported as NetworkNotAvailable without a retry.
            httpWebRequest.Timeout = 10000;

            // Requests the bytes from _resumeBuffer to the end, so a retry after a partial write
            // continues where the file stopped. With 0 the whole file is requested.
            httpWebRequest.AddRange(_resumeBuffer);
            httpWebRequest.Credentials = CredentialCache.DefaultCredentials;

            IHttpWebResponse httpWebResponse;

            try
            {
                // A WebException here comes before any bytes are written. It goes to
                // EvaluateException, which may call StartDownload again with the same request;
                // other exceptions propagate to the caller.
                httpWebResponse = httpWebRequest.GetResponse();
            }
            catch (WebException webException)
            {
                EvaluateException(httpWebRequest, webException);
                return;
            }

            if (_tmrElapsedTime != null)
            {
                _tmrElapsedTime.Start();
            }

            // Downloading is raised before the file size and before the response stream or local
            // file is known to be usable, so listeners can see Downloading followed directly by
            // Failed.
            RaiseStateChangedEvent(DownloaderState.Downloading);

            // ContentLength is -1 when the response gives no length. The size is then formatted as
            // -1 Bytes and progress stays at 0.
            var totalFileSize = httpWebResponse.ContentLength;
            RaiseFileSizeArrivedEvent(GetFileName(httpWebRequest), _fileSystemUtilities.GetFormattedBytes(totalFileSize));
            var stream = httpWebResponse.GetResponseStream();

            // A missing response stream is reported as a network failure, with no retry.
            if (stream == null)
            {
                if (_tmrElapsedTime != null)
                {
                    _tmrElapsedTime.Stop();
                }

                RaiseStateChangedEvent(DownloaderState.Failed, FailedReason.NetworkNotAvailable);
                return;
            }

            try
            {
                // The local name is the last segment of the request path, placed in DownloadPath.
                // Append keeps the bytes of an earlier partial attempt.
                _fileStream = _fileSystemUtilities.CreateFileStream(
                    Path.Combine(DownloadPath, GetFileName(httpWebRequest)),
                    _resumeBuffer != 0 ? FileMode.Append : FileMode.Create,
                    FileAccess.Write);
            }
            catch (Exception)
            {
                // Any failure to open the local file ends the run as Failed with no reason and no
                // retry. The response stream is closed here because the finally below does not
                // cover this block.
                if (_tmrElapsedTime != null)
                {
                    _tmrElapsedTime.Stop();
                }

                stream.Close();
                RaiseStateChangedEvent(DownloaderState.Failed, FailedReason.None);
                return;
            }

            try
            {
                var buffer = new byte[2048];
                int byteCount;

                // Read returns 0 only at the end of the response stream, which ends the loop; each
                // chunk is at most 2048 bytes.
                while ((byteCount = stream.Read(buffer, 0, buffer.Length)) != 0)
                {
                    _fileSystemUtilities.Write(_fileStream, buffer, 0, byteCount);
                    // The length of the file on disk is the running total. After a resume it also
                    // includes bytes from earlier attempts.
                    var totalBytesDownloaded = _fileSystemUtilities.GetLength(_fileStream);
                    var totalBytes = _fileSystemUtilities.GetFormattedBytes(totalBytesDownloaded);
                    // Decimal division keeps the fraction: 524,288 of 2,097,152 bytes gives 0.25 ×
                    // 100 = 25. Without a known positive size the value is 0.
                    var progressPercentage = totalFileSize > 0 ? Convert.ToInt32((totalBytesDownloaded / totalFileSize) * 100) : 0;

                    RaiseDownloadProgressChangedEvent(totalBytes, progressPercentage.ToString(CultureInfo.InvariantCulture),
                                                     _fileSystemUtilities.GetTransferSpeed(_transferRate));
                }
            }
            catch (WebException webException)
            {
                // The file length becomes the resume offset before the stream is closed, so a
                // retry requests only the missing bytes.
                _resumeBuffer = (int)_fileSystemUtilities.GetLength(_fileStream);
                _fileSystemUtilities.CloseFileStream(_fileStream);
                EvaluateException(httpWebRequest, webException);
                return;
            }
            catch (IOException ioException)
            {
                // Keeps the low 16 bits of the HRESULT, where the Win32 error code sits, to
                // compare with the two disk-full codes.
                long hResult = Marshal.GetHRForException(ioException) & 0xFFFFL;

                // A full disk fails at once with LowDiskSpace. No resume offset is kept and no
                // retry is made.
                if (hResult == ERROR_HANDLE_DISK_FULL || hResult == ERROR_DISK_FULL)
                {
                    if (_tmrElapsedTime != null)
                    {
                        _tmrElapsedTime.Stop();
                    }

                    _fileSystemUtilities.CloseFileStream(_fileStream);
                    RaiseStateChangedEvent(DownloaderState.Failed, FailedReason.LowDiskSpace);
                    return;
                }
                // Other I/O errors are handled like network errors: the offset is stored and
                // EvaluateException decides on a retry.
                _resumeBuffer = (int)_fileSystemUtilities.GetLength(_fileStream);
                _fileSystemUtilities.CloseFileStream(_fileStream);
                EvaluateException(httpWebRequest, ioException);
                return;
            }
            catch (Exception) when (_fileStream?.CanWrite != true)
            {
                // StopDownload closed the file stream while the loop was writing: the download ends here.
                if (_tmrElapsedTime != null)
                {
                    _tmrElapsedTime.Stop();
                }

                // No state event is raised for a stop. The filter also matches the null that
                // StopDownload leaves in _fileStream; any other exception while the file is still
                // writable leaves this method.
                return;
            }
            finally
            {
                // Runs on every exit from the read loop, including the returns in the catches
                // above, so the response stream is closed once the loop has started.
                stream.Close();
            }

            if (_tmrElapsedTime != null)
            {
                _tmrElapsedTime.Stop();
            }

            // The file is closed before Completed is raised, so handlers see the finished file.
            _fileSystemUtilities.CloseFileStream(_fileStream);

            RaiseStateChangedEvent(DownloaderState.Completed);
        }

        /// <summary>
        /// Stops the download.
        /// </summary>
        public void StopDownload()
        {
            // Closing the file makes the next write or length call in the running loop throw.
            // Setting the field to null lets the filtered catch treat that as a stop, and
            // CloseFileStream ignores null on repeated stops.
            _fileSystemUtilities.CloseFileStream(_fileStream);
            _fileStream = null;
        }

        /// <summary>
        /// Decides how a failed request or transfer ends. A timeout or no network gives Failed with
        /// NetworkNotAvailable, a remaining retry restarts the download, and otherwise the result
        /// is Failed with CouldNotGetResponse.
        /// </summary>
        private void EvaluateException(IHttpWebRequest httpWebRequest, Exception exception)
        {
            var isExceptionTimeoutException = (exception as WebException)?.Status == WebExceptionStatus.Timeout;

            // For a timeout IsNetworkAvailable is not called, so there is neither a 5-second wait
            // nor a retry.
            if (isExceptionTimeoutException || !IsNetworkAvailable())
            {
                if (_tmrElapsedTime != null)
                {
                    _tmrElapsedTime.Stop();
                }

                RaiseStateChangedEvent(DownloaderState.Failed, FailedReason.NetworkNotAvailable);
            }
            else if (CanRetryConnection())
            {
                // The retry recurses with the same request and the current _resumeBuffer. Each
                // level uses one unit of _retryCount, which bounds the depth.
                StartDownload(httpWebRequest);
            }
            else
            {
                if (_tmrElapsedTime != null)
                {
                    _tmrElapsedTime.Stop();
                }

                RaiseStateChangedEvent(DownloaderState.Failed, FailedReason.CouldNotGetResponse);
            }
        }

        /// <summary>
        /// Returns true at once if a network is up. Otherwise it waits 5 seconds and checks again
        /// through RetryConnection, which calls back here, until the network appears or
        /// CanRetryConnection refuses.
        /// </summary>
        private bool IsNetworkAvailable()
        {
            if (_fileSystemUtilities.IsNetworkAvailable())
            {
                return true;
            }

            return CanRetryConnection() && RetryConnection();
        }

        private bool CanRetryConnection()
        {
            // Starting from 1, successive calls return true, true, then false. The count then
            // resets to 0, so the next failure cycle gets three tries.
            if (_retryCount < 3)
            {
                _retryCount++;
                return true;
            }

            _retryCount = 0;
            return false;
        }

        /// <summary>
        /// Retries the connection.
        /// </summary>
        /// <returns><c>true</c> if a network connection is available; otherwise, <c>false</c>.</returns>
        private bool RetryConnection()
        {
            Thread.Sleep(5000);
            return IsNetworkAvailable();
        }

        private static string GetFileName(IHttpWebRequest httpWebRequest)
        {
            // AbsolutePath excludes the query, so a request for /files/setup.exe?x=1 gives
            // setup.exe.
            return Path.GetFileName(httpWebRequest.RequestUri.AbsolutePath);
        }

        #region FileSizeArrived event

        /// <summary>
        /// Guards the delegate field during add, remove and raise; handlers run while this lock is
        /// held.
        /// </summary>
        private readonly object _fileSizeArrivedLock = new object();

        /// <summary>
        /// Event raised after the size of the file to be downloaded is know.
        /// </summary>
        public event EventHandler<FileInformationEventArgs> FileInformationArrivedEvent
        {
            add
            {
                if (_fileSizeArrivedLock != null)
                {
                    lock (_fileSizeArrivedLock)
                    {
                        _fileSizeArrived += value;
                    }
                }
            }
            remove
            {
                if (_fileSizeArrivedLock != null)
                {
                    lock (_fileSizeArrivedLock)
                    {
                        _fileSizeArrived -= value;
                    }
                }
            }
        }

        /// <summary>
        /// Raise the <see cref="FileInformationArrivedEvent"/>.
        /// </summary>
        /// <param name="fileName">The name of the file.</param>
        /// <param name="fileSize">The size of the file.</param>
        private void RaiseFileSizeArrivedEvent(string fileName, string fileSize)
        {
            if (_fileSizeArrivedLock != null)
            {
                lock (_fileSizeArrivedLock)
                {
                    if (_fileSizeArrived != null)
                    {
                        _fileSizeArrived(
                          this, new FileInformationEventArgs(fileName, fileSize));
                    }
                }
            }
        }

        #endregion FileSizeArrived event

        #region DownloadProgressChanged event

        private readonly object _downloadProgressChangedLock = new object();

        /// <summary>
        /// Event raised when a download in progress.
        /// </summary>
        public event EventHandler<DownloadProgressChangedEventArgs> DownloadProgressChanged
        {
            add
            {
                if (_downloadProgressChangedLock != null)
                {
                    lock (_downloadProgressChangedLock)
                    {
                        _downloadProgressChanged += value;
                    }
                }
            }
            remove
            {
                if (_downloadProgressChangedLock != null)
                {
                    lock (_downloadProgressChangedLock)
                    {
                        _downloadProgressChanged -= value;
                    }
                }
            }
        }

        /// <summary>
        /// Raise the <see cref="DownloadProgressChanged"/>.
        /// </summary>
        /// <param name="totalBytesDownloaded">The total bytes downloaded.</param>
        /// <param name="progressPercentage">The progress percentage.</param>
        /// <param name="transferRate"></param>
        private void RaiseDownloadProgressChangedEvent(string totalBytesDownloaded, string progressPercentage,
                                                      string transferRate)
        {
            if (_downloadProgressChangedLock != null)
            {
                lock (_downloadProgressChangedLock)
                {
                    if (_downloadProgressChanged != null)
                    {
                        _downloadProgressChanged(
                          this, new DownloadProgressChangedEventArgs(totalBytesDownloaded, progressPercentage, transferRate));
                    }
                }
            }
        }

        #endregion DownloadProgressChanged event

        #region StateChanged event

        private readonly object _stateChangedLock = new object();

        /// <summary>
        /// Event raised when the state of the <see cref="IDownloader"/> changed.
        /// </summary>
        public event EventHandler<StateChangedEventArgs> StateChanged
        {
            add
            {
                if (_stateChangedLock != null)
                {
                    lock (_stateChangedLock)
                    {
                        _stateChanged += value;
                    }
                }
            }
            remove
            {
                if (_stateChangedLock != null)
                {
                    lock (_stateChangedLock)
                    {
                        _stateChanged -= value;
                    }
                }
            }
        }

        /// <summary>
        /// Raise the <see cref="StateChanged"/>.
        /// </summary>
        /// <param name="downloadState">State of the download.</param>
        /// <param name="failedReason">The failed reason.</param>
        private void RaiseStateChangedEvent(DownloaderState downloadState, FailedReason failedReason = FailedReason.None)
        {
            if (_stateChangedLock != null)
            {
                lock (_stateChangedLock)
                {
                    if (_stateChanged != null)
                    {
                        _stateChanged(
                          this, new StateChangedEventArgs(downloadState, failedReason));
                    }

                    // State is set after the handlers run, so inside a StateChanged handler State
                    // still holds the previous value.
                    State = downloadState;
                }
            }
        }

        #endregion StateChanged event
    }
}
