/*
 * Starts a small Python program that opens a pseudo-terminal, links its slave end at PortName, and
 * listens to what the program under test writes there. The script cuts the byte stream into frames
 * using the big-endian length in bytes 1 and 2 plus 4. It appends each frame to the log as one hex
 * line and writes the fixed reply after every frame. Frames parses that log back into byte arrays,
 * and Dispose kills the process and deletes the temporary folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace GH615_PC_Utility.Tests
{
    /// <summary>
    /// A pty peer that is not a working watch, for the tests of what the program sends and how it
    /// takes a broken reply. It writes every frame it receives to a file, one hex line each, and
    /// answers with the reply the test gives (hex; "" for none, "echo" for an empty frame of the
    /// same command).
    /// </summary>
    internal sealed class PtyPeer : IDisposable
    {
        /// <summary>
        /// A frame is held in the buffer until it is complete: with a length field of 3 the frame
        /// is 7 bytes, so a shorter buffer waits for the next read. The echo reply is the received
        /// command byte followed by three zeros.
        /// </summary>
        private const string script =
            "import os, pty, sys, tty\n" +
            "m, s = pty.openpty()\n" +
            "tty.setraw(s)\n" +
            "os.symlink(os.ttyname(s), sys.argv[1])\n" +
            "buf = b''\n" +
            "while True:\n" +
            "    buf += os.read(m, 4096)\n" +
            "    while len(buf) > 3 and len(buf) >= (buf[1] << 8 | buf[2]) + 4:\n" +
            "        n = (buf[1] << 8 | buf[2]) + 4\n" +
            "        with open(sys.argv[2], 'a') as f:\n" +
            "            f.write(buf[:n].hex() + '\\n')\n" +
            "        os.write(m, bytes([buf[3], 0, 0, 0]) if sys.argv[3] == 'echo' else bytes.fromhex(sys.argv[3]))\n" +
            "        buf = buf[n:]\n";

        private readonly Process process;
        private readonly string folder;
        private readonly string log;

        public PtyPeer(string reply)
        {
            folder = Path.Combine(Path.GetTempPath(), "peer-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            PortName = Path.Combine(folder, "COM9");
            log = Path.Combine(folder, "frames.txt");
            File.WriteAllText(Path.Combine(folder, "peer.py"), script);

            // The reply is passed as the third argument. An empty string makes bytes.fromhex
            // return no bytes, so nothing is written back.
            ProcessStartInfo info = new ProcessStartInfo("python3", "peer.py \"" + PortName + "\" \"" + log + "\" \"" + reply + "\"");
            info.WorkingDirectory = folder;
            info.UseShellExecute = false;
            info.EnvironmentVariables.Remove("LD_PRELOAD");
            process = Process.Start(info);
            // Polls up to 100 times at 50 ms, about five seconds, for the script to create the
            // link.
            for (int i = 0; i < 100 && !File.Exists(PortName); i++)
                Thread.Sleep(50);
            Assert.True(File.Exists(PortName), "peer did not start");
        }

        public string PortName { get; private set; }

        public List<byte[]> Frames
        {
            get
            {
                List<byte[]> frames = new List<byte[]>();
                if (File.Exists(log))
                    foreach (string line in File.ReadAllLines(log))
                    {
                        // Each log line holds two hex digits per byte, and ReadAllLines has
                        // already dropped the newline, so half the line length is the frame
                        // length.
                        byte[] frame = new byte[line.Length / 2];
                        for (int i = 0; i < frame.Length; i++)
                            frame[i] = Convert.ToByte(line.Substring(2 * i, 2), 16);
                        frames.Add(frame);
                    }
                return frames;
            }
        }

        public void Dispose()
        {
            // Errors while stopping the process or deleting the folder are swallowed, so Dispose
            // cannot fail a test that has already finished.
            try
            {
                if (!process.HasExited)
                    process.Kill();
                process.WaitForExit();
                process.Dispose();
            }
            catch (Exception)
            {
            }
            try
            {
                Directory.Delete(folder, true);
            }
            catch (Exception)
            {
            }
        }
    }
}
