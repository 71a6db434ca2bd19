using System.Drawing.Printing;
using CalmeVik.GBMMS.Facade;

namespace CalmeVik.GBMMS.Windows.POS.PrintBase
{
    /// <summary>
    /// 小票打印机类型, PosPrint(int) 的序号
    /// </summary>
    public enum POSPrinterType
    {
        FilePrinter,
        NetPrinter
    }

    /// <summary>
    /// 小票打印基类
    /// </summary>
    public abstract class PrintTicketBase
    {
        public abstract void Print(Ticket ticket);

        public abstract void OpenCashBox(int boxType, string boxPort);

        public abstract void TestPrint(string txtPrint);

        public abstract string GetPrintTXT();

        /// <summary>
        /// A printer without a handover slip does nothing.
        /// </summary>
        public virtual void Print(WorkTicket ticket)
        {
        }

        public virtual void PrintOverHand(object sender, PrintPageEventArgs e, WorkTicket ticket)
        {
        }

        /// <summary>
        /// A printer without a graphic preview gives no document.
        /// </summary>
        public virtual PrintDocument TestPrint(Ticket ticket)
        {
            return null;
        }
    }
}
