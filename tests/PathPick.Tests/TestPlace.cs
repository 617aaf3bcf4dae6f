using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using PathPickStandIn;
using Xunit;

// The program keeps its state in process-wide places (environment, Lang): one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PathPick.Tests
{
    // A fresh data folder (PATHPICK_DATA_DIR, as App does for --uicheck) and, on demand, the stand-in servers.
    internal static class TestPlace
    {
        public static string NewDataDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "PathPick_test_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // The variable is process-wide, which is why tests run one at a time.
            Environment.SetEnvironmentVariable("PATHPICK_DATA_DIR", dir);
            // Resets the language a previous test may have left set.
            PathPick.Localization.Lang.Initialize("en-US");
            return dir;
        }

        public static int FreePort()
        {
            // Port 0 lets the system pick a free port. The listener is stopped at once so the
            // caller can bind it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        // The stand-in on a free port, serving `folder`; both URLs point at it.
        public static StandInServer StartStandIn(string folder)
        {
            int port = FreePort();
            var server = new StandInServer(port, folder);
            // The license and update URLs both point at the same local server.
            Environment.SetEnvironmentVariable("PATHPICK_LICENSE_URL", "http://127.0.0.1:" + port + "/api/license");
            Environment.SetEnvironmentVariable("PATHPICK_UPDATES_URL", "http://127.0.0.1:" + port + "/updates.json");
            return server;
        }

        // Both URLs at a port where nothing listens.
        public static void PointAtNoServer()
        {
            // Nothing is started on this port, so both requests fail to connect. This also
            // overwrites URLs left by an earlier StartStandIn.
            int port = FreePort();
            Environment.SetEnvironmentVariable("PATHPICK_LICENSE_URL", "http://127.0.0.1:" + port + "/api/license");
            Environment.SetEnvironmentVariable("PATHPICK_UPDATES_URL", "http://127.0.0.1:" + port + "/updates.json");
        }
    }
}
