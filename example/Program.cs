/*
 * Builds a two-row medicine grid and a sale ticket, prints the ticket through PosPrint(1), then
 * prints a handover slip through the same PosPrint instance. The ticket's MdcData carries the
 * grid, and MDCType.Medicine selects the medicine layout.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CalmeVik.GBMMS.Facade;
using CalmeVik.GBMMS.Windows.POS.Print;

namespace Example
{
    /// <summary>
    /// Prints a medicine ticket and a handover slip on the graphic ticket printer, as the
    /// point-of-sale program does.
    /// </summary>
    class Program
    {
        static void Main()
        {
            DataGridView rows = new DataGridView();
            // With AllowUserToAddRows left true, Rows would also hold the empty new-row
            // placeholder, which would then be counted as a ticket line.
            rows.AllowUserToAddRows = false;
            foreach (string column in new[] { "ID", "Name", "SellCount", "Unit", "Standards",
                "BatchNumber", "EffectiveDate", "ProductionFactory", "OutPrice", "SUM" })
                rows.Columns.Add(column, column);
            // Cells follow the column order above: SellCount 2 × OutPrice 12.50 gives SUM 25.00.
            rows.Rows.Add(1, "阿莫西林胶囊", 2, "盒", "0.25g*24粒", "20260301", "2028-2-28", "华北制药", "12.50", "25.00");
            rows.Rows.Add(2, "板蓝根颗粒", 1, "袋", "10g*20袋", "20260815", "2028-8-14", "白云山制药", "15.00", "15.00");

            Ticket ticket = new Ticket();
            ticket.Head = "欢迎光临";
            ticket.Title = "康宁大药房";
            ticket.Address = "健康路 8 号";
            ticket.Telephone = "0571-88886666";
            ticket.Root1 = "谢谢惠顾！祝您健康！";
            ticket.Root2 = "";
            ticket.Root3 = "";
            // Pay 40.00 is the two SUM cells, 25.00 + 15.00. RealPay 50.00 − 40.00 leaves
            // Givesmall 10.00.
            ticket.Pay = "40.00";
            ticket.RealPay = "50.00";
            ticket.Givesmall = "10.00";
            ticket.PayWay = "现金";
            ticket.LoginID = "7";
            ticket.Fraction = "40";
            ticket.SumFraction = "360";
            // Adds three blank lines at the end of the page.
            ticket.PosEndBlank = 3;
            // One of "58mm", "78mm" or "120mm".
            ticket.PaperSize = "58mm";
            ticket.MDCType = MdcType.Medicine;
            ticket.MdcData.ConsumptionID = "X2612130000001";
            ticket.MdcData.Data = rows;
            ticket.MdcData.Sum = "40.00";
            ticket.MdcData.Fraction = "40";

            // Index 1 is POSPrinterType.NetPrinter, the graphic printer.
            PosPrint posPrint = new PosPrint(1);
            posPrint.Print(ticket);

            WorkTicket workTicket = new WorkTicket();
            workTicket.Title = "交班单";
            workTicket.WorkOver = "7";
            workTicket.Time = DateTime.Now.ToString("yyyy.MM.dd HH:mm");
            // Sum 2060.5 is 1200 + 860.5, one amount per settlement way.
            workTicket.EndPay = new Dictionary<string, decimal> { { "现金", 1200m }, { "医保卡", 860.5m } };
            workTicket.Sum = 2060.5m;
            workTicket.WorkHand = "9";
            // Reusing posPrint matters: the handover slip's length includes the previous ticket's
            // PosEndBlank lines.
            posPrint.Print(workTicket);
        }
    }
}
