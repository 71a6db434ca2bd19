/*
 * Wraps the winspool raw-printing calls. Open opens the named printer and starts a RAW document
 * and page. Print writes bytes to that open page, and Close ends the page and the document and
 * releases the handle. The calls share the hPrinter handle, so they must run in the order Open,
 * then any number of Print calls, then Close.
 */
using System;
using System.Drawing.Printing;
using System.Runtime.InteropServices;

namespace CalmeVik.GBMMS.Common
{
    /// <summary>
    /// 直接向打印机发送原始数据 (winspool.drv, 数据类型 RAW)
    /// </summary>
    public class LPrinter
    {
        /// <summary>
        /// Sequential ANSI layout matches the DOC_INFO_1A structure that level 1 of StartDocPrinter
        /// expects.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private class DOCINFOA
        {
            [MarshalAs(UnmanagedType.LPStr)] public string pDocName;
            [MarshalAs(UnmanagedType.LPStr)] public string pOutputFile;
            [MarshalAs(UnmanagedType.LPStr)] public string pDataType;
        }

        [DllImport("winspool.drv", EntryPoint = "OpenPrinterA", CharSet = CharSet.Ansi, ExactSpelling = true)]
        private static extern bool OpenPrinter(string pPrinterName, out IntPtr phPrinter, IntPtr pDefault);

        [DllImport("winspool.drv", EntryPoint = "StartDocPrinterA", CharSet = CharSet.Ansi, ExactSpelling = true)]
        private static extern bool StartDocPrinter(IntPtr hPrinter, int level, [In, MarshalAs(UnmanagedType.LPStruct)] DOCINFOA pDocInfo);

        [DllImport("winspool.drv", ExactSpelling = true)]
        private static extern bool StartPagePrinter(IntPtr hPrinter);

        [DllImport("winspool.drv", ExactSpelling = true)]
        private static extern bool WritePrinter(IntPtr hPrinter, byte[] pBytes, int dwCount, out int dwWritten);

        [DllImport("winspool.drv", ExactSpelling = true)]
        private static extern bool EndPagePrinter(IntPtr hPrinter);

        [DllImport("winspool.drv", ExactSpelling = true)]
        private static extern bool EndDocPrinter(IntPtr hPrinter);

        [DllImport("winspool.drv", ExactSpelling = true)]
        private static extern bool ClosePrinter(IntPtr hPrinter);

        /// <summary>
        /// Stays IntPtr.Zero until Open sets it; Print and Close use whatever handle Open left
        /// here.
        /// </summary>
        private IntPtr hPrinter = IntPtr.Zero;

        /// <summary>
        /// 打印机名称, 默认为系统默认打印机
        /// </summary>
        public string PrinterName = new PrinterSettings().PrinterName;

        /// <summary>
        /// Opens the printer and starts a raw document. False when the printer can't be opened.
        /// </summary>
        public bool Open(string docName)
        {
            // On failure no document is started, so Close must not follow.
            if (!OpenPrinter(PrinterName, out hPrinter, IntPtr.Zero))
                return false;
            DOCINFOA docInfo = new DOCINFOA();
            docInfo.pDocName = docName;
            docInfo.pDataType = "RAW";
            // StartPagePrinter runs only if StartDocPrinter succeeded. If either fails, the handle
            // is closed here so that it is not left open.
            if (StartDocPrinter(hPrinter, 1, docInfo) && StartPagePrinter(hPrinter))
                return true;
            ClosePrinter(hPrinter);
            return false;
        }

        /// <summary>
        /// Sends each character as its low byte, so that control codes arrive unchanged.
        /// </summary>
        public void Print(string text)
        {
            // Only the low 8 bits of each char are kept, so text must already hold one byte per
            // char (0–255). For example, U+5EB7 would be sent as 0xB7.
            byte[] bytes = new byte[text.Length];
            for (int i = 0; i < text.Length; i++)
                bytes[i] = (byte)text[i];
            int written;
            WritePrinter(hPrinter, bytes, bytes.Length, out written);
        }

        public void Close()
        {
            // Undoes Open in reverse order: page, then document, then handle.
            EndPagePrinter(hPrinter);
            EndDocPrinter(hPrinter);
            ClosePrinter(hPrinter);
        }
    }
}
