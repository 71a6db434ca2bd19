/*
 * Sends point-of-sale receipts and cash drawer commands to printers. PosPrint picks a
 * PrintTicketBase implementation from an index and forwards each call to it, showing most
 * exceptions in message boxes. FilePrinter builds plain-text receipts from grid rows and writes
 * them to the parallel port through ParaPort.print. It opens the cash drawer by setting CashBox's
 * static type and port and then calling CashBox.OpenCashBox. CashBox picks a command string by
 * type and routes it by port name to a raw printer, to SerialPortOutput or to a serial port.
 * ParaPort wraps kernel32 CreateFile, WriteFile and CloseHandle for raw port writes, either in one
 * static call or through an open, line and end sequence that shares its fs and sw fields.
 */
using System;
using System.Text;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Data;
using System.Windows.Forms;
using CalmeVik.GBMMS.Facade;
using CalmeVik.GBMMS.Common;
using CalmeVik.GBMMS.Windows.POS.PrintBase;

namespace CalmeVik.GBMMS.Windows.POS.Print
{
    /// <summary>
    /// Facade over one printer implementation chosen at construction; every method delegates to
    /// CurPrinter.
    /// </summary>
    public class PosPrint
    {
        PrintTicketBase CurPrinter;
        /// <summary>
        /// The index is cast to POSPrinterType, and only the FilePrinter and NetPrinter values
        /// assign a printer. Any other value leaves CurPrinter null, so each later call throws
        /// NullReferenceException. The wrapped methods turn that into a message box.
        /// </summary>
        public PosPrint(int indexPrinter)
        {
            switch ((POSPrinterType)indexPrinter)
            {
                case POSPrinterType.FilePrinter:
                    CurPrinter = new FilePrinter();
                    break;
                case POSPrinterType.NetPrinter:
                    CurPrinter = new NetPrinter();
                    break;
            }
        }

        /// <summary>
        /// This call has no try/catch, so printer errors reach the caller here, unlike in Print.
        /// </summary>
        public System.Drawing.Printing.PrintDocument TestPrint(Ticket ticket)
        {
            return CurPrinter.TestPrint(ticket);
        }

        /// <summary>
        /// Exceptions are shown to the user and swallowed, so the caller gets no signal that
        /// printing failed. OpenCashBox, Print(WorkTicket), PrintOverHand and TestPrint(string)
        /// follow the same pattern.
        /// </summary>
        public void Print(Ticket ticket)
        {
            try
            {
                CurPrinter.Print(ticket);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "异常", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// 打开钱箱
        /// </summary>
        /// <param name="boxType">钱箱打开型号</param>
        /// <param name="boxPort">钱箱接口</param>
        public void OpenCashBox(int boxType,string boxPort)
        {
            try
            {
                CurPrinter.OpenCashBox(boxType,  boxPort);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "异常", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public void Print(WorkTicket ticket)
        {
            try
            {
                CurPrinter.Print(ticket);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "异常", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Passes the PrintPage sender and event args through unchanged, so the implementation
        /// receives the page being printed.
        /// </summary>
        public void PrintOverHand(object sender, System.Drawing.Printing.PrintPageEventArgs e, WorkTicket ticket)
        {
            try
            {
                CurPrinter.PrintOverHand(sender,e,ticket);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "异常", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public void TestPrint(string txtPrint)
        {
            try
            {
                CurPrinter.TestPrint(txtPrint);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "异常", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Like TestPrint(Ticket), this has no try/catch, so exceptions propagate to the caller.
        /// </summary>
        public string GetPrintTXT()
        {
            return CurPrinter.GetPrintTXT();
        }
    }

    /// <summary>
    /// Text receipt printer. Its layouts are format constants filled row by row, and its output
    /// goes to the parallel port through ParaPort.print.
    /// </summary>
    public class FilePrinter : PrintTicketBase
    {
        private const string SEPL = "-------------------------------";
        private const string CONSUMP_ID = "单号：{0}";
        /// <summary>
        /// One-line row layout used by GetMdcChsTXTPrint: id, name, count, unit and amount.
        /// </summary>
        private const string ITEM_CHS = "{0}.{1} {2}{3}×{4}";
        private const string ITEM_NAME = "{0}.{1}";
        /// <summary>
        /// ITEM_COUNT and ITEM_SUM share one line: count×price, then a tab, then the row total.
        /// </summary>
        private const string ITEM_COUNT = "      {0}×{1}";
        private const string ITEM_SUM = "\t{0}";
        private const string DATE = "日期：{0}";
        private const string SUM = "合计：{0}  收银：{1}";
        private const string ROOT = "    谢谢惠顾！祝您健康！";

        /// <summary>
        /// This starting value is replaced by the centered header in the constructor.
        /// </summary>
        private string HEAD = RegisterInfo.Drugstore;

        public FilePrinter()
        {
            HEAD = GetHead();
        }

        /// <summary>
        /// Each row takes two lines: "ID.Name", then "      SellCount×OutPrice\tSUM". A row with ID
        /// 1, Name A, SellCount 3, OutPrice 2 and SUM 6 gives "1.A" and "      3×2\t6". Cells are
        /// read by column name, so the grid must have these columns, and a null cell Value throws
        /// on ToString.
        /// </summary>
        private string GetMdcTXTPrint(Ticket ticket)
        {
            DataGridView dgvList = ticket.MdcData.Data;
            string consumptionID = ticket.MdcData.ConsumptionID;
            string pay = ticket.Pay;

            StringBuilder strTicket = new StringBuilder();
            strTicket.AppendLine(string.Format(CONSUMP_ID, consumptionID));
            strTicket.AppendLine(string.Format(DATE, DateTime.Now.ToString("yyyy.MM.dd HH:mm")));
            strTicket.AppendLine(SEPL);
            foreach (DataGridViewRow row in dgvList.Rows)
            {
                strTicket.AppendLine(string.Format(ITEM_NAME,
                    row.Cells["ID"].Value.ToString(),
                    row.Cells["Name"].Value.ToString()));
                strTicket.Append(string.Format(ITEM_COUNT,
                    row.Cells["SellCount"].Value.ToString(),
                    row.Cells["OutPrice"].Value.ToString()));
                strTicket.AppendLine(string.Format(ITEM_SUM, 
                    row.Cells["SUM"].Value.ToString()));
            }
            strTicket.AppendLine(SEPL);
            // The total here is ticket.Pay, and the second field is the logged-in user id, printed
            // as cashier.
            strTicket.AppendLine(string.Format(SUM, pay, UserLogin.UserID));
            strTicket.AppendLine(SEPL);
            strTicket.AppendLine(ROOT);
            strTicket.AppendLine();
            strTicket.AppendLine();
            strTicket.AppendLine();
            strTicket.AppendLine();
            return strTicket.ToString();
        }

        /// <summary>
        /// Rows come from MdcChsData, but the consumption id and the total come from MdcData, so
        /// both must be filled. Each row prints one line; ID 2, Name B, SellCount 3, Unit g and
        /// Amount 9 give "2.B 3g×9".
        /// </summary>
        private string GetMdcChsTXTPrint(Ticket ticket)
        {
            DataGridView dgvList = ticket.MdcChsData.Data;
            string consumptionID = ticket.MdcData.ConsumptionID;
            string pay = ticket.MdcData.Sum;

            StringBuilder strTicket = new StringBuilder();
            strTicket.AppendLine(string.Format(CONSUMP_ID, consumptionID));
            strTicket.AppendLine(string.Format(DATE, DateTime.Now.ToString("yyyy.MM.dd HH:mm")));
            strTicket.AppendLine(SEPL);
            foreach (DataGridViewRow row in dgvList.Rows)
            {
                strTicket.AppendLine(string.Format(ITEM_CHS,
                    row.Cells["ID"].Value.ToString(), 
                    row.Cells["Name"].Value.ToString(), 
                    row.Cells["SellCount"].Value.ToString(),
                    row.Cells["Unit"].Value.ToString(),
                    row.Cells["Amount"].Value.ToString()));
            }
            strTicket.AppendLine(SEPL);
            strTicket.AppendLine(string.Format(SUM, pay, UserLogin.UserID));
            strTicket.AppendLine(SEPL);
            strTicket.AppendLine(ROOT);
            strTicket.AppendLine();
            strTicket.AppendLine();
            strTicket.AppendLine();
            strTicket.AppendLine();
            return strTicket.ToString();
        }

        /// <summary>
        /// Writes nothing when ParaPort.acceptPrint is false. The header goes out in its own
        /// open-write-close of the port, and a false result from it raises an exception that
        /// PosPrint.Print catches. The body is a second, separate write. MDCType.Medicine selects
        /// the two-line layout, and any other type selects the one-line layout.
        /// </summary>
        public override void Print(Ticket ticket)
        {
            if (ParaPort.acceptPrint)
            {
                if (!ParaPort.print(HEAD + Environment.NewLine))
                    throw new Exception("打印错误");
                if (ticket.MDCType == MdcType.Medicine)
                    ParaPort.print(GetMdcTXTPrint(ticket));
                else
                    ParaPort.print(GetMdcChsTXTPrint(ticket));
            }
        }

        /// <summary>
        /// Centers the store name over the separator by prefixing half the length difference in
        /// spaces. A name 7 characters shorter than SEPL gets 7/2 = 3 spaces, because integer
        /// division drops the remainder. A name as long as SEPL or longer gets no padding. Length
        /// counts characters, not printed width.
        /// </summary>
        private string GetHead()
        {
            string strHead = RegisterInfo.Drugstore;
            int padLinght = (SEPL.Length - RegisterInfo.Drugstore.Length) / 2;
            if (padLinght > 0)
            {
                for (int i = 0; i < padLinght; ++i)
                {
                    strHead = " " + strHead;
                }
            }
            return strHead;
        }

        /// <summary>
        /// 打开钱箱
        /// </summary>
        /// <param name="boxType">钱箱打开型号</param>
        /// <param name="boxPort">钱箱接口</param>
        public override void OpenCashBox(int boxType, string boxPort)
        {
            // CashBox keeps the type and port in static fields, so these values stay set for any
            // later CashBox.OpenCashBox call from anywhere.
            CashBox.BoxType = boxType;
            CashBox.BoxPort = boxPort;
            CashBox.OpenCashBox(null);
        }

        /// <summary>
        /// Sends the text as it is, with no header and no acceptPrint check, and ignores the write
        /// result.
        /// </summary>
        public override void TestPrint(string txtPrint)
        {
            ParaPort.print(txtPrint);
        }

        /// <summary>
        /// Builds a fixed sample receipt for previewing the layout. Its item totals 2 and 6 add up
        /// to the printed total 8.
        /// </summary>
        public override string GetPrintTXT()
        {
            StringBuilder strTicket = new StringBuilder();
            strTicket.AppendLine(HEAD);
            strTicket.AppendLine(string.Format(CONSUMP_ID, "X0901110000008"));
            strTicket.AppendLine(string.Format(DATE, DateTime.Now.ToString("yyyy.MM.dd HH:mm")));
            strTicket.AppendLine(SEPL);
            strTicket.AppendLine(string.Format(ITEM_NAME, 1, "三九感冒"));
            strTicket.Append(string.Format(ITEM_COUNT, 1, 2));
            strTicket.AppendLine(string.Format(ITEM_SUM, 2));
            strTicket.AppendLine(string.Format(ITEM_NAME, 2, "诺氟沙星胶囊"));
            strTicket.Append(string.Format(ITEM_COUNT, 1, 6));
            strTicket.AppendLine(string.Format(ITEM_SUM, 6));
            strTicket.AppendLine(SEPL);
            strTicket.AppendLine(string.Format(SUM, 8, UserLogin.UserID));
            strTicket.AppendLine(SEPL);
            strTicket.AppendLine(ROOT);
            strTicket.AppendLine("打印测试");
            strTicket.AppendLine();
            strTicket.AppendLine();
            strTicket.AppendLine();
            return strTicket.ToString();
        }

    }

    /// <summary>
    /// Static state and routing for cash drawer commands: BoxType picks the command string and
    /// BoxPort picks the channel.
    /// </summary>
    public class CashBox
    {
        public static int BoxType = 0;//0:A型 = 1:B型  ;2:C型 ;3:D型 ; 4; E型; 5:F型;6:G型 ;7:H型 ; 8:I型; 9:J型
        public static string BoxPort = "LPT1";

        /// <summary>
        /// Any exception, such as a serial port that cannot be opened, is reported in a message box
        /// and not rethrown.
        /// </summary>
        public static void OpenCashBox(object stateinfo)
        {
            try
            {
                string a = 139 + " " + '0' + '2';
                // Types 1 to 9 replace the default command. Type 0 and any unlisted value keep the
                // default string set above.
                switch (BoxType)
                {
                    case 1:
                        a = Convert.ToChar(0x1b) + "p" + Convert.ToChar(0) + Convert.ToChar(60) + Convert.ToChar(0xff);
                        break;
                    case 2:
                        a = Convert.ToChar(0x1b) + "p" + Convert.ToChar(0) + Convert.ToChar(25) + Convert.ToChar(0xfa);
                        break;
                    case 3:
                        a = Convert.ToChar(0x1b) + "p" + Convert.ToChar(0) + Convert.ToChar(25) + Convert.ToChar(0xff);
                        break;
                    case 4:
                        a = 315 + "";
                        break;
                    case 5:
                        a = 366 + "";
                        break;
                    case 6:
                        a = 389 + "";
                        break;
                    case 7:
                        a = 339 + "";
                        break;
                    case 8:
                        a = 489 + "";
                        break;
                    case 9:
                        a = "\n";
                        break;
                    default:
                        break;
                }

                  // The port object is created for every BoxPort value, but it is only opened and
                  // written in the COM1/COM2 branch.
                  System.IO.Ports.SerialPort serialPort = new System.IO.Ports.SerialPort(BoxPort);
                  // Latin-1 sends each character as its byte. The default ASCII would send 0xFA and
                  // 0xFF as '?'.
                  serialPort.Encoding = Encoding.GetEncoding(28591);
                
                // Port names other than the four listed send nothing and raise no error. COMN
                // ignores both the command string and BoxType and calls SerialPortOutput instead.
                switch (BoxPort)
                {
                    case "LPT1":
                        OpenPrintCash(a);
                        break;
                    case "COMN":
                        SerialPortOutput.OpenCashBox();
                        break;

                    case "COM1":
                    case "COM2":
                        serialPort.Open();
                        // Write sends a through the Latin-1 encoding set above, and the port is
                        // closed right after.
                        if (serialPort.IsOpen)
                        {
                            serialPort.Write(a);
                            serialPort.Close();
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message + "不能打开钱箱!", "错误", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Sends the command through LPrinter. The ticket printer setting is used unless it equals
        /// the default-printer label, in which case LPrinter's own printer name is kept. If Open
        /// fails, the method returns without any message.
        /// </summary>
        private static void OpenPrintCash(string openCommand)
        {
            LPrinter lPrinter = new LPrinter();
            if (SysDispositionFCD.TicketPrinter !="默认打印机" )
            {lPrinter.PrinterName = SysDispositionFCD.TicketPrinter;}
            if (!lPrinter.Open("Open CashBox")) 
                return;
            lPrinter.Print(openCommand);
            lPrinter.Close();
        }

    }

    /// <summary>
    /// Raw port access through kernel32. The instance methods share iHandle, fs and sw, so
    /// PrintOpen must run before PrintLine and PrintEnd. The static print opens and closes its own
    /// handle on each call.
    /// </summary>
    public class ParaPort
    {
        /// <summary>
        /// Win32 values. OPEN_EXISTING makes CreateFile fail, rather than create a file, when the
        /// port name cannot be opened.
        /// </summary>
        public const int FILE_ATTRIBUTE_NORMAL = 128;
        public const int NOPARITY = 0;
        public const int ONESTOPBIT = 0;
        public const uint GENERIC_READ = 0x80000000;
        public const uint GENERIC_WRITE = 0x40000000;
        public const int OPEN_EXISTING = 3;
        public System.IO.FileStream fs;
        public System.IO.StreamWriter sw;
        private IntPtr iHandle;
        /// <summary>
        /// Port opened by PrintOpen and PrintESC; the static print always opens LPT1 instead.
        /// </summary>
        public static string prnPort = "LPT1";
        /// <summary>
        /// When false, FilePrinter.Print writes nothing.
        /// </summary>
        public static bool acceptPrint = true;

        [System.Runtime.InteropServices.DllImport("kernel32.dll",
        CharSet = System.Runtime.InteropServices.CharSet.Auto)]

        private static extern IntPtr CreateFile(
        string lpFileName, // 文件名
        uint dwDesiredAccess, // 访问模式
        int dwShareMode, // 共享模式
        int lpSecurityAttributes, // 指向安全属性的指针
        int dwCreationDisposition, // 如何创建
        int dwFlagsAndAttributes, // 文件属性
        int hTemplateFile // 用于复制文件句柄
        );

        [System.Runtime.InteropServices.DllImport("kernel32.dll")]
        public static extern bool WriteFile(IntPtr hFile, // 文件句柄
        byte[] lpBuffer, // 写入数据的缓冲区指针
        int nNumberOfBytesToWrite, // 要写入数据的字节数
        int lpNumberOfBytesWritten, // 实际写入数据的字节数
        // 重叠 I/O 所需的 OVERLAPPED 结构
        IntPtr lpOverlapped
        );

        [System.Runtime.InteropServices.DllImport("kernel32.dll")]
        public static extern bool CloseHandle(IntPtr hObject); // 对象句柄


        public ParaPort()
        {

        }

        /// <summary>
        /// Opens prnPort with no sharing, so the call fails while another handle holds the port. A
        /// -1 handle is INVALID_HANDLE_VALUE and raises an exception. Otherwise the handle is
        /// wrapped in a FileStream and a StreamWriter that uses the system default encoding.
        /// </summary>
        public bool PrintOpen()
        {
            iHandle = CreateFile(
               prnPort, // 文件名
               GENERIC_READ | GENERIC_WRITE, // 访问模式
               0, // 共享模式
               0, // 安全属性
               OPEN_EXISTING, // 创建模式
               0, // 文件属性
               0 // 用于复制文件句柄
               );

            if (iHandle.ToInt32() == -1)
            {
                throw new Exception("没有连接打印机！");
            }

            fs = new System.IO.FileStream(iHandle, System.IO.FileAccess.ReadWrite);
            System.Text.Encoding encoding = System.Text.Encoding.Default;
            sw = new System.IO.StreamWriter(fs, encoding);
            return true;
        }

        public void PrintLine(string str)
        {
            sw.WriteLine(str);
        }

        /// <summary>
        /// The writer is closed first so its buffered text is flushed to the stream before the
        /// stream closes.
        /// </summary>
        public void PrintEnd()
        {
            sw.Close();
            fs.Close();
        }

        //转换指令
        public bool PrintESC(int iSelect)
        {
            iHandle = CreateFile(prnPort, GENERIC_READ | GENERIC_WRITE, 0, 0, OPEN_EXISTING, 0, 0);

                // Unlike PrintOpen, a failed open here shows a message and returns false instead
                // of throwing.
                if (iHandle.ToInt32() == -1)
                {
                    System.Windows.Forms.MessageBox.Show("没有连接打印机！", "提示", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                    return false;
                }

                fs = new System.IO.FileStream(iHandle, System.IO.FileAccess.ReadWrite);
                string strCommand;
                byte[] byteCommand = new byte[80];
                int i;

                // Each case builds a command as a string of chars. Plain integers in the
                // concatenation add their decimal digits as text, not single bytes. Case 4 and all
                // other values fall to the default command.
                switch (iSelect)
                {
                    case 0:
                        strCommand = "" + (char)27 + (char)64 + (char)27 + (char)106 + (char)255 + (char)27 + (char)106 + (char)125;
                        break;
                    case 1:
                        strCommand = "" + (char)27 + (char)64 + (char)27 + (char)74 + (char)255;
                        break;
                    case 2:
                        strCommand = "" + (char)27 + (char)64 + (char)12;
                        break;
                    case 3:
                        strCommand = "" + (char)27 + (char)112 + 0 + (char)50;
                        break;
                    case 5:
                        strCommand = "" + (char)27 + (char)37 + 1;
                        break;
                    case 6:
                        strCommand = "" + (char)28 + (char)50 + 254 + 161 + 0 + 31 + 192 + 0 + 120 + 48;
                        break;
                    default:
                        strCommand = "" + (char)27 + (char)64 + (char)12;
                        break;
                }

                // Each char is truncated to one byte, and every command here fits inside the
                // 80-byte buffer.
                for (i = 0; i < strCommand.Length; i++)
                {
                    byteCommand[i] = (byte)strCommand[i];
                }
                // The whole 80-byte buffer is written, so the command is followed by zero bytes up
                // to that length.
                fs.Write(byteCommand, 0, byteCommand.Length);
                fs.Close();
                return true;
        }

        /// <summary>
        /// GetEncoding(0) gives the system's default ANSI code page, so Chinese text is sent in
        /// that code page's multi-byte form. The port is opened, written once and closed on every
        /// call.
        /// </summary>
        public static bool print(string pstr) 
        {
            IntPtr iHandle = new IntPtr();
            bool boolTmep;
            byte[] buffer_byte = new byte[] { };

            int err = 0;

            System.Text.Encoding encoding = System.Text.Encoding.GetEncoding(0);
            buffer_byte = encoding.GetBytes(pstr);

            try
            {
                // 打开并行端口
                iHandle = CreateFile(
                    "LPT1", // 文件名
                    GENERIC_READ | GENERIC_WRITE, // 访问模式
                    0, // 共享模式
                    0, // 安全属性
                    OPEN_EXISTING, // 创建模式
                    0, // 文件属性
                    0 // 用于复制文件句柄
                    );

                if (iHandle.ToInt32() == -1)
                {
                    throw (new System.Exception("打开并行端口出错！")); ;
                }

                // 向并行端口送出数据
                boolTmep = WriteFile(iHandle, // 文件句柄
                    buffer_byte, // 写入数据的缓冲区指针
                    buffer_byte.Length, // 要写入数据的字节数
                    err, // 实际写入数据的字节数
                    IntPtr.Zero
                    );

            }
            catch (Exception e)
            {
                // Rewrapping keeps only the message, so the original exception type and stack
                // trace are lost to the caller.
                throw (new System.Exception(e.Message));
            }
            finally
            {
                // 关闭并行端口
                CloseHandle(iHandle);
            }
            // The result comes from WriteFile: false when the bytes did not reach the port.
            return boolTmep;
        }
    }
}
