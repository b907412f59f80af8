/*
 * Runs a scanner through claim, enable, a data event and close against the test UDM server,
 * checking the request lines sent and how the scan data and its type are decoded.
 */
using System.Text;
using System.Threading;
using BelleTor.UDM.Client;
using Microsoft.PointOfService;
using Xunit;

namespace P4DNUDMAdapter.Tests
{
    [Collection("udm")]
    public class ScannerTests
    {
        private readonly UdmServer server;

        public ScannerTests(UdmServer server)
        {
            this.server = server;
        }

        [Fact]
        public void ScanArrivesAsDataEventAndScanData()
        {
            UDMScanner scanner = new UDMScanner();
            int n = server.Open(scanner, "Scanner1");
            // Claiming and enabling each send one request, checked in order.
            scanner.Claim(1000);
            server.Expect(n, "claim 1000");
            scanner.DeviceEnabled = true;
            server.Expect(n, "setDeviceEnabled true");

            DataEventArgs data = null;
            ManualResetEvent arrived = new ManualResetEvent(false);
            scanner.DataEvent += (sender, e) => { data = e; arrived.Set(); };
            // Longer than the tests' latencyTime: an idle read is no lost connection.
            Thread.Sleep(700);
            // The scan data answer is UTF-8 text with upper-case escapes; the 104 that follows
            // reads as BarCodeSymbology.EanJan13.
            server.Input(n + " getScanData 0 \"01%2C%C3%A9\"");
            server.Input(n + " getScanDataType 0 104");
            server.Input("e d " + n + " 0");
            Assert.True(arrived.WaitOne(5000));
            Assert.Equal(0, data.Status);

            // Upper-case escapes decode: "01,é" as UTF-8 text gives its chars as bytes.
            Assert.Equal(new byte[] { (byte)'0', (byte)'1', (byte)',', 0xE9 }, scanner.ScanData);
            Assert.Equal(BarCodeSymbology.EanJan13, scanner.ScanDataType);

            scanner.Close();
            // Close sends close and then dispose for the instance before the state reads Closed.
            server.Expect(n, "close");
            server.Expect(n, "dispose");
            Assert.Equal(ControlState.Closed, scanner.State);
        }
    }
}
