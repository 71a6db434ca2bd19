/*
 * Checks PosPrint(0) and FilePrinter by reading the file named LPT1 in the working directory.
 * xUnit builds a new instance for each test, so the constructor sets the static store name and
 * user ID and empties the port file before every test. Dispose deletes the file and restores
 * ParaPort.acceptPrint. Tests through PosPrint run under Devices.Run, while the failure tests call
 * FilePrinter directly so that its exception reaches Assert.Throws.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using CalmeVik.GBMMS.Facade;
using Xunit;

namespace CalmeVik.GBMMS.Windows.POS.Print.Tests
{
    /// <summary>
    /// The text printer, PosPrint(0): what reaches the parallel port's file.
    /// </summary>
    public class FilePrinterTests : IDisposable
    {
        readonly string port = Devices.File("LPT1");

        public FilePrinterTests()
        {
            RegisterInfo.Drugstore = "康宁大药房";
            UserLogin.UserID = "7";
            File.WriteAllBytes(port, new byte[0]);
        }

        public void Dispose()
        {
            File.Delete(port);
            ParaPort.acceptPrint = true;
        }

        string Received()
        {
            // Decodes with the platform's default encoding, the same one the bytes are expected to
            // use.
            return File.ReadAllText(port, Encoding.GetEncoding(0));
        }

        [Fact]
        public void PrintSendsTheStoreNameCentredAndTheMedicineTicket()
        {
            Ticket ticket = Tickets.Create(MdcType.Medicine, "58mm", 0, true, 2, 0);
            Devices.Run(() => new PosPrint(0).Print(ticket));

            string text = Received();
            Assert.StartsWith(new string(' ', 13) + "康宁大药房" + Environment.NewLine + "单号：X2612130000001", text);
            Assert.Contains("1.阿莫西林胶囊", text);
            Assert.Contains("2.阿莫西林胶囊", text);
            // The line is the SellCount and OutPrice joined by ×, a tab, then the row's SUM: 2 ×
            // 12.50 = 25.00.
            Assert.Contains("      2×12.50\t25.00", text);
            Assert.Contains("合计：40.00  收银：7", text);
        }

        [Fact]
        public void PrintSendsTheHerbalTextForTheOtherTypes()
        {
            // Chinese type with no medicine rows and two herbal rows.
            Ticket ticket = Tickets.Create(MdcType.Chinese, "58mm", 0, true, 0, 2);
            Devices.Run(() => new PosPrint(0).Print(ticket));

            string text = Received();
            Assert.Contains("单号：X2612130000001", text);
            // Name, SellCount with Unit, then × and Amount, from the herbal grid's columns.
            Assert.Contains("1.黄连 5g×3", text);
            Assert.Contains("2.黄连 5g×3", text);
            Assert.Contains("合计：40.00  收银：7", text);
        }

        [Fact]
        public void PrintSendsNothingWhilePrintingIsNotAccepted()
        {
            // Dispose turns this back on, so later tests still print.
            ParaPort.acceptPrint = false;
            Ticket ticket = Tickets.Create(MdcType.Medicine, "58mm", 0, true, 2, 0);
            Devices.Run(() => new PosPrint(0).Print(ticket));

            Assert.Equal("", Received());
        }

        [Fact]
        public void TestPrintSendsTheSampleText()
        {
            PosPrint posPrint = new PosPrint(0);
            string sample = posPrint.GetPrintTXT();
            // The sample text is sent unchanged, so the file equals it exactly.
            Devices.Run(() => posPrint.TestPrint(sample));

            Assert.Equal(sample, Received());
            Assert.Contains("康宁大药房", sample);
            Assert.Contains("合计：8  收银：7", sample);
        }

        // A printer that takes no bytes, as when it is out of paper.
        [Fact]
        public void PrintThatTheParallelPortRefusesThrows()
        {
            File.Delete(port);
            // Writes to /dev/full fail because the device is full, the same as a printer that
            // takes no bytes.
            Process.Start("ln", "-s /dev/full " + port).WaitForExit();
            Ticket ticket = Tickets.Create(MdcType.Medicine, "58mm", 0, true, 2, 0);

            Exception error = Assert.Throws<Exception>(() => new FilePrinter().Print(ticket));
            Assert.Equal("打印错误", error.Message);
        }

        [Fact]
        public void PrintWithNoPrinterAttachedThrows()
        {
            // With no port file to open, opening fails before anything is written.
            File.Delete(port);
            Ticket ticket = Tickets.Create(MdcType.Medicine, "58mm", 0, true, 2, 0);

            Exception error = Assert.Throws<Exception>(() => new FilePrinter().Print(ticket));
            Assert.Equal("打开并行端口出错！", error.Message);
        }
    }
}
