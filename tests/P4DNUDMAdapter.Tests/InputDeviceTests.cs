/*
 * Tests the input service objects against the test UDM server. Getter answers are queued with
 * Input before the call or event that reads them, events are typed as lines starting with "e", and
 * each outgoing request is matched with Expect. Together the tests show how escaped values are
 * decoded and converted, from track bytes and weights divided by 1000 to UPOS enumeration codes,
 * and how an error event handler's choice is sent back.
 */
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using BelleTor.UDM.Client;
using Microsoft.PointOfService;
using Xunit;

namespace P4DNUDMAdapter.Tests
{
    [Collection("udm")]
    public class InputDeviceTests
    {
        private readonly UdmServer server;

        public InputDeviceTests(UdmServer server)
        {
            this.server = server;
        }

        [Fact]
        public void MsrSwipeErrorResponseAndResetStatisticReachTheServer()
        {
            UDMMSR msr = new UDMMSR();
            int n = server.Open(msr, "Msr1");
            try
            {
                DataEventArgs data = null;
                DeviceErrorEventArgs error = null;
                ManualResetEvent dataArrived = new ManualResetEvent(false);
                ManualResetEvent errorArrived = new ManualResetEvent(false);
                msr.DataEvent += (sender, e) => { data = e; dataArrived.Set(); };
                // Setting ErrorResponse inside the handler is what the client sends back after the
                // event.
                msr.ErrorEvent += (sender, e) => { error = e; e.ErrorResponse = ErrorResponse.Clear; errorArrived.Set(); };

                // Both track answers are queued before the data event so that the later Track1Data
                // and Track2Data reads find them; %25, %5E, %2F and %3F decode to %, ^, / and ?.
                server.Input(n + " getTrack1Data 0 \"%25B4111%5EDOE%2FJ%5E%3F\"");
                server.Input(n + " getTrack2Data 0 \";4111=25?\"");
                // A data event line: "e d", the instance and status 0.
                server.Input("e d " + n + " 0");
                Assert.True(dataArrived.WaitOne(5000));
                Assert.Equal(0, data.Status);
                Assert.Equal(Encoding.ASCII.GetBytes("%B4111^DOE/J^?"), msr.Track1Data);
                Assert.Equal(Encoding.ASCII.GetBytes(";4111=25?"), msr.Track2Data);

                // The handler's choice goes back; the server does not answer it.
                server.Input("e e " + n + " 111 0 2 11");
                // The 111 in the event line arrives as ErrorCode.Failure and locus 2 as
                // ErrorLocus.Input; the handler's Clear goes out as 12.
                Assert.True(errorArrived.WaitOne(5000));
                Assert.Equal(ErrorCode.Failure, error.ErrorCode);
                Assert.Equal(ErrorLocus.Input, error.ErrorLocus);
                server.Expect(n, "errorEventResponse 12");

                // So the next call must get its own answer, not wait for one to the response.
                server.Input(n + " getSurname 0 \"DOE\"");
                string surname = null;
                // Task.Run with a five-second wait turns a hang on the getter into a failed
                // assertion instead of a stuck test.
                Assert.True(Task.Run(() => surname = msr.Surname).Wait(5000));
                Assert.Equal("DOE", surname);

                // ResetStatistic with a name sends that name as the statistics list.
                msr.ResetStatistic("name");
                server.Expect(n, "resetStatistics \"name\"");
            }
            finally
            {
                msr.Close();
            }
            server.Expect(n, "dispose");
        }

        [Fact]
        public void ScaleReadWeightGivesKilogramsAndServerErrorCode()
        {
            UDMScale scale = new UDMScale();
            int n = server.Open(scale, "Scale1");
            try
            {
                // This answer is queued before Claim and is left for the readWeight call; its int
                // array holds 1500, which ReadWeight returns as 1.5.
                server.Input(n + " readWeight 0 IA:1500,");
                scale.Claim(1000);
                server.Expect(n, "claim 1000");
                Assert.Equal(1.5m, scale.ReadWeight(2000));
                // The request carries the in/out int array with a 0 placeholder, then the 2000 ms
                // timeout.
                server.Expect(n, "readWeight 0, 2000");

                // A nonzero result code 112 with a message makes ReadWeight throw, and the
                // exception's ErrorCode is Timeout.
                server.Input(n + " readWeight 112 0 \"timeout\"");
                scale.DeviceEnabled = true;
                server.Expect(n, "setDeviceEnabled true");
                PosControlException ex = Assert.Throws<PosControlException>(() => scale.ReadWeight(100));
                Assert.Equal(ErrorCode.Timeout, ex.ErrorCode);
            }
            finally
            {
                scale.Close();
            }
            server.Expect(n, "dispose");
        }

        [Fact]
        public void KeylockKeyPositionWaitStatusAndResetStatisticTravel()
        {
            UDMKeylock keylock = new UDMKeylock();
            int n = server.Open(keylock, "Keylock1");
            try
            {
                StatusUpdateEventArgs status = null;
                ManualResetEvent arrived = new ManualResetEvent(false);
                keylock.StatusUpdateEvent += (sender, e) => { status = e; arrived.Set(); };

                server.Input(n + " getKeyPosition 0 2");
                keylock.DeviceEnabled = true;
                server.Expect(n, "setDeviceEnabled true");
                // The key position answer was queued before the device was enabled and is read
                // here.
                Assert.Equal(2, keylock.KeyPosition);

                keylock.WaitForKeylockChange(3, 1000);
                server.Expect(n, "waitForKeylockChange 3 1000");

                // A status update event line: the instance, then status 3.
                server.Input("e s " + n + " 3");
                Assert.True(arrived.WaitOne(5000));
                Assert.Equal(3, status.Status);

                keylock.ResetStatistic("name");
                server.Expect(n, "resetStatistics \"name\"");
            }
            finally
            {
                keylock.Close();
            }
            server.Expect(n, "dispose");
        }

        [Fact]
        public void PosKeyboardKeyPressArrivesAsDataEventAndKeyData()
        {
            UDMPOSKeyboard keyboard = new UDMPOSKeyboard();
            int n = server.Open(keyboard, "Keyboard1");
            try
            {
                DataEventArgs data = null;
                ManualResetEvent arrived = new ManualResetEvent(false);
                keyboard.DataEvent += (sender, e) => { data = e; arrived.Set(); };
                // Key data 65 and event type 2 are queued before the data event; type 2 reads as
                // KeyEvent.Up.
                server.Input(n + " getPOSKeyData 0 65");
                server.Input(n + " getPOSKeyEventType 0 2");
                server.Input("e d " + n + " 0");
                Assert.True(arrived.WaitOne(5000));
                Assert.Equal(0, data.Status);
                Assert.Equal(65, keyboard.PosKeyData);
                Assert.Equal(KeyEvent.Up, keyboard.PosKeyEventType);
            }
            finally
            {
                keyboard.Close();
            }
            server.Expect(n, "dispose");
        }

        [Fact]
        public void PosPowerStatesReadAndStandbyCarriesReason()
        {
            UDMPOSPower power = new UDMPOSPower();
            int n = server.Open(power, "Power1");
            try
            {
                // The codes 2001 and 2 read back as PowerState.Online and UpsChargeStates.Warning;
                // StandbyPos later sends Allow as 2.
                server.Input(n + " getPowerState 0 2001");
                server.Input(n + " getUPSChargeState 0 2");
                power.DeviceEnabled = true;
                server.Expect(n, "setDeviceEnabled true");
                Assert.Equal(PowerState.Online, power.PowerState);
                Assert.Equal(UpsChargeStates.Warning, power.UpsChargeState);

                power.StandbyPos(SystemStateChangeReason.Allow);
                server.Expect(n, "standbyPOS 2");
            }
            finally
            {
                power.Close();
            }
            server.Expect(n, "dispose");
        }

        [Fact]
        public void MicrInsertionAndChequeDataTravel()
        {
            UDMMICR micr = new UDMMICR();
            int n = server.Open(micr, "Micr1");
            try
            {
                DataEventArgs data = null;
                ManualResetEvent arrived = new ManualResetEvent(false);
                micr.DataEvent += (sender, e) => { data = e; arrived.Set(); };

                micr.BeginInsertion(3000);
                server.Expect(n, "beginInsertion 3000");
                micr.EndInsertion();
                server.Expect(n, "endInsertion");

                // The account number and amount come through as strings, unchanged and with their
                // leading zeros.
                server.Input(n + " getAccountNumber 0 \"12345678\"");
                server.Input(n + " getAmount 0 \"0000012.50\"");
                server.Input("e d " + n + " 0");
                Assert.True(arrived.WaitOne(5000));
                Assert.Equal(0, data.Status);
                Assert.Equal("12345678", micr.AccountNumber);
                Assert.Equal("0000012.50", micr.Amount);
            }
            finally
            {
                micr.Close();
            }
            server.Expect(n, "dispose");
        }

        [Fact]
        public void RFIDScannerReadTagsArgumentsAndTagData()
        {
            UDMRFIDScanner rfid = new UDMRFIDScanner();
            int n = server.Open(rfid, "Rfid1");
            try
            {
                // The tag id answer decodes to U+0004 and U+00FF, which become the bytes 04 and
                // FF, one byte per char.
                server.Input(n + " getCurrentTagID 0 \"%04%C3%BF\"");
                server.Input(n + " getTagCount 0 3");
                // TagId goes out as 16, the filter bytes 41 00 as "A%00", and each 0xFF mask byte
                // as %C3%BF.
                rfid.ReadTags(RFIDReadOptions.TagId, new byte[] { 0x41, 0x00 }, new byte[] { 0xFF, 0xFF }, 0, 4, 1000, new byte[] { 0x31, 0x32 });
                // Bytes travel as text, one char a byte: 0xFF is U+00FF, UTF-8 C3 BF.
                server.Expect(n, "readTags 16 \"A%00\" \"%C3%BF%C3%BF\" 0 4 1000 \"12\"");
                Assert.Equal(new byte[] { 0x04, 0xFF }, rfid.CurrentTagId);
                Assert.Equal(3, rfid.TagCount);
            }
            finally
            {
                rfid.Close();
            }
            server.Expect(n, "dispose");
        }
    }
}
