/*
 * Drives the UDM service objects against the external test UDM server. Each test opens a device
 * through UdmServer, queues the server's answers with Input before the call that reads them, and
 * uses Expect to check the request line the server received. The tests cover how DirectIO and
 * statistics are encoded, whether devices share one connection or get one each, where settings are
 * loaded from and their fallbacks, that Close survives a long latency, and that a lost server
 * makes calls fail as closed until the device is reopened.
 */
using System;
using System.IO;
using System.Threading;
using BelleTor.UDM.Client;
using Microsoft.PointOfService;
using Xunit;

namespace P4DNUDMAdapter.Tests
{
    /// <summary>
    /// What all service objects share: DirectIO and statistics, the client strategies and their
    /// settings, disconnect and reconnect.
    /// </summary>
    [Collection("udm")]
    public class ClientTests
    {
        private readonly UdmServer server;

        public ClientTests(UdmServer server)
        {
            this.server = server;
        }

        /// <summary>
        /// Finds the server's open line for the instance and returns the connection number printed
        /// in its brackets, so two instances can be compared for sharing one connection.
        /// </summary>
        private int Connection(int instance)
        {
            return int.Parse(server.WaitFor("^\\[(\\d+)\\] " + instance + " open ").Groups[1].Value);
        }

        [Fact]
        public void DirectIOAndStatisticsTravel()
        {
            UDMScanner scanner = new UDMScanner();
            int n = server.Open(scanner, "Scanner2");
            // Queues the answer to the next directIO: result code 0, the int array 5,7,9, and a
            // string array holding "x,y" with its comma escaped as %2C.
            server.Input(n + " directIO 0 IA:5,7,9, SO:\"x%2Cy\",");
            DirectIOData result = scanner.DirectIO(3, 0, new[] { "Data:1,2", "abc" });
            // The "Data:" prefix turns the first string into the int array 1,2 and the rest go as
            // strings; on the way back, the first int 5 becomes result.Data and the array returns
            // as the first string "Data:5,7,9".
            server.Expect(n, "directIO 3 1,2, \"abc\",");
            Assert.Equal(5, result.Data);
            Assert.Equal(new[] { "Data:5,7,9", "x,y" }, (string[])result.Object);

            DirectIOEventArgs io = null;
            ManualResetEvent arrived = new ManualResetEvent(false);
            scanner.DirectIOEvent += (sender, e) => { io = e; arrived.Set(); };
            // A DirectIO event line: the instance, event number 4, data 8 and the escaped object.
            server.Input("e D " + n + " 4 8 \"a%2Cb\"");
            Assert.True(arrived.WaitOne(5000));
            Assert.Equal(4, io.EventNumber);
            Assert.Equal(8, io.Data);
            Assert.Equal("a,b", io.Object);

            server.Input(n + " retrieveStatistics 0 \"stats\"");
            Assert.Equal("stats", scanner.RetrieveStatistics(StatisticCategories.Manufacturer));
            // Each category travels as a prefix: Manufacturer as M_, Upos as U_, and All with
            // value 0 as =0; an undefined category throws PosControlException.
            server.Expect(n, "retrieveStatistics \"M_\"");
            scanner.ResetStatistics(StatisticCategories.Upos);
            server.Expect(n, "resetStatistics \"U_\"");
            scanner.UpdateStatistics(StatisticCategories.All, 0);
            server.Expect(n, "updateStatistics \"=0\"");
            Assert.Throws<PosControlException>(() => scanner.ResetStatistics((StatisticCategories)99));
            scanner.Close();
        }

        [Fact]
        public void SingletonSharesOneConnectionAndRaisesEventsOnTheirInstance()
        {
            UDMScanner scanner = new UDMScanner();
            UDMMSR msr = new UDMMSR();
            int s = server.Open(scanner, "Scanner3");
            int m = server.Open(msr, "Msr3");
            Assert.Equal(Connection(s), Connection(m));

            ManualResetEvent scanned = new ManualResetEvent(false);
            bool msrData = false;
            scanner.DataEvent += (sender, e) => scanned.Set();
            msr.DataEvent += (sender, e) => msrData = true;
            server.Input("e d " + s + " 0");
            Assert.True(scanned.WaitOne(5000));
            // Leaves time for a wrongly routed data event to reach the MSR handler before checking
            // that it was not raised.
            Thread.Sleep(200);
            Assert.False(msrData);
            scanner.Close();
            msr.Close();
        }

        [Fact]
        public void SettingsComeFromBesideTheAssembly()
        {
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.CONFIG_FILE_NAME);
            string saved = File.ReadAllText(file);
            string workingFolder = Directory.GetCurrentDirectory();
            try
            {
                // A different working folder shows that the settings file is read beside the
                // assembly, not from the current directory.
                Directory.SetCurrentDirectory(Path.GetTempPath());
                File.WriteAllText(file, "<P4DNUDMAdapter port=\"x\" latencyTime=\"150\" reconnectTimeout=\"\" />");
                Configuration config = new Configuration();
                ConfigurationManager.LoadConfig(config);
                Assert.Equal(150, config.LatencyTime);
                // An unparsable port falls back to 1131 and an empty reconnectTimeout to 3000,
                // while latencyTime 150 is read as given.
                Assert.Equal(1131, config.Port);
                Assert.Equal(3000, config.ReconnectTimeout);

                // Replacing Singleton with OnePerCategory gives each device category its own
                // connection, so the scanner and the MSR get different numbers.
                File.WriteAllText(file, saved.Replace("\"Singleton\"", "\"OnePerCategory\""));
                ConfigurationManager.LoadConfig(ConfigurationManager.Configuration);
                UDMScanner scanner = new UDMScanner();
                UDMMSR msr = new UDMMSR();
                int s = server.Open(scanner, "Scanner4");
                int m = server.Open(msr, "Msr4");
                Assert.NotEqual(Connection(s), Connection(m));
                scanner.Close();
                msr.Close();
                server.Expect(m, "dispose");
            }
            finally
            {
                // Restores the settings file and reloads it, so the other tests in the shared
                // collection see the original configuration.
                File.WriteAllText(file, saved);
                ConfigurationManager.LoadConfig(ConfigurationManager.Configuration);
                Directory.SetCurrentDirectory(workingFolder);
            }
        }

        [Fact]
        public void CloseOutlastsALatencyLongerThanTheWorkersJoin()
        {
            object threadEnd = null;
            UnhandledExceptionEventHandler unhandled = (sender, e) => threadEnd = e.ExceptionObject;
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.CONFIG_FILE_NAME);
            string saved = File.ReadAllText(file);
            try
            {
                // A 3000 ms latency, longer than the join of the client's workers, checks that
                // Close still ends in the Closed state with no thread ending in an unhandled
                // exception.
                File.WriteAllText(file, saved.Replace("latencyTime=\"200\"", "latencyTime=\"3000\""));
                ConfigurationManager.LoadConfig(ConfigurationManager.Configuration);
                Assert.Equal(3000, ConfigurationManager.Configuration.LatencyTime);
                UDMCashDrawer drawer = new UDMCashDrawer();
                int n = server.Open(drawer, "Drawer10");
                // The test host, unlike an application, outlives an exception that ends a thread.
                AppDomain.CurrentDomain.UnhandledException += unhandled;
                drawer.Close();
                server.Expect(n, "dispose");
                Assert.Equal(ControlState.Closed, drawer.State);
                Assert.Null(threadEnd);
            }
            finally
            {
                AppDomain.CurrentDomain.UnhandledException -= unhandled;
                File.WriteAllText(file, saved);
                ConfigurationManager.LoadConfig(ConfigurationManager.Configuration);
            }
        }

        [Fact]
        public void DisconnectClosesCallsUntilReopenedOnTheServerBack()
        {
            UDMCashDrawer drawer = new UDMCashDrawer();
            server.Open(drawer, "Drawer9");
            server.Stop();
            try
            {
                // After the server is killed, the drawer is expected to reach Idle; reading State
                // may throw while the connection is being lost, which counts as not there yet.
                Assert.True(SpinWait.SpinUntil(() =>
                {
                    try { return drawer.State == ControlState.Idle; }
                    catch (PosControlException) { return false; }
                }, 5000));
                PosControlException closed = Assert.Throws<PosControlException>(() => drawer.DrawerOpened);
                Assert.Equal(ErrorCode.Closed, closed.ErrorCode);
                // Calls on the dropped connection fail as Closed, with int.MaxValue as the
                // extended code.
                Assert.Equal(int.MaxValue, closed.ErrorCodeExtended);
                drawer.Close();
                // Nothing listens on the configured port.
                Assert.Throws<PosControlException>(() => drawer.Open());
            }
            finally
            {
                server.Start();
            }
            // Once the server is back, the same instance opens again and answers normally.
            int n = server.Open(drawer, "Drawer9");
            server.Input(n + " getDrawerOpened 0 true");
            Assert.True(drawer.DrawerOpened);
            drawer.Close();
            server.Expect(n, "dispose");
        }
    }
}
