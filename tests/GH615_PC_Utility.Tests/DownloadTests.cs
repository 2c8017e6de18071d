/*
 * Downloads records from a WatchStandIn and checks that each record file holds what the watch
 * sent. Download reads the record list into clsTrackFile.dtTrackHead, sizes the progress bar in
 * MaxCount, sets strMode and runs frmProccess modally. The tests then read the files back with
 * NEWclsDB.GetTrackHead and GetTrackAll and compare them with the watch's JSON State. The port
 * name, mode, MaxCount and the reassignable public statics of clsDB are saved per instance and
 * restored in Dispose, which also deletes the user folder.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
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
    /// Records downloaded from the watch stand-in into record files, as the main window's
    /// Download item joins the parts: GetTrackHeader, MaxCount, strMode "TrackFile" and
    /// frmProccess, whose thread parses each record and calls NEWclsDB.SaveToFile.
    /// </summary>
    public class DownloadTests : IDisposable
    {
        private const string user = "DownTester";
        private readonly string userFolder = AppDomain.CurrentDomain.BaseDirectory + "Data/" + user + "/";
        private readonly string savedPoName = clsBackend.poName;
        private readonly string savedMode = clsTrackFile.strMode;
        private readonly int savedMaxCount = clsTrackFile.MaxCount;
        private readonly Dictionary<FieldInfo, object> savedDB = typeof(clsDB).GetFields(BindingFlags.Public | BindingFlags.Static)
            .Where(f => !f.IsLiteral && !f.IsInitOnly).ToDictionary(f => f, f => f.GetValue(null));

        public DownloadTests()
        {
            // Starting with no user folder means the file counts include only this test's records.
            Model.DeleteUserFolder(user);
        }

        public void Dispose()
        {
            clsBackend.poName = savedPoName;
            clsTrackFile.strMode = savedMode;
            clsTrackFile.MaxCount = savedMaxCount;
            MessageBoxEx.TestAnswer = null;
            foreach (KeyValuePair<FieldInfo, object> field in savedDB)
                field.Key.SetValue(null, field.Value);
            Model.DeleteUserFolder(user);
        }

        /// <summary>
        /// The Download item's path: the record list, the bar's size, then frmProccess.
        /// </summary>
        private static DialogResult Download()
        {
            Assert.True(new clsTrackFile().GetTrackHeader());
            clsTrackFile.MaxCount = 0;
            foreach (DataRow head in clsTrackFile.dtTrackHead.Rows)
                clsTrackFile.MaxCount += Convert.ToInt32(head[1].ToString().Split('|')[6]) / 100 + 2;
            clsTrackFile.strMode = "TrackFile";
            // The dialog result is OK when the download completes; the failure test expects No.
            return new frmProccess().ShowDialog();
        }

        private static double Num(object value)
        {
            // Invariant culture makes decimal points parse the same on any locale.
            return double.Parse(value.ToString(), CultureInfo.InvariantCulture);
        }

        private static double Num(XElement item, string name)
        {
            return double.Parse(item.Element(name).Value, CultureInfo.InvariantCulture);
        }

        [Theory]
        [InlineData("505")]
        [InlineData("625")]
        [InlineData("625XT")]
        [InlineData("580P")]
        [InlineData("1000")]
        public void Download_StoresEveryLapAndPointOfEachRecord(string model)
        {
            Model.LogIn(model, user);
            using (WatchStandIn watch = new WatchStandIn(model))
            {
                clsBackend.poName = watch.PortName;

                Assert.Equal(DialogResult.OK, Download());

                // State is JSON; the JSON reader exposes it as XML, so tracks, laps and points can
                // be walked with XElement.
                XElement state = XElement.Load(JsonReaderWriterFactory.CreateJsonReader(Encoding.UTF8.GetBytes(watch.State), XmlDictionaryReaderQuotas.Max));
                List<XElement> tracks = state.Element("tracks").Elements().ToList();
                // Every track is checked on the first track's day, written as yyyy-M-d without
                // padding, for example 2024-3-7.
                string day = DateTime.Parse(tracks[0].Element("date").Value, CultureInfo.InvariantCulture).ToString("yyyy-M-d");
                DataTable heads;
                Assert.Equal(tracks.Count, new NEWclsDB().GetTrackHead(day, out heads));
                // Files for the 625 sit one level deeper, under GH625/. The day becomes year/M-d,
                // so 2024-3-7 gives 2024/3-7.
                string folder = userFolder + (model == "625" ? "GH625/" : "") + day.Substring(0, 4) + "/" + day.Substring(5);
                Assert.Equal(tracks.Count, Directory.GetFiles(folder, "*.xml").Length);

                for (int t = 0; t < tracks.Count; t++)
                {
                    DateTime start = DateTime.Parse(tracks[t].Element("date").Value, CultureInfo.InvariantCulture);
                    // Heads follow the watch's track order here, with the start time padded in
                    // column 2.
                    Assert.Equal(start.ToString("HH:mm:ss"), heads.Rows[t][2]);
                    DataSet ds;
                    // The key is the day plus yyMdHHmmss; for example, 08:03:07 on 2013-4-5 gives
                    // 1345080307.
                    Assert.Equal(1, new NEWclsDB().GetTrackAll(day + "," + start.ToString("yyMdHHmmss"), out ds));

                    List<XElement> laps = tracks[t].Element("laps").Elements().ToList();
                    Assert.Equal(laps.Count, ds.Tables[1].Rows.Count);
                    for (int i = 0; i < laps.Count; i++)
                    {
                        DataRow lap = ds.Tables[1].Rows[i];
                        // Accrued time is sent in tenths and divided by 10. Total time is divided
                        // by 10 too, except on the 625, where it is stored as sent. Max speed is
                        // divided by 100. Comparisons use six decimal places.
                        Assert.Equal(Num(laps[i], "accrued_time") / 10, Num(lap["AccruedTime"]), 6);
                        Assert.Equal(Num(laps[i], "total_time") / (model == "625" ? 1 : 10), Num(lap["TotalTime"]), 6);
                        Assert.Equal(Num(laps[i], "distance"), Num(lap["totalDistance"]));
                        Assert.Equal(Num(laps[i], "max_speed") / 100, Num(lap["MaxSpeed"]), 6);
                        Assert.Equal(Num(laps[i], "max_hr"), Num(lap["MaxHR"]));
                        Assert.Equal(Num(laps[i], "avg_hr"), Num(lap["AvgHR"]));
                        Assert.Equal(Num(laps[i], "end"), Num(lap["endIndex"]));
                        // Cadence, power and minimum altitude are checked only for models other
                        // than the 625.
                        if (model != "625")
                        {
                            Assert.Equal(Num(laps[i], "avg_cadence"), Num(lap["AvgCadence"]));
                            Assert.Equal(Num(laps[i], "max_power"), Num(lap["MaxPower"]));
                            Assert.Equal(Num(laps[i], "min_alt"), Num(lap["MinAltitude"]));
                        }
                    }

                    List<XElement> points = tracks[t].Element("points").Elements().ToList();
                    // Column 9 of the head holds the number of point rows, as a string.
                    Assert.Equal(points.Count.ToString(), ds.Tables[0].Rows[0][9]);
                    Assert.Equal(points.Count, ds.Tables[2].Rows.Count);
                    for (int i = 0; i < points.Count; i++)
                    {
                        DataRow point = ds.Tables[2].Rows[i];
                        // Coordinates arrive in millionths of a degree; for example, 47366700
                        // becomes 47.3667.
                        Assert.Equal(Num(points[i], "lat") / 1000000, Num(point["Latitude"]), 6);
                        Assert.Equal(Num(points[i], "lon") / 1000000, Num(point["Longitude"]), 6);
                        Assert.Equal(Num(points[i], "alt"), Num(point["Altitude"]));
                        Assert.Equal(Num(points[i], "speed") / 100, Num(point["Speed"]), 6);
                        Assert.Equal(Num(points[i], "hr"), Num(point["Heart Rate"]));
                        Assert.Equal(Num(points[i], "interval") / 10, Num(point["Interval Time"]), 6);
                        if (model != "625")
                        {
                            Assert.Equal(Num(points[i], "cadence"), Num(point["Cadence"]));
                            Assert.Equal(Num(points[i], "power"), Num(point["Power"]));
                        }
                        // Only the 580P and 1000 carry temperature, sent in tenths.
                        if (model == "580P" || model == "1000")
                            Assert.Equal(Num(points[i], "temp") / 10, Num(point["Temperature"]), 6);
                    }
                }
            }
        }

        [Fact]
        public void SaveToFile_DayUnpaddedTimePaddedPointRowsCounted()
        {
            Model.LogIn("625XT", user);
            clsTrackFile track = new clsTrackFile();
            track.trackFileGrid();
            track.dtTrackLapInt();
            new NEWclsDB().dtTrackHeadInt();
            clsTrackFile.dtTrackHead = new DataTable();
            clsTrackFile.dtTrackHead.Columns.Add("Header");
            clsTrackFile.dtTrackHead.Columns.Add("HeaderDetails");
            // The watch announces 7 points; only 2 arrived.
            clsTrackFile.dtTrackHead.Rows.Add("2013-4-5,8:3:7,3", "36000|5000|300|1200|170|140|7");
            // One lap whose end value 1 is the last of the two point rows.
            NEWclsDB.dtTrackLapHeads.Rows.Add("3", "1", "3600", "3600", "5000", "300", "12", "170", "140", "0", "1");
            NEWclsDB.dtTrackPoints.Rows.Add(1, 47.1, 8.5, 410, 10.5, 140, 0, 3);
            NEWclsDB.dtTrackPoints.Rows.Add(2, 47.2, 8.6, 411, 10.6, 141, 4.5, 3);

            Assert.True(new NEWclsDB().SaveToFile(0));

            // The folder keeps the day unpadded (4-5) while the file name pads the time: 13, 4, 5,
            // 08, 03, 07. The key's trailing index 3 is not part of the name.
            Assert.True(File.Exists(userFolder + "2013/4-5/1345080307.xml"));
            DataTable heads;
            Assert.Equal(1, new NEWclsDB().GetTrackHead("2013-4-5", out heads));
            Assert.Equal("08:03:07", heads.Rows[0][2]);
            DataSet ds;
            Assert.Equal(1, new NEWclsDB().GetTrackAll("2013-4-5,1345080307", out ds));
            // The stored count is 2, the rows that arrived, not the 7 the header announced.
            Assert.Equal("2", ds.Tables[0].Rows[0][9]);
        }

        [Fact]
        public void Download_WithoutWatchFailsAndWritesNothing()
        {
            Model.LogIn("505", user);
            // Any box the failed download shows is answered OK with no user.
            MessageBoxEx.TestAnswer = delegate { return DialogResult.OK; };
            string port;
            using (WatchStandIn watch = new WatchStandIn("505"))
            {
                clsBackend.poName = port = watch.PortName;
                Assert.True(new clsTrackFile().GetTrackHeader());
            }
            // The peer's port path is gone once the peer is disposed, so the download below has
            // nothing to open.
            Assert.False(File.Exists(port));

            // The list was read while the watch was there; the download itself finds no watch.
            clsTrackFile.strMode = "TrackFile";
            // frmProccess ends with No when no watch answers, and a fresh header read fails too.
            Assert.Equal(DialogResult.No, new frmProccess().ShowDialog());
            Assert.False(new clsTrackFile().GetTrackHeader());

            // Either no user folder exists or it holds no record files.
            Assert.False(Directory.Exists(userFolder) && Directory.GetFiles(userFolder, "*.xml", SearchOption.AllDirectories).Length > 0);
        }
    }
}
