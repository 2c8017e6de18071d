/*
 * Drives the device windows and clsBackend and clsTrackFile calls against a WatchStandIn for a
 * given model, then checks the watch side through its JSON State text. Each test points
 * clsBackend.poName at the peer's port and logs in with a model. Message boxes are answered
 * through MessageBoxEx.TestAnswer, which also records their texts. The port name, mode, waypoint
 * table and route table are saved when an instance is built and restored in Dispose. Dispose also
 * clears TestAnswer and removes the temporary firmware folder.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using Xunit;

namespace GH615_PC_Utility.Tests
{
    /// <summary>
    /// Device information (frmsysinfo), clearing the watch (delAllData) and the firmware update
    /// (frmFirmware) against the watch stand-in.
    /// </summary>
    public class DeviceTests : IDisposable
    {
        private readonly string savedPoName = clsBackend.poName;
        private readonly string savedMode = clsTrackFile.strMode;
        private readonly DataTable savedWayPoints = clsSendData.dtWayPoints;
        private readonly DataTable savedRoute = clsTrackFile.dtRoute;
        /// <summary>
        /// A fresh temp folder per instance, so firmware files from repeated runs cannot collide;
        /// it is only created when FirmwareFile runs.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "device-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            clsBackend.poName = savedPoName;
            clsTrackFile.strMode = savedMode;
            clsSendData.dtWayPoints = savedWayPoints;
            clsTrackFile.dtRoute = savedRoute;
            MessageBoxEx.TestAnswer = null;
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
        }

        /// <summary>
        /// Searches the whole control tree and takes the first match; a missing name throws
        /// IndexOutOfRangeException from [0].
        /// </summary>
        private static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true)[0];
        }

        /// <summary>
        /// The state once it holds text (the stand-in saves firmware progress when idle).
        /// </summary>
        private static string StateWith(WatchStandIn watch, string text)
        {
            // Polls up to 50 times at 100 ms, about five seconds. It returns the last state
            // whether or not the text appeared, so the caller's assertion reports the full state
            // on a timeout.
            for (int i = 0; i < 50 && !watch.State.Contains(text); i++)
                Thread.Sleep(100);
            return watch.State;
        }

        [Fact]
        public void SysInfo_EditSaveAndReopenShowsNewProfile()
        {
            using (WatchStandIn watch = new WatchStandIn("580B"))
            {
                Model.LogIn("580B", "DeviceTester");
                clsBackend.poName = watch.PortName;
                List<string> shown = new List<string>();
                MessageBoxEx.TestAnswer = delegate (string text, string caption, MessageBoxButtons buttons) { shown.Add(text); return DialogResult.OK; };

                using (frmsysinfo form = new frmsysinfo())
                {
                    form.Show();
                    // The first form shows the profile read from the watch: "Runner", born
                    // 1985-06-15, 154 lb / 70 kg, and three records.
                    Assert.Equal("Runner", Find<Control>(form, "lblUName").Text);
                    Assert.Equal(new DateTime(1985, 6, 15).ToString("dd-MMM-yyyy"), Find<Control>(form, "lblDOB").Text);
                    Assert.Equal("154 lb/ 70 kg", Find<Control>(form, "lblWeight").Text);
                    Assert.Equal("GB-580B", Find<Control>(form, "lblDeviceName").Text);
                    Assert.Equal("3", Find<Control>(form, "lblCTrack").Text);

                    // Female picked and the edit reset: the next edit shows the stored Male again.
                    Find<ButtonX>(form, "sysInfobtnEdit").PerformClick();
                    Find<RadioButton>(form, "rbFemale").Checked = true;
                    Find<ButtonX>(form, "sysInfobtnReset").PerformClick();
                    Find<ButtonX>(form, "sysInfobtnEdit").PerformClick();
                    Assert.True(Find<RadioButton>(form, "rbMale").Checked);
                    // Only the kilogram box is set, yet the watch state later holds 176 lb as
                    // well; 80 kg is about 176.4 lb.
                    Find<NumericUpDown>(form, "nudWeightKg").Value = 80;
                    Find<DateTimePicker>(form, "dtpDob").Value = new DateTime(1990, 3, 4);
                    // Save writes the profile to the watch, and the last message shown must be
                    // msgSysbtnSave1.
                    Find<ButtonX>(form, "sysInfobtnSave").PerformClick();
                    form.Close();
                }

                Assert.Equal(clsDB.rm.GetString("msgSysbtnSave1"), shown[shown.Count - 1]);
                string state = watch.State;
                // State is JSON text, and the trailing commas in the expected fragments pin each
                // value, so 80 cannot match 800.
                Assert.Contains("\"weight_kg\": 80,", state);
                Assert.Contains("\"weight_lb\": 176,", state);
                Assert.Contains("\"birth_year\": 1990,", state);
                Assert.Contains("\"birth_day\": 4", state);
                // gender 0 is how the Male choice kept after Reset is saved.
                Assert.Contains("\"gender\": 0,", state);

                // A new form shows the saved weight and birth date.
                using (frmsysinfo form = new frmsysinfo())
                {
                    form.Show();
                    Assert.Equal("176 lb/ 80 kg", Find<Control>(form, "lblWeight").Text);
                    Assert.Equal(new DateTime(1990, 3, 4).ToString("dd-MMM-yyyy"), Find<Control>(form, "lblDOB").Text);
                    form.Close();
                }
            }
        }

        /// <summary>
        /// Edit parses the labels Load wrote: every field comes back into its edit control.
        /// </summary>
        [Fact]
        public void SysInfo_EditReadsBackTheLoadedLabels()
        {
            using (WatchStandIn watch = new WatchStandIn("625"))
            {
                Model.LogIn("625", "DeviceTester");
                clsBackend.poName = watch.PortName;
                // Name, gender and height are written through clsBackend first, so the labels Load
                // fills hold known values.
                clsBackend backend = new clsBackend();
                backend.objSysConfigGH.userName = "Ann";
                backend.objSysConfigGH.gender = "Female";
                backend.objSysConfigGH.hightCm = "160";
                backend.objSysConfigGH.hightInch = "63";
                Assert.True(backend.SetCofiguration());

                using (frmsysinfo form = new frmsysinfo())
                {
                    form.Show();
                    Find<ButtonX>(form, "sysInfobtnEdit").PerformClick();
                    Assert.Equal("Ann", Find<Control>(form, "txtUName").Text);
                    Assert.True(Find<RadioButton>(form, "rbFemale").Checked);
                    // Birth date and weight were not set above, so these values come from the
                    // watch's own profile.
                    Assert.Equal(new DateTime(1985, 6, 15), Find<DateTimePicker>(form, "dtpDob").Value.Date);
                    Assert.Equal(154, Find<NumericUpDown>(form, "nudWeightlb").Value);
                    Assert.Equal(70, Find<NumericUpDown>(form, "nudWeightKg").Value);
                    Assert.Equal(63, Find<NumericUpDown>(form, "nudInch").Value);
                    Assert.Equal(160, Find<NumericUpDown>(form, "nudCM").Value);
                    form.Close();
                }
            }
        }

        /// <summary>
        /// Each kind is cleared (the 1000 and 580P send the swapped parameter bytes) and only it.
        /// checkDataCount types: 1 waypoints, 2 records, 4 PC routes.
        /// </summary>
        [Theory]
        [InlineData("505", "allTrackPoints", 1)]
        [InlineData("1000", "allWayPoints", 0)]
        [InlineData("580P", "allPCRoutes", 2)]
        public void Clear_DropsOnlyThatCountToZero(string model, string kind, int cleared)
        {
            using (WatchStandIn watch = new WatchStandIn(model))
            {
                Model.LogIn(model, "DeviceTester");
                clsBackend.poName = watch.PortName;
                // One waypoint and a two-point route are uploaded so that the waypoint and
                // PC-route counts are not zero before the clear.
                clsSendData.wayPointsTable();
                clsSendData.dtWayPoints.Rows.Add(1, "Home", 1, 410, 47366700, 8550000, "");
                Assert.True(new clsSendData().wayPointsUpload(0));
                clsTrackFile.routeTable();
                clsTrackFile.dtRoute.Rows.Add(1, 47366700, 8550000, "Loop");
                clsTrackFile.dtRoute.Rows.Add(2, 47370000, 8560000, "Loop");
                clsTrackFile track = new clsTrackFile();
                Assert.True(track.RouteUpload(2, "Loop"));

                // The cleared parameter indexes this array: 0 is waypoints, 1 is records, 2 is PC
                // routes. For example, the 505 row clears index 1, the records.
                int[] types = { 1, 2, 4 };
                int[] before = new int[3];
                for (int i = 0; i < 3; i++)
                    before[i] = track.checkDataCount(types[i]);
                // A count that is already zero would make the check below prove nothing.
                Assert.NotEqual(0, before[cleared]);

                // delAllData takes the kind name and must report success.
                Assert.True(track.delAllData(kind));

                for (int i = 0; i < 3; i++)
                    Assert.Equal(i == cleared ? 0 : before[i], track.checkDataCount(types[i]));
            }
        }

        /// <summary>
        /// Picks the file as Browse leaves it in txtPath and presses Upgrade; every box is answered
        /// OK and a box with only OK ends the dialog. Returns the texts shown.
        /// </summary>
        private static List<string> Flash(string path)
        {
            List<string> shown = new List<string>();
            using (frmFirmware form = new frmFirmware())
            using (System.Windows.Forms.Timer guard = new System.Windows.Forms.Timer())
            {
                // Every box is recorded and answered OK. A box offering only OK closes the form,
                // so ShowDialog returns.
                MessageBoxEx.TestAnswer = delegate (string text, string caption, MessageBoxButtons buttons)
                {
                    shown.Add(text);
                    if (buttons == MessageBoxButtons.OK)
                        form.Close();
                    return DialogResult.OK;
                };
                // Shown fires inside ShowDialog, so the path is set and Upgrade pressed once the
                // form is up.
                form.Shown += delegate
                {
                    Find<Control>(form, "txtPath").Text = path;
                    Find<ButtonX>(form, "firmbtnUpgrade").PerformClick();
                };
                // After 120 s the guard closes the form, so an upgrade that never shows a final
                // box cannot hang the run.
                guard.Interval = 120000;
                guard.Tick += delegate { form.Close(); };
                guard.Start();
                form.ShowDialog();
            }
            return shown;
        }

        private string FirmwareFile(int size, int nameAt, string name)
        {
            // Each byte is (i * 7 + (i >> 10)) cut to eight bits, so bytes vary with position. A
            // shifted or dropped block therefore changes the SHA-1 that is compared.
            byte[] data = new byte[size];
            for (int i = 0; i < size; i++)
                data[i] = (byte)(i * 7 + (i >> 10));
            // A null name leaves no name block, as in the 625 rows.
            if (name != null)
                Encoding.ASCII.GetBytes(name).CopyTo(data, nameAt);
            Directory.CreateDirectory(folder);
            // The file name is fixed, so a second call in the same instance overwrites the first
            // file.
            string path = Path.Combine(folder, "update.ghx");
            File.WriteAllBytes(path, data);
            return path;
        }

        /// <summary>
        /// The whole image reaches the stand-in, which reads the frames per model: 11 frames with
        /// a little-endian length (505), a big-endian one (625), FE frames (1000).
        /// </summary>
        [Theory]
        [InlineData("505", 0x7d020, 0x7d000, "GH-505 firmware update file", 512000)]
        [InlineData("625", 0x40000, 0, null, 0x40000)]
        [InlineData("1000", 0x3b020, 0x3b000, "GB-1000 firmware update file", 0x3b000)]
        public void Firmware_FileForModelReachesWatch(string model, int size, int nameAt, string name, int sent)
        {
            using (WatchStandIn watch = new WatchStandIn(model))
            {
                Model.LogIn(model, "DeviceTester");
                clsBackend.poName = watch.PortName;
                string path = FirmwareFile(size, nameAt, name);

                List<string> shown = Flash(path);

                // The last box of a successful upgrade is msgFirmTimer1.
                Assert.Equal(clsDB.rm.GetString("msgFirmTimer1"), shown[shown.Count - 1]);
                // bytes is what the watch counted as received. For the 505, 512000 equals 0x7d000,
                // the name offset, so the trailing name block is not sent. The 625 file of 0x40000
                // bytes goes whole, and the 1000 sends up to 0x3b000.
                string state = StateWith(watch, "\"bytes\": " + sent + ",");
                Assert.Contains("\"bytes\": " + sent + ",", state);
                // The SHA-1 of the file's first sent bytes, as lowercase hex with no dashes, must
                // appear in the state, proving those bytes arrived in order.
                byte[] hash = SHA1.Create().ComputeHash(File.ReadAllBytes(path), 0, sent);
                Assert.Contains(BitConverter.ToString(hash).Replace("-", "").ToLower(), state);
            }
        }

        /// <summary>
        /// A watch that does not answer the opening command: the failure is shown.
        /// </summary>
        [Theory]
        [InlineData("625", 0x40000, 0, null)]
        [InlineData("1000", 0x3b020, 0x3b000, "GB-1000 firmware update file")]
        public void Firmware_SilentWatchShowsTheFailure(string model, int size, int nameAt, string name)
        {
            using (PtyPeer peer = new PtyPeer(""))
            {
                Model.LogIn(model, "DeviceTester");
                clsBackend.poName = peer.PortName;

                List<string> shown = Flash(FirmwareFile(size, nameAt, name));

                // The last box is msgFirmTimer, not the msgFirmTimer1 of a success.
                Assert.Equal(clsDB.rm.GetString("msgFirmTimer"), shown[shown.Count - 1]);
            }
        }

        /// <summary>
        /// Another model's file, a file out of the size window and no file at all are refused
        /// before anything is sent.
        /// </summary>
        [Theory]
        [InlineData("580P", 0x7d020, 0x7d000, "GH-505 firmware update file", "msgFirmbtnUpgrade2")]
        [InlineData("1000", 0x7d000, 0x3b000, "GB-1000 firmware update file", "msgFirmbtnUpgrade2")]
        [InlineData("625", 0x3ffff, 0, null, "msgFirmbtnUpgrade2")]
        [InlineData("505", 0, 0, null, "msgFirmbtnUpgrade")]
        public void Firmware_WrongFileIsRefusedAndNothingSent(string model, int size, int nameAt, string name, string message)
        {
            using (WatchStandIn watch = new WatchStandIn(model))
            {
                Model.LogIn(model, "DeviceTester");
                clsBackend.poName = watch.PortName;

                // A size of 0 means no file: Upgrade is pressed with an empty path, which gives
                // msgFirmbtnUpgrade. The other rows are: a 505 image for the 580P, 0x7d000 bytes
                // for the 1000, and 0x3ffff bytes (one short of 0x40000) for the 625.
                List<string> shown = Flash(size == 0 ? "" : FirmwareFile(size, nameAt, name));

                Assert.Equal(clsDB.rm.GetString(message), shown[shown.Count - 1]);
                // frames 0 shows the refusal came before any frame was sent.
                Assert.Contains("\"frames\": 0,", watch.State);
            }
        }

        /// <summary>
        /// frmFirmware reads the name at 0x7d000..0x7d01a (27 characters) or, for the 1000, at
        /// 0x3b000..0x3b01b (28 characters): both ends are inside the window.
        /// </summary>
        [Theory]
        [InlineData(0x7d000, 0x7d01a, "GH-505 firmware update file")]
        [InlineData(0x3b000, 0x3b01b, "GB-1000 firmware update file")]
        public void ByteArrayToValue_WindowIncludesBothEnds(int start, int end, string name)
        {
            // The buffer runs six bytes past end and is filled with 'x', so a window one byte too
            // short or too long changes the result.
            byte[] data = new byte[end + 6];
            for (int i = 0; i < data.Length; i++)
                data[i] = (byte)'x';
            Encoding.ASCII.GetBytes(name).CopyTo(data, start);

            // end is inclusive: 0x7d01a - 0x7d000 + 1 gives 27 bytes, the length of the 505 name,
            // and 0x3b01b - 0x3b000 + 1 gives 28 for the 1000 name.
            Assert.Equal(name, new clsBackend().ByteArrayToValue(data, start, end));
        }
    }
}
