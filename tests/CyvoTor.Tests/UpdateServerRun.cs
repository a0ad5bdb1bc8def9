/*
 * Gives each test a throwaway folder served on a free local port, with the process-wide default
 * web proxy routed there until Dispose restores it. Tests add setup and version files after
 * construction.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using CyvoTor.Stubs;
using Xunit;

// Forms, the registry and WebRequest.DefaultWebProxy are shared by the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CyvoTor.Tests
{
    /// <summary>
    /// Serves a temporary folder through the update-server stand-in, with the default proxy
    /// pointed at it, so that http://www.updates.example/ reaches it.
    /// </summary>
    internal sealed class UpdateServerRun : IDisposable
    {
        public readonly string Folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        private readonly UpdateServer _server;
        private readonly IWebProxy _previousProxy = WebRequest.DefaultWebProxy;

        public UpdateServerRun()
        {
            Directory.CreateDirectory(Folder);
            // Port 0 makes the OS pick a free loopback port; stopping the listener frees it for
            // the server.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            _server = new UpdateServer(Folder, port);
            WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", port);
        }

        public byte[] AddSetup(string name, int size)
        {
            var bytes = new byte[size];
            // Seeding with the size makes the content repeatable: equal sizes give identical
            // bytes.
            new Random(size).NextBytes(bytes);
            File.WriteAllBytes(Path.Combine(Folder, name), bytes);
            return bytes;
        }

        public void AddPad(string shortName, string version)
        {
            // For example, AddPad("app", "2.1") writes app.xml holding version 2.1.
            File.WriteAllText(Path.Combine(Folder, shortName + ".xml"),
                              "<XML_DIZ_INFO><Program_Info><Program_Version>" + version +
                              "</Program_Version></Program_Info></XML_DIZ_INFO>");
        }

        public void Dispose()
        {
            // The proxy captured at construction is restored first, so later tests see the
            // original.
            WebRequest.DefaultWebProxy = _previousProxy;
            _server.Dispose();
            Directory.Delete(Folder, true);
        }
    }
}
