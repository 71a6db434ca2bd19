using System.IO.Ports;

namespace CalmeVik.GBMMS.Common
{
    /// <summary>
    /// 串口钱箱
    /// </summary>
    public class SerialPortOutput
    {
        /// <summary>
        /// 钱箱串口名称
        /// </summary>
        public static string PortName = "COM3";

        /// <summary>
        /// Sends the drawer pulse ESC p 0 60 255 and closes the port.
        /// </summary>
        public static void OpenCashBox()
        {
            byte[] pulse = { 0x1b, (byte)'p', 0, 60, 0xff };
            SerialPort serialPort = new SerialPort(PortName);
            serialPort.Open();
            serialPort.Write(pulse, 0, pulse.Length);
            serialPort.Close();
        }
    }
}
