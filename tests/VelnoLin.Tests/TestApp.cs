/*
 * Starts the app for each test on this process's platform. The first call also starts the EFA
 * server assembly on a free loopback port and waits for it to accept connections. Every later call
 * reuses the same server URL and data folder. Tap finds a numbered target by its printed text,
 * which lets tests navigate screens without knowing the numbers.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using PlatformHost;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VelnoLin.Tests
{
    /// <summary>Starts VelnoLin on the stand-in platform against the server stand-in (started once, on a free port).</summary>
    public static class TestApp
    {
        /// <summary>
        /// Null until the first Start; it doubles as the flag that the server and data folder are
        /// already set up.
        /// </summary>
        private static string _serverUrl;

        public static Host Start()
        {
            if (_serverUrl == null)
            {
                // Binding to port 0 lets the system pick a free port. The listener is stopped so
                // the server can bind that port itself.
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                // The server runs its entry point with the port as its only argument. Its thread
                // is a background thread, so it does not keep the test process alive.
                new Thread(() => Assembly.Load("EfaServer").EntryPoint.Invoke(null, new object[] { new[] { port.ToString() } })) { IsBackground = true }.Start();
                WaitForPort(port);
                _serverUrl = "http://127.0.0.1:" + port;
                // Each test process gets its own data folder, named after its process id, shared
                // by all its tests.
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Path.GetTempPath(), "velnolin-tests-" + Environment.ProcessId));
            }
            // Set on every Start, so each new App reads the server URL from the environment.
            Environment.SetEnvironmentVariable("VELNOLIN_SERVER_URL", _serverUrl);
            Platform.Install();
            var host = new Host(new App());
            host.Screen();
            return host;
        }

        private static void WaitForPort(int port)
        {
            // Tries up to 100 times, 100 ms apart, about ten seconds in all, and returns without
            // error if the port never opens.
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    new TcpClient("127.0.0.1", port).Dispose();
                    return;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
        }

        /// <summary>Taps the target whose printed lines first hold the text and returns the new screen.</summary>
        public static string Tap(Host host, string screen, string text)
        {
            string target = null;
            foreach (string line in screen.Split('\n'))
            {
                Match number = Regex.Match(line, @"^\[(\d+)\] ");
                // Lines without a number belong to the last numbered target. For example, in "[4]
                // 14 Harbour" followed by "Cancelled", the text "Cancelled" taps 4. A match before
                // any numbered line runs "tap " with no number.
                target = number.Success ? number.Groups[1].Value : target;
                if (line.Contains(text))
                {
                    return host.Run("tap " + target);
                }
            }
            throw new InvalidOperationException("not on the screen: " + text);
        }
    }
}
