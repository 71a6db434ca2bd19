/*
 * Checks the page size that PosPrint(1) reserves for a ticket or handover slip. Printed jobs are
 * read as PostScript from the default CUPS queue's file, and TestPrint documents are rendered in
 * memory. In each case the expected height is ItemHeight × lines + TitleHeight, with the line
 * counts given per case below. The last test draws a slip onto a bitmap and measures how far the
 * ink reaches.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Text.RegularExpressions;
using CalmeVik.GBMMS.Facade;
using CalmeVik.GBMMS.Windows.POS.Print;
using Xunit;

namespace CalmeVik.GBMMS.Windows.POS.Print.Tests
{
    /// <summary>
    /// The graphic ticket printer, PosPrint(1). A page's length is a number of item lines (the
    /// fixed lines of its type, paper and style, the PosEndBlank lines and the lines of its rows)
    /// plus the title's height.
    /// </summary>
    public class NetPrinterTests
    {
        /// <summary>
        /// Pixel heights of the 9pt regular and 12pt bold 宋体 fonts with GB2312 charset 134, the
        /// heights a page's lines are measured in.
        /// </summary>
        static readonly int ItemHeight = new Font("宋体", 9F, FontStyle.Regular, GraphicsUnit.Point, (byte)134).Height;
        static readonly int TitleHeight = new Font("宋体", 12F, FontStyle.Bold, GraphicsUnit.Point, (byte)134).Height;

        /// <summary>
        /// The page size of a job in the queue's file, in points, as Mono hands it to CUPS.
        /// </summary>
        static void AssertOnePage(string job, int width, int length)
        {
            // Checks that everything fit on a single page.
            Assert.Contains("%%Pages: 1\n", job);
            Match media = Regex.Match(job, "%%DocumentMedia: \\S+ (\\d+) (\\d+)");
            Assert.Equal(width * 72 / 100, int.Parse(media.Groups[1].Value));
            Assert.Equal(length * 72 / 100, int.Parse(media.Groups[2].Value));
        }

        // 3 medicine rows and 5 herbal rows, 3 blank lines.
        [Theory]
        [InlineData(MdcType.Chinese, "58mm", 0, true, false, 20 + 3 + 5, 230)]
        [InlineData(MdcType.Chinese, "78mm", 0, false, true, 20 + 3 + 3, 309)]
        [InlineData(MdcType.Chinese, "120mm", 0, true, false, 17 + 3 + 2, 476)]
        [InlineData(MdcType.Medicine, "58mm", 0, true, false, 20 + 3 + 3 * 2, 230)]
        [InlineData(MdcType.Medicine, "58mm", 3, true, true, 21 + 3 + 3 * 3, 230)]
        [InlineData(MdcType.Medicine, "78mm", 2, true, false, 20 + 3 + 3 * 2, 309)]
        [InlineData(MdcType.Medicine, "78mm", 3, true, false, 21 + 3 + 3 * 2, 309)]
        [InlineData(MdcType.Medicine, "120mm", 1, true, false, 17 + 3 + 3, 476)]
        [InlineData(MdcType.Medicine, "120mm", 3, true, false, 18 + 3 + 3 * 2, 476)]
        [InlineData(MdcType.Unified, "58mm", 3, true, false, 22 + 3 + 3 * 3 + 5 + 6, 230)]
        [InlineData(MdcType.Unified, "78mm", 0, false, false, 27 + 3 + 3 * 2 + 3, 309)]
        [InlineData(MdcType.Unified, "120mm", 2, true, true, 24 + 3 + 3 + 2, 476)]
        public void PrintSendsOnePageOfTheReservedLength(MdcType type, string paper, int style,
            bool chsDetail, bool namedPrinter, int lines, int width)
        {
            string queue = Devices.QueueFile();
            Ticket ticket = Tickets.Create(type, paper, style, chsDetail, 3, 5);
            // Naming the default printer explicitly must reach the same queue as the "默认打印机"
            // setting. The finally block restores the static value.
            if (namedPrinter)
                SysDispositionFCD.TicketPrinter = new PrinterSettings().PrinterName;
            try
            {
                Devices.Run(() => new PosPrint(1).Print(ticket));
            }
            finally
            {
                SysDispositionFCD.TicketPrinter = "默认打印机";
            }
            AssertOnePage(Devices.WaitForJob(queue), width, ItemHeight * lines + TitleHeight);
        }

        // TestPrint's sample data: 2 medicine rows and 4 herbal rows; the ticket's 3 blank lines.
        [Theory]
        [InlineData(MdcType.Chinese, "58mm", 0, true, 20 + 3 + 4, 230)]
        [InlineData(MdcType.Chinese, "78mm", 0, false, 20 + 3 + 2, 309)]
        [InlineData(MdcType.Chinese, "120mm", 0, true, 17 + 3 + 1, 476)]
        [InlineData(MdcType.Medicine, "58mm", 3, true, 21 + 3 + 2 * 3, 230)]
        [InlineData(MdcType.Medicine, "78mm", 1, true, 20 + 3 + 2 * 2, 309)]
        [InlineData(MdcType.Medicine, "120mm", 0, true, 17 + 3 + 2, 476)]
        [InlineData(MdcType.Unified, "58mm", 2, false, 21 + 3 + 2 * 2 + 4 + 6, 230)]
        [InlineData(MdcType.Unified, "78mm", 3, true, 28 + 3 + 2 * 2 + 2, 309)]
        [InlineData(MdcType.Unified, "120mm", 3, false, 25 + 3 + 2 * 2 + 1, 476)]
        [InlineData(MdcType.Medicine, "80mm", 0, true, 13, 230)]
        public void TestPrintPreviewsTheSampleTicketAsOnePage(MdcType type, string paper, int style,
            bool chsDetail, int lines, int width)
        {
            Ticket ticket = Tickets.Create(type, paper, style, chsDetail, 1, 1);
            PrintDocument document = new PosPrint(1).TestPrint(ticket);
            // Renders the pages in memory, so no job reaches a printer, and GetPreviewPageInfo
            // gives one entry per page.
            PreviewPrintController preview = new PreviewPrintController();
            document.PrintController = preview;
            document.Print();

            Assert.Single(preview.GetPreviewPageInfo());
            Assert.Equal(width, document.DefaultPageSettings.PaperSize.Width);
            Assert.Equal(ItemHeight * lines + TitleHeight, document.DefaultPageSettings.PaperSize.Height);
        }

        /// <summary>
        /// Adds the first payWays settlement ways at 100, 200, and so on. Sum stays 600, which
        /// equals the total only for 3 ways.
        /// </summary>
        static WorkTicket Handover(int payWays)
        {
            WorkTicket ticket = new WorkTicket();
            ticket.Title = "交班单";
            ticket.WorkOver = "7";
            ticket.Time = "2026.12.13 18:00";
            string[] ways = { "现金", "医保卡", "银行卡", "支付宝", "微信" };
            for (int i = 0; i < payWays; i++)
                ticket.EndPay.Add(ways[i], 100m * (i + 1));
            ticket.Sum = 600m;
            ticket.WorkHand = "9";
            return ticket;
        }

        // 10 fixed lines, a line for each pay way and the last ticket's 3 blank lines.
        [Fact]
        public void PrintSendsTheHandoverSlip()
        {
            string queue = Devices.QueueFile();
            PosPrint posPrint = new PosPrint(1);
            // A ticket is printed first because the slip's length includes that ticket's 3
            // PosEndBlank lines.
            Devices.Run(() => posPrint.Print(Tickets.Create(MdcType.Medicine, "58mm", 0, true, 1, 0)));
            Devices.WaitForJob(queue);
            // Clears the queue file again, so the wait below finds the handover job rather than
            // the first one.
            queue = Devices.QueueFile();
            Devices.Run(() => posPrint.Print(Handover(5)));
            AssertOnePage(Devices.WaitForJob(queue), 230, ItemHeight * (10 + 5 + 3) + TitleHeight);
        }

        /// <summary>
        /// The lowest row of the page with ink on it, after PrintOverHand drew the slip.
        /// </summary>
        static int LowestInk(WorkTicket ticket)
        {
            // 230 wide, the same width as 58mm paper.
            Bitmap page = new Bitmap(230, 600);
            using (Graphics graphics = Graphics.FromImage(page))
            {
                graphics.Clear(Color.White);
                Rectangle bounds = new Rectangle(0, 0, 230, 600);
                PrintPageEventArgs e = new PrintPageEventArgs(graphics, bounds, bounds, new PageSettings());
                Devices.Run(() => new PosPrint(1).PrintOverHand(null, e, ticket));
            }
            // Scans from the bottom for the first row with a dark pixel (red below 128). It
            // returns -1 if nothing was drawn.
            for (int y = page.Height - 1; y >= 0; y--)
                for (int x = 0; x < page.Width; x++)
                    if (page.GetPixel(x, y).R < 128)
                        return y;
            return -1;
        }

        [Fact]
        public void PrintOverHandDrawsALineForEachPayWay()
        {
            int oneWay = LowestInk(Handover(1));

            Assert.True(oneWay > 0);
            // Two more pay ways must push the ink down by exactly two item lines.
            Assert.Equal(oneWay + ItemHeight * 2, LowestInk(Handover(3)));
        }
    }
}
