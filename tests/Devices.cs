using System;
using System.Diagnostics;
using System.Drawing.Printing;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

// The tests share the devices (the CUPS queue's file, the port files and CashBox's settings).
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CalmeVik.GBMMS.Windows.POS.Print.Tests
{
    /// <summary>
    /// The devices that the tests read: the stand-ins of stubs/ take a port or printer name as a
    /// file in the working directory; the ticket printer is the default CUPS queue.
    /// </summary>
    static class Devices
    {
        /// <summary>
        /// PosPrint shows a MessageBox on any error, and under Xvfb it waits for a click forever:
        /// a call that does not return in time fails the test instead.
        /// </summary>
        public static void Run(Action job)
        {
            ExceptionDispatchInfo error = null;
            Thread thread = new Thread(() =>
            {
                try { job(); }
                catch (Exception ex) { error = ExceptionDispatchInfo.Capture(ex); }
            });
            thread.IsBackground = true;
            thread.Start();
            Assert.True(thread.Join(TimeSpan.FromSeconds(60)), "no return: a MessageBox is waiting");
            if (error != null)
                error.Throw();
        }

        public static string File(string name)
        {
            return Path.Combine(Environment.CurrentDirectory, name);
        }

        /// <summary>
        /// The file that the default CUPS queue writes each job to, emptied for the next job.
        /// </summary>
        public static string QueueFile()
        {
            string printer = new PrinterSettings().PrinterName;
            string device = Output("lpstat", "-v " + printer);
            string file = Regex.Match(device, ":\\s*(file:)?//(/\\S+)").Groups[2].Value;
            System.IO.File.Delete(file);
            return file;
        }

        /// <summary>
        /// Waits for a whole PostScript job in the queue's file.
        /// </summary>
        public static string WaitForJob(string file)
        {
            for (int i = 0; i < 300; i++)
            {
                if (System.IO.File.Exists(file))
                {
                    string job = System.IO.File.ReadAllText(file);
                    if (job.Contains("%%EOF"))
                        return job;
                }
                Thread.Sleep(100);
            }
            throw new TimeoutException("no job reached " + file);
        }

        /// <summary>
        /// A pseudo-terminal linked under the port's name, whose other side socat copies into
        /// the file received.
        /// </summary>
        public static Process OpenSerialDevice(string port, string received)
        {
            System.IO.File.Delete(File(port));
            System.IO.File.WriteAllBytes(received, new byte[0]);
            Process socat = Process.Start(new ProcessStartInfo("socat",
                "-u PTY,raw,echo=0,link=" + File(port) + " OPEN:" + received + ",append")
            { UseShellExecute = false });
            for (int i = 0; i < 100 && !System.IO.File.Exists(File(port)); i++)
                Thread.Sleep(50);
            return socat;
        }

        /// <summary>
        /// The bytes that reached the file, once count of them have arrived.
        /// </summary>
        public static byte[] WaitForBytes(string file, int count)
        {
            for (int i = 0; i < 100 && new FileInfo(file).Length < count; i++)
                Thread.Sleep(50);
            return System.IO.File.ReadAllBytes(file);
        }

        static string Output(string command, string arguments)
        {
            Process process = Process.Start(new ProcessStartInfo(command, arguments)
            { UseShellExecute = false, RedirectStandardOutput = true });
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return output;
        }
    }
}
