/*
 * Wraps a Stream as IStream and forwards Read and Close unchanged, so the downloader's reads can
 * be replaced by scripted streams.
 */
using System.IO;

namespace CyvoTor.DownloadManager
{
    internal sealed class StreamProxy : IStream
    {
        private readonly Stream _stream;

        public StreamProxy(Stream stream)
        {
            _stream = stream;
        }

        public int Read(byte[] buffer, int offset, int count)
        {
            return _stream.Read(buffer, offset, count);
        }

        public void Close()
        {
            _stream.Close();
        }
    }
}
