using System;
using BelleTor.UDM.Client;
using Microsoft.PointOfService;
using Xunit;

namespace P4DNUDMAdapter.Tests
{
    [Collection("udm")]
    public class FiscalAndCashTests
    {
        private readonly UdmServer server;

        public FiscalAndCashTests(UdmServer server)
        {
            this.server = server;
        }

        [Fact]
        public void FiscalPrinterReceiptArrivesInOrderAndDateIsParsed()
        {
            UDMFiscalPrinter printer = new UDMFiscalPrinter();
            int n = server.Open(printer, "Fiscal1");
            try
            {
                // Each call waits for its answer, so the requests reach the stand-in in call order.
                printer.BeginFiscalReceipt(true);
                server.Expect(n, "beginFiscalReceipt true");
                // Amounts travel as UPOS currency: a long of value * 10000.
                printer.PrintRecItem("Milk 1l", 1.5m, 2000, 1, 0.75m, "l");
                server.Expect(n, "printRecItem \"Milk%201l\" 15000L 2000 1 7500L \"l\"");
                printer.PrintRecTotal(1.5m, 2m, "Cash");
                server.Expect(n, "printRecTotal 15000L 20000L \"Cash\"");
                printer.EndFiscalReceipt(false);
                server.Expect(n, "endFiscalReceipt false");

                // The date comes back in the in/out string array as ddMMyyyyHHmm.
                server.Input(n + " getDate 0 SO:\"311220231545\",");
                Assert.Equal(new DateTime(2023, 12, 31, 15, 45, 0), printer.GetDate());
                server.Expect(n, "getDate \"\",");
            }
            finally
            {
                printer.Close();
            }
            server.Expect(n, "dispose");
        }

        [Fact]
        public void CashChangerRequestsArriveAndCountsAreParsed()
        {
            UDMCashChanger changer = new UDMCashChanger();
            int n = server.Open(changer, "Changer1");
            try
            {
                changer.DispenseChange(1250);
                server.Expect(n, "dispenseChange 1250");

                // UnifiedPOS: coins before the ';', bills after it; the flag is the discrepancy.
                server.Input(n + " readCashCounts 0 SO:\"10:5%2C50:2;1000:3\", BA:true,");
                CashCounts counts = changer.ReadCashCounts();
                server.Expect(n, "readCashCounts \"\", true,");
                Assert.True(counts.Discrepancy);
                Assert.Equal(3, counts.Counts.Length);
                Assert.Contains(new CashCount(CashCountType.Coin, 10, 5), counts.Counts);
                Assert.Contains(new CashCount(CashCountType.Coin, 50, 2), counts.Counts);
                Assert.Contains(new CashCount(CashCountType.Bill, 1000, 3), counts.Counts);

                // Coins go first, whatever order the application lists them in.
                changer.AdjustCashCounts(new[] { new CashCount(CashCountType.Bill, 1000, 3), new CashCount(CashCountType.Coin, 50, 2) });
                server.Expect(n, "adjustCashCounts \"50:2;1000:3\"");

                // One byte per unit, lowest first: coin acceptor, coin dispenser, bill acceptor, bill dispenser.
                server.Input(n + " getServiceIndex 0 50528769");
                ServiceIndex index = changer.ServiceIndex;
                Assert.Equal(new[] { 1, 2, 3, 3 }, new[] { index.IndexOfCoinAcceptor, index.IndexOfCoinDispenser, index.IndexOfBillAcceptor, index.IndexOfBillDispenser });

                changer.ResetStatistic("HoursPoweredCount");
                server.Expect(n, "resetStatistics \"HoursPoweredCount\"");
            }
            finally
            {
                changer.Close();
            }
            server.Expect(n, "dispose");
        }
    }
}
