// Replacement of the lot-service host (the server the app's web services call), for the command
// line (Program) and for tests, which start it in-process.
using System;
using System.IO;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace LotManager.Server
{
    /// <summary>
    /// Starts the server on 127.0.0.1:
    /// <code>using RunningLotServer oServer = LotServer.Start(0, null); // 0 = a free port, null = data.json beside the assembly
    /// ObreRenervice.Host = oServer.Url;</code>
    /// </summary>
    public static class LotServer
    {
        /// <summary>
        /// data.json copied beside the server's assembly.
        /// </summary>
        public static string DefaultDataFile
        {
            get { return Path.Combine(Path.GetDirectoryName(typeof(LotServer).Assembly.Location) ?? AppContext.BaseDirectory, "data.json"); }
        }

        /// <summary>
        /// Seeds a new state from sDataFile (DefaultDataFile when null), listens on
        /// 127.0.0.1:iPort (0 picks a free port) and returns once it accepts requests.
        /// </summary>
        public static RunningLotServer Start(int iPort, string sDataFile)
        {
            ServerState oState = ServerState.Load(sDataFile ?? DefaultDataFile);

            WebApplicationBuilder oBuilder = WebApplication.CreateSlimBuilder(new WebApplicationOptions
            {
                ContentRootPath = AppContext.BaseDirectory
            });
            oBuilder.Logging.ClearProviders();
            oBuilder.WebHost.UseUrls("http://127.0.0.1:" + iPort);

            WebApplication oApp = oBuilder.Build();
            Endpoints.Map(oApp, oState);
            oApp.StartAsync().GetAwaiter().GetResult();

            int iBoundPort = new Uri(oApp.Urls.First()).Port;

            return new RunningLotServer(oApp, oState, iBoundPort);
        }
    }

    /// <summary>
    /// A started server: its port, its state (for assertions) and Stop.
    /// </summary>
    public sealed class RunningLotServer : IDisposable
    {
        private readonly WebApplication m_oApp;
        private bool m_bStopped;

        public int Port { get; }

        /// <summary>
        /// http://127.0.0.1:Port/ , the value for ObreRenervice.Host.
        /// </summary>
        public string Url { get { return "http://127.0.0.1:" + Port + "/"; } }

        public ServerState State { get; }


        internal RunningLotServer(WebApplication oApp, ServerState oState, int iPort)
        {
            m_oApp = oApp;
            State = oState;
            Port = iPort;
        }

        /// <summary>
        /// Blocks until the host is told to stop (Ctrl+C, SIGTERM or Stop).
        /// </summary>
        public void WaitForShutdown()
        {
            m_oApp.WaitForShutdown();
        }

        /// <summary>
        /// Stops listening; a second call does nothing.
        /// </summary>
        public void Stop()
        {
            if (m_bStopped)
            {
                return;
            }
            m_bStopped = true;

            m_oApp.StopAsync().GetAwaiter().GetResult();
            ((IDisposable)m_oApp).Dispose();
        }

        public void Dispose()
        {
            Stop();
        }
    }
}
