using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace GH615_PC_Utility.Tests
{
    /// <summary>
    /// Runs the watch stand-in (stubs/watch/watch.py) on a pseudo-terminal for the length of a
    /// test:
    ///
    ///     using (WatchStandIn watch = new WatchStandIn("505"))
    ///     {
    ///         clsBackend.poName = watch.PortName;   // the program now talks to the stand-in
    ///         ...
    ///         string json = watch.State;
    ///     }
    ///
    /// Each instance gets its own temporary folder holding the port link (COM7) and the state
    /// file. The test process must run with LD_PRELOAD=&lt;repo&gt;/stubs/watch/fakemodem.so so
    /// that System.IO.Ports can open the pty; the library is built here if it is missing (it then
    /// takes effect from the next run on).
    /// </summary>
    internal sealed class WatchStandIn : IDisposable
    {
        private const int SIGTERM = 15;
        private const int readyTimeout = 20000;

        private readonly Process process;
        private readonly StringBuilder output = new StringBuilder();
        private readonly ManualResetEvent ready = new ManualResetEvent(false);

        /// <param name="model">505, 625, 625XT, 580P, 580B or 1000.</param>
        /// <param name="full">Start with no free memory: every upload is answered "memory full".</param>
        public WatchStandIn(string model, bool full = false)
        {
            Model = model;
            Folder = Path.Combine(Path.GetTempPath(), "watch-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            PortName = Path.Combine(Folder, "COM7");
            StatePath = Path.Combine(Folder, "state.json");
            BuildFakeModem();

            ProcessStartInfo info = new ProcessStartInfo("python3");
            info.Arguments = "\"" + Path.Combine(RepoRoot, "stubs", "watch", "watch.py") + "\" --model " + model +
                             " --link \"" + PortName + "\" --state \"" + StatePath + "\"" + (full ? " --full" : "");
            info.WorkingDirectory = Folder;
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            info.RedirectStandardError = true;
            // The stand-in is a plain python process: the preload is only for the test process.
            info.EnvironmentVariables.Remove("LD_PRELOAD");

            process = new Process();
            process.StartInfo = info;
            process.OutputDataReceived += OnOutput;
            process.ErrorDataReceived += OnError;
            process.Start();
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();

            Stopwatch clock = Stopwatch.StartNew();
            while (!ready.WaitOne(100) && !process.HasExited && clock.ElapsedMilliseconds < readyTimeout)
            {
            }
            if (!ready.WaitOne(0) || process.HasExited)
            {
                string text = Output;
                Dispose();
                throw new InvalidOperationException("The watch stand-in did not start (" + info.Arguments + "):\n" + text);
            }
        }

        /// <summary>
        /// Model given to the stand-in.
        /// </summary>
        public string Model { get; private set; }

        /// <summary>
        /// Temporary folder of this instance (deleted on Dispose).
        /// </summary>
        public string Folder { get; private set; }

        /// <summary>
        /// Absolute path of the port link, e.g. /tmp/watch-.../COM7; open it with SerialPort or
        /// give it to clsBackend.poName / testPort.
        /// </summary>
        public string PortName { get; private set; }

        /// <summary>
        /// The stand-in's state file (JSON, rewritten after every change).
        /// </summary>
        public string StatePath { get; private set; }

        /// <summary>
        /// The stand-in's current state as raw JSON text ("" if not written yet).
        /// </summary>
        public string State
        {
            get
            {
                for (int i = 0; i < 20; i++)
                {
                    try
                    {
                        if (File.Exists(StatePath))
                        {
                            string text = File.ReadAllText(StatePath);
                            if (text.Trim() != "")
                                return text;
                        }
                    }
                    catch (IOException)
                    {
                    }
                    Thread.Sleep(50);
                }
                return "";
            }
        }

        /// <summary>
        /// Everything the stand-in printed so far (stdout and stderr).
        /// </summary>
        public string Output
        {
            get
            {
                lock (output)
                {
                    return output.ToString();
                }
            }
        }

        /// <summary>
        /// The checkout folder (the one holding GH615_PC_Utility.csproj).
        /// </summary>
        public static string RepoRoot
        {
            get
            {
                string dir = AppDomain.CurrentDomain.BaseDirectory;
                while (dir != null && !File.Exists(Path.Combine(dir, "GH615_PC_Utility.csproj")))
                    dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
                if (dir == null)
                    throw new InvalidOperationException("GH615_PC_Utility.csproj not found above " + AppDomain.CurrentDomain.BaseDirectory);
                return dir;
            }
        }

        /// <summary>
        /// Stops the stand-in (SIGTERM, so that it removes its links) and deletes the folder.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (!process.HasExited)
                {
                    kill(process.Id, SIGTERM);
                    if (!process.WaitForExit(5000))
                        process.Kill();
                    process.WaitForExit();
                }
                process.Dispose();
                ready.Close();
            }
            catch (Exception)
            {
            }
            try
            {
                Directory.Delete(Folder, true);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Builds stubs/watch/fakemodem.so from fakemodem.c when it is missing.
        /// </summary>
        public static void BuildFakeModem()
        {
            string dir = Path.Combine(RepoRoot, "stubs", "watch");
            if (File.Exists(Path.Combine(dir, "fakemodem.so")))
                return;
            ProcessStartInfo info = new ProcessStartInfo("gcc", "-shared -fPIC -O2 -o fakemodem.so fakemodem.c -ldl");
            info.WorkingDirectory = dir;
            info.UseShellExecute = false;
            info.EnvironmentVariables.Remove("LD_PRELOAD");
            using (Process gcc = Process.Start(info))
            {
                gcc.WaitForExit();
                if (gcc.ExitCode != 0)
                    throw new InvalidOperationException("gcc could not build " + Path.Combine(dir, "fakemodem.so"));
            }
        }

        private void OnOutput(object sender, DataReceivedEventArgs e)
        {
            if (e.Data == null)
                return;
            OnError(sender, e);
            if (e.Data.StartsWith("ready"))
                ready.Set();
        }

        private void OnError(object sender, DataReceivedEventArgs e)
        {
            if (e.Data == null)
                return;
            lock (output)
            {
                output.AppendLine(e.Data);
            }
        }

        [DllImport("libc", SetLastError = true)]
        private static extern int kill(int pid, int sig);
    }
}
