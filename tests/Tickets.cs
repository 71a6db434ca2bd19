/*
 * Builds tickets with fixed header and payment values and the given type, paper, style and
 * herbal-detail flag. It fills the medicine and herbal grids with the requested number of
 * identical rows, so expected line counts depend only on those counts.
 */
using System.Windows.Forms;
using CalmeVik.GBMMS.Facade;

namespace CalmeVik.GBMMS.Windows.POS.Print.Tests
{
    /// <summary>
    /// Tickets as the point-of-sale program fills them.
    /// </summary>
    static class Tickets
    {
        public static Ticket Create(MdcType type, string paper, int style, bool chsDetail,
            int mdcRows, int chsRows)
        {
            Ticket ticket = new Ticket();
            ticket.Head = "欢迎光临";
            ticket.Title = "康宁大药房";
            ticket.Address = "健康路8号";
            ticket.Telephone = "88886666";
            ticket.Root1 = "谢谢惠顾！";
            ticket.Root2 = "";
            ticket.Root3 = "";
            ticket.Pay = "40.00";
            // RealPay 50.00 − Pay 40.00 gives Givesmall 10.00.
            ticket.RealPay = "50.00";
            ticket.Givesmall = "10.00";
            ticket.PayWay = "现金";
            ticket.LoginID = "7";
            ticket.Fraction = "40";
            ticket.SumFraction = "360";
            // These three lines add 3 to every expected page length in NetPrinterTests.
            ticket.PosEndBlank = 3;
            ticket.PaperSize = paper;
            ticket.MDCType = type;
            ticket.IsChsDetail = chsDetail;
            ticket.MdcData.ConsumptionID = "X2612130000001";
            ticket.MdcData.Data = MedicineRows(mdcRows);
            ticket.MdcData.Sum = "40.00";
            ticket.MdcData.Fraction = "40";
            ticket.MdcData.Style = style;
            ticket.MdcChsData.ConsumptionID = "Z2612130000001";
            ticket.MdcChsData.Data = HerbalRows(chsRows);
            ticket.MdcChsData.Sum = "12.00";
            ticket.MdcChsData.Fraction = "12";
            return ticket;
        }

        static DataGridView Grid(params string[] columns)
        {
            DataGridView grid = new DataGridView();
            // Keeps Rows.Count equal to the rows added, without the new-row placeholder.
            grid.AllowUserToAddRows = false;
            foreach (string column in columns)
                grid.Columns.Add(column, column);
            return grid;
        }

        public static DataGridView MedicineRows(int count)
        {
            DataGridView grid = Grid("ID", "Name", "SellCount", "Unit", "Standards", "BatchNumber",
                "EffectiveDate", "ProductionFactory", "OutPrice", "SUM");
            // IDs run from 1 to count. Each row is SellCount 2 × OutPrice 12.50 = SUM 25.00.
            for (int i = 1; i <= count; i++)
                grid.Rows.Add(i, "阿莫西林胶囊", 2, "盒", "0.25g*24粒", "20260301", "2028-2-28",
                    "华北制药", "12.50", "25.00");
            return grid;
        }

        public static DataGridView HerbalRows(int count)
        {
            // The herbal grid has Amount instead of the medicine columns; the text printer shows a
            // row as "黄连 5g×3".
            DataGridView grid = Grid("ID", "Name", "SellCount", "Unit", "Amount");
            for (int i = 1; i <= count; i++)
                grid.Rows.Add(i, "黄连", 5, "g", 3);
            return grid;
        }
    }
}
