// Stand-in for the update server at http://www.updates.example/, which can't be reached here.
// It serves the files of one folder over HTTP for any host: runs point the code's host at it
// with http_proxy=http://127.0.0.1:PORT (tests set WebRequest.DefaultWebProxy).
using System;
using System.IO;
using System.Net;
using System.Threading;

namespace CyvoTor.Stubs
{
    /// <summary>
    /// Serves PAD files and setup files from a folder by the request's path.
    /// </summary>
    public sealed class UpdateServer : IDisposable
    {
        private readonly string _folder;
        private readonly HttpListener _listener = new HttpListener();

        public UpdateServer(string folder, int port)
        {
            _folder = folder;
            _listener.Prefixes.Add(string.Format("http://*:{0}/", port));
            _listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        public static void Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.WriteLine("Usage: UpdateServer.exe FOLDER PORT");
                Environment.Exit(2);
            }

            using (new UpdateServer(args[0], int.Parse(args[1])))
            {
                Console.WriteLine("Serving {0} on port {1}; Ctrl+C stops.", args[0], args[1]);
                Thread.Sleep(Timeout.Infinite);
            }
        }

        private void Listen()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return; // stopped
                }

                ThreadPool.QueueUserWorkItem(state => Respond(context));
            }
        }

        private void Respond(HttpListenerContext context)
        {
            var response = context.Response;
            // Only the last path segment names the file, so any folders in the request, and the
            // host, are ignored.
            var path = Path.Combine(_folder, Path.GetFileName(context.Request.Url.AbsolutePath));
            try
            {
                if (!File.Exists(path))
                {
                    response.StatusCode = 404;
                    return;
                }

                var bytes = File.ReadAllBytes(path);
                var start = 0;
                var range = context.Request.Headers["Range"];
                if (range != null && range.StartsWith("bytes="))
                {
                    // Only the first number of a Range header is used and the reply always runs to
                    // the end of the file, unlike a full HTTP server, which honours the end the
                    // request gives.
                    start = Math.Min(int.Parse(range.Substring(6).Split('-')[0]), bytes.Length);
                    response.StatusCode = 206;
                    response.AddHeader("Content-Range",
                                       string.Format("bytes {0}-{1}/{2}", start, bytes.Length - 1, bytes.Length));
                }

                response.ContentLength64 = bytes.Length - start;
                response.OutputStream.Write(bytes, start, bytes.Length - start);
            }
            catch (Exception exception)
            {
                Console.Error.WriteLine("{0}: {1}", path, exception.Message); // the client went away
            }
            finally
            {
                response.Close();
            }
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}
