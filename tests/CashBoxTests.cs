/*
 * Checks that PosPrint.OpenCashBox delivers the drawer pulse to a device file in the working
 * directory. The first two tests read the file named after the default printer, once with the
 * ticket printer reachable and once with it set to an absent name. The last two open a
 * pseudo-terminal with socat and read the bytes copied into a temporary file.
 */
using System;
using System.Diagnostics;
using System.Drawing.Printing;
using System.IO;
using CalmeVik.GBMMS.Common;
using CalmeVik.GBMMS.Facade;
using Xunit;

namespace CalmeVik.GBMMS.Windows.POS.Print.Tests
{
    /// <summary>
    /// The cash drawer: the drawer command that reaches the printer's or the serial port's device.
    /// </summary>
    public class CashBoxTests
    {
        [Fact]
        public void OpenCashBoxSendsThePulseThroughTheDefaultPrinter()
        {
            // Emptied first, so the assertion sees only this call's bytes.
            string printer = Devices.File(new PrinterSettings().PrinterName);
            File.WriteAllBytes(printer, new byte[0]);
            try
            {
                Devices.Run(() => new PosPrint(1).OpenCashBox(1, "LPT1"));

                // The fourth byte, 60, is the pulse value for box type 1.
                Assert.Equal(new byte[] { 0x1b, (byte)'p', 0, 60, 0xff }, File.ReadAllBytes(printer));
            }
            finally
            {
                File.Delete(printer);
            }
        }

        [Fact]
        public void OpenCashBoxSendsNothingWhileThePrinterCannotBeOpened()
        {
            string printer = Devices.File(new PrinterSettings().PrinterName);
            File.WriteAllBytes(printer, new byte[0]);
            // No file exists under this name, so opening the printer fails. TicketPrinter is
            // static, so the finally block restores it.
            SysDispositionFCD.TicketPrinter = "absent";
            try
            {
                Devices.Run(() => new PosPrint(1).OpenCashBox(1, "LPT1"));

                Assert.False(File.Exists(Devices.File("absent")));
                Assert.Empty(File.ReadAllBytes(printer));
            }
            finally
            {
                SysDispositionFCD.TicketPrinter = "默认打印机";
                File.Delete(printer);
            }
        }

        /// <summary>
        /// Starts the serial device, runs the call, then returns once count bytes have arrived or
        /// the wait ends.
        /// </summary>
        static byte[] Received(string port, Action openCashBox, int count)
        {
            string received = Path.GetTempFileName();
            Process device = Devices.OpenSerialDevice(port, received);
            try
            {
                Devices.Run(openCashBox);
                return Devices.WaitForBytes(received, count);
            }
            finally
            {
                // The check avoids calling Kill on a socat process that has already exited.
                if (!device.HasExited)
                    device.Kill();
                File.Delete(received);
            }
        }

        [Fact]
        public void OpenCashBoxSendsThePulseOfItsTypeThroughTheSerialPort()
        {
            byte[] bytes = Received("COM2", () => new PosPrint(0).OpenCashBox(3, "COM2"), 5);

            // Box type 3 gives pulse value 25 instead of 60.
            Assert.Equal(new byte[] { 0x1b, (byte)'p', 0, 25, 0xff }, bytes);
        }

        [Fact]
        public void OpenCashBoxLeavesCOMNToSerialPortOutput()
        {
            // "COMN" is not used as a port name; the pulse arrives on SerialPortOutput.PortName
            // with the same bytes as that class sends.
            byte[] bytes = Received(SerialPortOutput.PortName,
                () => new PosPrint(1).OpenCashBox(2, "COMN"), 5);

            Assert.Equal(new byte[] { 0x1b, (byte)'p', 0, 60, 0xff }, bytes);
        }
    }
}
