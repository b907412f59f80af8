/*
 * Tests the output service objects against the test UDM server. Each command is checked as the
 * request line the server received, getter answers are queued with Input before the read, and
 * output-complete and status events are typed as event lines. Text is sent percent-escaped as
 * UTF-8, and enumeration values are sent as their numeric codes.
 */
using System.Linq;
using System.Threading;
using BelleTor.UDM.Client;
using Microsoft.PointOfService;
using Xunit;

namespace P4DNUDMAdapter.Tests
{
    [Collection("udm")]
    public class OutputDeviceTests
    {
        private readonly UdmServer server;

        public OutputDeviceTests(UdmServer server)
        {
            this.server = server;
        }

        [Fact]
        public void PosPrinterPrintsSetsAndCompletesOutput()
        {
            UDMPOSPrinter printer = new UDMPOSPrinter();
            int n = server.Open(printer, "Printer1");
            try
            {
                printer.PrintNormal(PrinterStation.Receipt, "Total: 1,50 €\n");
                // Receipt is station 2; the space, comma, euro sign and newline go as %20, %2C,
                // %E2%82%AC and %0A.
                server.Expect(n, "printNormal 2 \"Total:%201%2C50%20%E2%82%AC%0A\"");
                printer.RecLineChars = 42;
                server.Expect(n, "setRecLineChars 42");
                Assert.Equal(42, printer.RecLineChars);

                OutputCompleteEventArgs output = null;
                ManualResetEvent arrived = new ManualResetEvent(false);
                printer.OutputCompleteEvent += (sender, e) => { output = e; arrived.Set(); };
                // An output-complete event line: "e o", the instance and output id 17.
                server.Input("e o " + n + " 17");
                Assert.True(arrived.WaitOne(5000));
                Assert.Equal(17, output.OutputId);
            }
            finally
            {
                printer.Close();
            }
        }

        [Fact]
        public void CashDrawerOpensAndReportsItsStatus()
        {
            UDMCashDrawer drawer = new UDMCashDrawer();
            int n = server.Open(drawer, "Drawer1");
            try
            {
                drawer.OpenDrawer();
                server.Expect(n, "openDrawer");
                server.Input(n + " getDrawerOpened 0 true");
                Assert.True(drawer.DrawerOpened);

                StatusUpdateEventArgs status = null;
                ManualResetEvent arrived = new ManualResetEvent(false);
                drawer.StatusUpdateEvent += (sender, e) => { status = e; arrived.Set(); };
                server.Input("e s " + n + " 1");
                Assert.True(arrived.WaitOne(5000));
                // The status from the event line, 1, arrives unchanged in the event args.
                Assert.Equal(1, status.Status);
            }
            finally
            {
                drawer.Close();
            }
        }

        [Fact]
        public void LineDisplayShowsTextAndReadsItsLists()
        {
            UDMLineDisplay display = new UDMLineDisplay();
            int n = server.Open(display, "Display1");
            try
            {
                display.DisplayText("Total 1,50 €", DisplayTextMode.Reverse);
                // Reverse travels as 2, after the escaped text.
                server.Expect(n, "displayText \"Total%201%2C50%20%E2%82%AC\" 2");
                server.Input(n + " getScreenModeList 0 \"2x20%2C4x40\"");
                // The glyph list is hex ranges split at escaped commas: 0141-017F, e0-ff in lower
                // case, and the single code 61, which gives the one-character range a to a.
                server.Input(n + " getCustomGlyphList 0 \"0141%2D017F%2Ce0%2Dff%2C61\"");
                // Each screen mode is parsed into rows and columns, here 2x20 and 4x40.
                Assert.Equal(new[] { "2x20", "4x40" }, display.ScreenModeList.Select(mode => mode.Rows + "x" + mode.Columns));
                Assert.Equal(new[] { new RangeOfCharacters('\u0141', '\u017F'), new RangeOfCharacters('\u00E0', '\u00FF'), new RangeOfCharacters('a', 'a') }, display.CustomGlyphList);
            }
            finally
            {
                display.Close();
            }
        }

        [Fact]
        public void ToneIndicatorSoundsAndKeepsItsPitch()
        {
            UDMToneIndicator tone = new UDMToneIndicator();
            int n = server.Open(tone, "Tone1");
            try
            {
                tone.Sound(3, 500);
                // Sound sends its two numbers in call order.
                server.Expect(n, "sound 3 500");
                tone.Tone1Pitch = 440;
                server.Expect(n, "setTone1Pitch 440");
                Assert.Equal(440, tone.Tone1Pitch);
            }
            finally
            {
                tone.Close();
            }
        }

        [Fact]
        public void BeltMovesAndReportsMotionStatus()
        {
            UDMBelt belt = new UDMBelt();
            int n = server.Open(belt, "Belt1");
            try
            {
                belt.MoveForward(2);
                server.Expect(n, "moveForward 2");
                server.Input(n + " getMotionStatus 0 5");
                // Motion status 5 reads as BeltMotionStatus.MotorFault.
                Assert.Equal(BeltMotionStatus.MotorFault, belt.MotionStatus);
            }
            finally
            {
                belt.Close();
            }
        }
    }
}
