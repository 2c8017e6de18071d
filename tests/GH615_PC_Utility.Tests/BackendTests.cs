using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace GH615_PC_Utility.Tests
{
    /// <summary>
    /// clsBackend against the watch stand-in on a pty (and, for the failure cases, against a
    /// small fake peer that answers wrongly or not at all).
    /// </summary>
    public class BackendTests : IDisposable
    {
        private readonly string savedPoName;
        private readonly int savedBaud;
        private readonly string portFile = AppDomain.CurrentDomain.BaseDirectory + "Port.ini";
        private readonly string savedPortFile;

        public BackendTests()
        {
            savedPoName = clsBackend.poName;
            savedBaud = clsBackend.baudRate;
            savedPortFile = File.Exists(portFile) ? File.ReadAllText(portFile) : null;
            clsDB.divLgnName625 = false;
        }

        public void Dispose()
        {
            clsBackend.poName = savedPoName;
            clsBackend.baudRate = savedBaud;
            if (savedPortFile == null)
                File.Delete(portFile);
            else
                File.WriteAllText(portFile, savedPortFile);
        }

        [Fact]
        public void Backend_TrackListReplyIsLeftInDataBytes()
        {
            using (WatchStandIn watch = new WatchStandIn("505"))
            {
                clsBackend.poName = watch.PortName;
                clsTrackFile.dataBytes = null;
                clsTrackFile track = new clsTrackFile();

                Assert.True(track.GetTrackHeader());

                byte[] reply = clsTrackFile.dataBytes;
                int length = reply[1] << 8 | reply[2];
                Assert.Equal(0x78, reply[0]);
                Assert.Equal(length + 4, reply.Length);
                Assert.Equal(clsCheckSum.getCheckSum(reply), reply[reply.Length - 1]);
                Assert.NotEqual(0, length);
                Assert.Equal(0, length % 24);
                Assert.Equal(length / 24, clsTrackFile.dtTrackHead.Rows.Count);

                // A second read on the same instance parses the same headers.
                DataTable first = clsTrackFile.dtTrackHead;
                Assert.True(track.GetTrackHeader());
                Assert.Equal(first.Rows.Cast<DataRow>().Select(r => r[0] + "|" + r[1]), clsTrackFile.dtTrackHead.Rows.Cast<DataRow>().Select(r => r[0] + "|" + r[1]));
            }
        }

        /// <summary>
        /// Reading a training record first initialises the training memory (0x80) with a frame that
        /// carries its checksum.
        /// </summary>
        [Fact]
        public void Backend_TrainModeRequestCarriesItsChecksum()
        {
            using (PtyPeer peer = new PtyPeer("echo"))
            {
                clsBackend.poName = peer.PortName;

                new clsTrackFile().GetTrackFile();

                Assert.Equal(new byte[] { 0x02, 0x00, 0x05, 0x80, 0x00, 0x01, 0x00, 0x01, 0x85 }, peer.Frames[0]);
            }
        }

        [DllImport("libc", SetLastError = true)]
        private static extern int symlink(string target, string link);

        /// <summary>
        /// Port settings preselect the saved port: a saved COM1 beside COM10 (the names Mono lists
        /// as /dev/ttyUSB1 and /dev/ttyUSB10).
        /// </summary>
        [Fact]
        public void PortSettings_PreselectsTheSavedPort()
        {
            List<string> made = new List<string>();
            foreach (string link in new[] { "/dev/ttyUSB1", "/dev/ttyUSB10" })
                if (!File.Exists(link) && symlink("/dev/null", link) == 0)
                    made.Add(link);
            try
            {
                new clsBackend().writePortFile("COM1", 115200);
                Model.LogIn("505");
                using (FrmConfiguration form = new FrmConfiguration())
                {
                    form.Show();
                    ComboBox ports = (ComboBox)form.Controls.Find("cboPortName", true)[0];
                    Assert.Contains("COM10", ports.Items.Cast<string>());
                    Assert.Equal("COM1", ports.SelectedItem);
                    form.Close();
                }
            }
            finally
            {
                foreach (string link in made)
                    File.Delete(link);
            }
        }

        [Fact]
        public void Backend_TestPortFindsWatchAndSavesPort()
        {
            using (WatchStandIn watch = new WatchStandIn("505"))
            {
                clsBackend.poName = "";

                Assert.True(new clsBackend().testPort(watch.PortName, 115200));

                Assert.Equal("COM7", clsBackend.poName);
                Assert.Contains("PortName=COM7", File.ReadAllText(portFile));
                Assert.Contains("BaudRate=115200", File.ReadAllText(portFile));
            }
        }

        [Fact]
        public void Backend_TestPortRejectsSilentPort()
        {
            using (PtyPeer peer = new PtyPeer(""))
            {
                new clsBackend().writePortFile("COM1", 115200);

                Assert.False(new clsBackend().testPort(peer.PortName, 115200));

                Assert.Equal("COM1", clsBackend.poName);
                Assert.Contains("PortName=COM1", File.ReadAllText(portFile));
            }
        }

        [Fact]
        public void Backend_ReplyWithBadChecksumIsRejected()
        {
            using (PtyPeer peer = new PtyPeer("7800010500"))
            {
                clsBackend.poName = peer.PortName;
                byte[] before = new byte[] { 1, 2, 3 };
                clsTrackFile.dataBytes = before;

                Assert.False(new clsBackend().ComSend(new byte[] { 0x02, 0x00, 0x01, 0x78, 0x79 }, 24));

                Assert.Same(before, clsTrackFile.dataBytes);
            }
        }

        [Fact]
        public void Backend_ConfigurationRoundTrip()
        {
            using (WatchStandIn watch = new WatchStandIn("505"))
            {
                clsBackend.poName = watch.PortName;
                GH505.clsBackend reader = new GH505.clsBackend();
                Assert.True(reader.GetCofiguration());
                Assert.NotEqual("", reader.objSysConfigGH.deviceName);

                // Filled like frmsysinfo's Save button does, on a fresh instance.
                clsBackend writer = new clsBackend();
                writer.objSysConfigGH.userName = "Tester";
                writer.objSysConfigGH.dobDay = "9";
                writer.objSysConfigGH.dobMonth = "3";
                writer.objSysConfigGH.dobYear = "1985";
                writer.objSysConfigGH.gender = "Female";
                writer.objSysConfigGH.age = 40;
                writer.objSysConfigGH.weightlb = "150";
                writer.objSysConfigGH.weightKg = "68";
                writer.objSysConfigGH.hightInch = "67";
                writer.objSysConfigGH.hightCm = "170";
                Assert.True(writer.SetCofiguration());

                reader = new GH505.clsBackend();
                Assert.True(reader.GetCofiguration());
                clsSysConfigGH c = reader.objSysConfigGH;
                Assert.Equal("Tester", c.userName);
                Assert.Equal("9", c.dobDay);
                Assert.Equal("3", c.dobMonth);
                Assert.Equal("1985", c.dobYear);
                Assert.Equal("Female", c.gender);
                Assert.Equal(40, c.age);
                Assert.Equal("150", c.weightlb);
                Assert.Equal("68", c.weightKg);
                Assert.Equal("67", c.hightInch);
                Assert.Equal("170", c.hightCm);
                Assert.Contains("Tester", watch.State);
            }
        }
    }
}
