using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using DevComponents.DotNetBar;
using Xunit;

namespace GH615_PC_Utility.Tests
{
    /// <summary>
    /// Sending a stored record back to the watch (Records > Send to watch) against the watch
    /// stand-in, the upload packets per model, and a watch whose memory is full.
    /// </summary>
    public class UploadTests : IDisposable
    {
        /// <summary>
        /// The login name under which downloaded records are kept; Dispose deletes its Data folder.
        /// </summary>
        private const string User = "UpTester";
        private static readonly string[] PointFields = { "lat", "lon", "alt", "speed", "hr", "interval", "cadence", "pwr_cadence", "power", "temp" };
        private static readonly string[] LapFields = { "accrued_time", "total_time", "distance", "calories", "max_speed", "max_hr", "avg_hr", "min_alt", "max_alt",
            "avg_cadence", "best_cadence", "avg_power", "max_power", "multisport", "avg_temp", "min_temp", "max_temp", "start", "end" };
        private static readonly string[] SummaryFields = { "calories", "max_speed", "max_hr", "ascent", "descent", "min_alt", "max_alt", "best_cadence", "max_power", "min_temp", "max_temp" };

        /// <summary>
        /// Read when the test class is created; xUnit creates one instance per test, so each test
        /// restores the value that was current before it ran.
        /// </summary>
        private readonly string savedPoName = clsBackend.poName;
        private readonly List<string> messages = new List<string>();

        public UploadTests()
        {
            // Every message box is answered OK at once and its text is recorded. The list is
            // locked on every access.
            MessageBoxEx.TestAnswer = delegate(string text, string caption, MessageBoxButtons buttons)
            {
                lock (messages)
                    messages.Add(text);
                return DialogResult.OK;
            };
        }

        public void Dispose()
        {
            MessageBoxEx.TestAnswer = null;
            clsBackend.poName = savedPoName;
            clsTrackFile.strMode = "";
            clsDB.divLgnName625 = clsDB.divLgnName625XT = clsDB.divMorePoints = false;
            string data = AppDomain.CurrentDomain.BaseDirectory + "Data\\" + User;
            if (Directory.Exists(data))
                Directory.Delete(data, true);
        }

        /// <summary>
        /// Downloads the watch's records with the main window's Download, selects the second one
        /// (the stand-in's record 1: 205 points in 3 laps) and runs Send to watch; returns the
        /// window's messages.
        /// </summary>
        private string[] DownloadAndSend(WatchStandIn watch)
        {
            clsBackend.poName = watch.PortName;
            using (MDIParent1 main = new MDIParent1())
            {
                Menu(main, "mnuDownload_Click");
                ListBox list = (ListBox)typeof(MDIParent1).GetField("lstTrainings", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(main);
                Assert.Equal(3, list.Items.Count);
                Assert.Empty(messages);
                list.SelectedIndex = 1;
                Menu(main, "mnuSendTrack_Click");
            }
            lock (messages)
                return messages.ToArray();
        }

        private static void Menu(MDIParent1 main, string handler)
        {
            // Calls a private click handler with a null sender and EventArgs.Empty, as a menu
            // click would.
            typeof(MDIParent1).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main, new object[] { null, EventArgs.Empty });
        }

        /// <summary>
        /// The stand-in's records (its JSON state read as XML: one "item" per record).
        /// </summary>
        private static XElement[] Tracks(WatchStandIn watch)
        {
            // JsonReaderWriterFactory maps JSON objects to elements named after their members and
            // array entries to item elements, so tracks lists one element per record.
            byte[] json = Encoding.UTF8.GetBytes(watch.State);
            using (XmlDictionaryReader reader = JsonReaderWriterFactory.CreateJsonReader(json, XmlDictionaryReaderQuotas.Max))
                return XElement.Load(reader).Element("tracks").Elements().ToArray();
        }

        private static void AssertFields(XElement expected, XElement actual, string[] names, string what)
        {
            foreach (string name in names)
                Assert.True((string)expected.Element(name) == (string)actual.Element(name),
                    what + " " + name + ": expected " + (string)expected.Element(name) + ", stored " + (string)actual.Element(name));
        }

        [Theory]
        [InlineData("505")]
        [InlineData("625")]
        [InlineData("625XT")]
        [InlineData("580P")]
        [InlineData("580B")]
        [InlineData("1000")]
        public void SendToWatch_StoresTheRecordAsSent(string model)
        {
            // LogIn also sets the user name, so the download lands under Data/UpTester.
            Model.LogIn(model, User);
            using (WatchStandIn watch = new WatchStandIn(model))
            {
                string[] shown = DownloadAndSend(watch);

                // The success message from the resources must be the only message shown.
                Assert.Equal(new[] { clsDB.rm.GetString("msgProcSendTrackFile") }, shown);
                Assert.Equal("", clsTrackFile.strMode);
                XElement[] tracks = Tracks(watch);
                // The three records already on the watch plus the one sent make four. The copy is
                // last, and the record it came from is at index 1.
                Assert.Equal(4, tracks.Length);
                XElement source = tracks[1], copy = tracks[3];
                XElement[] points = source.Element("points").Elements().ToArray(), copyPoints = copy.Element("points").Elements().ToArray();
                Assert.Equal(points.Length, copyPoints.Length);
                for (int i = 0; i < points.Length; i++)
                    AssertFields(points[i], copyPoints[i], model == "625" ? PointFields.Take(3).ToArray() : PointFields, "point " + i);
                if (model == "625")
                    return;
                // Lap times travel as hh:mm:ss, so they arrive in whole seconds.
                XElement[] laps = source.Element("laps").Elements().ToArray(), copyLaps = copy.Element("laps").Elements().ToArray();
                Assert.Equal(laps.Length, copyLaps.Length);
                for (int i = 0; i < laps.Length; i++)
                {
                    foreach (string time in new[] { "accrued_time", "total_time" })
                        laps[i].Element(time).Value = ((int)laps[i].Element(time) / 10 * 10).ToString();
                    AssertFields(laps[i], copyLaps[i], LapFields, "lap " + i);
                }
                AssertFields(source, copy, SummaryFields, "summary");
            }
        }

        [Theory]
        [InlineData("505")]
        [InlineData("625")]
        public void SendToFullWatch_StopsAtTheFirstPacket(string model)
        {
            Model.LogIn(model, User);
            using (WatchStandIn watch = new WatchStandIn(model, true))
            {
                // A full watch must produce only this message.
                Assert.Equal(new[] { "The watch memory is full." }, DownloadAndSend(watch));
                Assert.Equal("", clsTrackFile.strMode);
                // The record count is unchanged, so nothing was stored.
                Assert.Equal(3, Tracks(watch).Length);
                Assert.DoesNotContain("0x91", watch.Output);
            }
        }

        /// <summary>
        /// Summary, lap and point packets of a 60-lap, 120-point record: frame length and
        /// checksum, the model's byte order (point count, a 16.08 km/h maximum speed, a
        /// packet's last record index), 56 laps and 73 or 63 points a packet; then the whole
        /// upload through frmProccess reaches the stand-in complete.
        /// </summary>
        [Theory]
        [InlineData("505", 52, 26, 2, 24, 20, 36, 28, 73)]
        [InlineData("625XT", 58, 31, 4, 29, 24, 41, 25, 73)]
        [InlineData("1000", 64, 28, 4, 24, 20, 48, 32, 63)]
        public void UploadPackets_FollowTheModelLayout(string model, int summary, int speedAt, int speedSize, int header, int endAt, int lap, int point, int perPacket)
        {
            Model.LogIn(model, User);
            // The 625XT writes its multi-byte numbers big-endian. The 1000 uses the Hdr2, Lap2 and
            // DB3 builders instead of the others.
            bool bigEndian = model == "625XT", db2 = model == "1000";
            clsTrackFile track = new clsTrackFile();
            track.dtTrackLapInt();
            track.trackFileGrid();
            // Builds 60 lap rows 10 seconds apart, each with the speed "16.08", and 120 points
            // whose latitude rises by 0.0001 per point.
            for (int i = 0; i < 60; i++)
                clsTrackFile.dtTrackLap.Rows.Add(1, i + 1, clsCheckSum.getTimefromSec(10 * i + 10), "00:00:10", 30, 2, "16.08", 150, 140, 2 * i, 2 * i + 1, 80, 90, 200, 300, -5, 12, 0, 20.5, 19.5, 21.5);
            for (int i = 0; i < 120; i++)
                clsTrackFile.dtTrackFile.Rows.Add(i + 1, 47.3 + i / 10000.0, 8.5, i % 7 - 3, 12.5, 140, 5, 0, 80, 80, 200, 20.5);

            Assert.True(db2 ? track.trackPointsUploadDB2Hdr2(new DateTime(2024, 5, 6, 7, 8, 9)) : track.trackPointsUploadDB2Hdr(new DateTime(2024, 5, 6, 7, 8, 9)));
            AssertFrame(0x90, summary);
            // After the start byte, two length bytes and the command byte come the date's year
            // minus 2000, month, day, hour, minute and second.
            Assert.Equal(new byte[] { 24, 5, 6, 7, 8, 9 }, clsTrackFile.dataBytes.Skip(4).Take(6));
            Assert.Equal(120, Number(4 + 6, bigEndian ? 4 : 2, bigEndian));
            // The maximum speed 16.08 is sent in hundredths, as 1608.
            Assert.Equal(1608, Number(4 + speedAt, speedSize, bigEndian));
            Assert.True(db2 ? track.trackPointsUploadDB2Lap2(0, 56) : track.trackPointsUploadDB2Lap(0, 56));
            // Laps 0 to 55 make 56 records; for 505 the payload is 24 + 56 × 36 = 2040 bytes.
            AssertFrame(0x91, header + 56 * lap);
            // The packet's last record index is 55, the last of the range 0 to 55.
            Assert.Equal(55, Number(4 + endAt, bigEndian ? 4 : 2, bigEndian));
            Assert.True(db2 ? track.trackPointsUploadDB3(0, perPacket, DateTime.Now) : track.trackPointsUploadDB2(0, perPacket, DateTime.Now));
            AssertFrame(0x91, header + perPacket * point);
            // With 73 points a packet, the last index is 72.
            Assert.Equal(perPacket - 1, Number(4 + endAt, bigEndian ? 4 : 2, bigEndian));

            using (WatchStandIn watch = new WatchStandIn(model))
            {
                clsBackend.poName = watch.PortName;
                clsTrackFile.strMode = "trackUploadDB";
                // Runs the whole upload in trackUploadDB mode; when it finishes, strMode must be
                // "end".
                Assert.Equal(DialogResult.OK, new frmProccess().ShowDialog());
                Assert.Equal("end", clsTrackFile.strMode);
                XElement copy = Tracks(watch)[3];
                Assert.Equal(60, copy.Element("laps").Elements().Count());
                Assert.Equal(120, copy.Element("points").Elements().Count());
                // The last lap row's start is its 2 × i value, 2 × 59 = 118.
                Assert.Equal("118", (string)copy.Element("laps").Elements().Last().Element("start"));
                // The last point's latitude, 47.3 + 119 / 10000 = 47.3119, is stored as 47311900.
                Assert.Equal("47311900", (string)copy.Element("points").Elements().Last().Element("lat"));
            }
            // Only the 1000 goes on to the trackUpload check.
            if (!db2)
                return;

            // The "trackUpload" mode slices the points as sendTrackFile counted them: 63 a packet.
            using (PtyPeer peer = new PtyPeer("echo"))
            {
                clsBackend.poName = peer.PortName;
                clsTrackFile.strMode = "trackUpload";
                new frmProccess().ShowDialog();
                List<byte[]> frames = peer.Frames;
                Assert.Equal(5, frames.Count);
                // 120 points at 63 a packet split into indices 0 to 62 and 63 to 119, read
                // little-endian from bytes 22 to 25 of the fourth and fifth frames.
                Assert.Equal(new[] { 0, 62, 63, 119 }, new[] { frames[3][22] | frames[3][23] << 8, frames[3][24] | frames[3][25] << 8,
                    frames[4][22] | frames[4][23] << 8, frames[4][24] | frames[4][25] << 8 });
            }
        }

        /// <summary>
        /// The summary packet of an activity file's laps: the duration from the first lap row's
        /// time column, and a lap speed with decimals sent in hundredths.
        /// </summary>
        [Fact]
        public void ActivityLapPacket_TakesDurationAndSpeedOfTheLapRows()
        {
            Model.LogIn("505", User);
            clsTrackFile.dsActivity = new DataTable();
            // Builds two activity rows of 29 columns, all "1" except the time, speed and lap-time
            // columns.
            for (int c = 0; c < 29; c++)
                clsTrackFile.dsActivity.Columns.Add();
            for (int i = 0; i < 2; i++)
            {
                DataRow row = clsTrackFile.dsActivity.NewRow();
                for (int c = 0; c < 29; c++)
                    row[c] = "1";
                row[3] = "00:20:00";
                row[6] = "16.08";
                row[18] = row[19] = "00:10:00";
                row[22] = "25.5";
                clsTrackFile.dsActivity.Rows.Add(row);
            }

            Assert.True(new clsTrackFile().trackPointsUploadAct2Lap(new DateTime(2024, 5, 6)));

            byte[] p = clsTrackFile.dataBytes;
            // The duration is read big-endian from bytes 11 to 14; 00:20:00 is 1200 seconds, which
            // appears as 12000.
            Assert.Equal(12000, p[11] << 24 | p[12] << 16 | p[13] << 8 | p[14]);
            // Lap records begin at byte 35 and are 22 bytes apart; each lap's speed 25.5 sits at
            // record offset 14 as 2550.
            Assert.Equal(2550, p[35 + 14] << 8 | p[35 + 15]);
            Assert.Equal(2550, p[35 + 22 + 14] << 8 | p[35 + 22 + 15]);
        }

        /// <summary>
        /// Checks a frame's layout: the length field is the payload plus one for the command byte.
        /// The last byte is the XOR of every byte between the start byte and itself. A 52-byte
        /// payload gives a length field of 53 and a 57-byte frame.
        /// </summary>
        private static void AssertFrame(byte cmd, int payload)
        {
            byte[] p = clsTrackFile.dataBytes;
            int ck = 0;
            for (int k = 1; k < p.Length - 1; k++)
                ck ^= p[k];
            Assert.Equal(new[] { 2, payload + 1, cmd, ck }, new[] { p[0], p[1] << 8 | p[2], p[3], p[p.Length - 1] });
            Assert.Equal(payload + 5, p.Length);
        }

        /// <summary>
        /// The size-byte number at offset at of the last packet, in the given byte order.
        /// </summary>
        private static int Number(int at, int size, bool bigEndian)
        {
            // Builds the number from size bytes at offset at. Little-endian shifts byte k by 8k;
            // big-endian shifts it by 8 × (size − 1 − k), so 06 48 read big-endian gives 1608.
            int v = 0;
            for (int k = 0; k < size; k++)
                v |= clsTrackFile.dataBytes[at + k] << 8 * (bigEndian ? size - 1 - k : k);
            return v;
        }
    }
}
