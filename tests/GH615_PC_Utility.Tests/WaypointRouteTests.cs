/*
 * Tests that waypoints and routes entered in the main window reach the watch over a serial port.
 * The tests check this on each model's watch state and on the raw frames a peer reads from the
 * port. Each test points clsBackend.poName at the port of a WatchStandIn or PtyPeer and fills the
 * static tables clsSendData.dtWayPoints or clsTrackFile.dtRoute. It then uploads through
 * frmProccess or the upload methods directly. The tests share static fields, so each instance
 * records them when it is built and Dispose puts them back. Dispose also deletes the test user's
 * Data folder.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using Xunit;

namespace GH615_PC_Utility.Tests
{
    /// <summary>
    /// Waypoints and routes typed into the main window's tables and sent with frmProccess
    /// ("wayUpload", "routeUpload") to the watch stand-in, and the packets per model as a peer on
    /// the port receives them.
    /// </summary>
    public class WaypointRouteTests : IDisposable
    {
        private const string User = "WayTester";

        /// <summary>
        /// xUnit builds a new instance for every test, so these initialisers record the static
        /// values as they were before that test ran.
        /// </summary>
        private readonly string savedPoName = clsBackend.poName;
        private readonly string savedRouteName = MDIParent1.routeName;
        private readonly string savedUnit = MDIParent1.apUnit;
        private readonly bool savedGerman = clsTrackFile.sysGerman;
        private readonly CultureInfo savedCulture = Thread.CurrentThread.CurrentCulture;

        public void Dispose()
        {
            clsBackend.poName = savedPoName;
            MDIParent1.routeName = savedRouteName;
            MDIParent1.apUnit = savedUnit;
            clsTrackFile.sysGerman = savedGerman;
            Thread.CurrentThread.CurrentCulture = savedCulture;
            // The statics the tests fill are cleared or reset here so that a later test cannot
            // send rows or a mode left over from this one.
            clsTrackFile.strMode = "";
            clsSendData.dtWayPoints = null;
            clsTrackFile.dtRoute = null;
            MessageBoxEx.TestAnswer = null;
            string data = AppDomain.CurrentDomain.BaseDirectory + "Data\\" + User;
            if (Directory.Exists(data))
                Directory.Delete(data, true);
        }

        /// <summary>
        /// The watch's state file with the white space taken out.
        /// </summary>
        private static string Compact(WatchStandIn watch)
        {
            return Regex.Replace(watch.State, @"\s+", "");
        }

        /// <summary>
        /// Shows frmProccess in the given mode, as the main window's Send items do.
        /// </summary>
        private static DialogResult Send(string mode)
        {
            string message = null;
            // Any message box frmProccess raises is answered OK and its text is kept, so the
            // dialog never blocks the test.
            MessageBoxEx.TestAnswer = delegate(string text, string caption, MessageBoxButtons buttons) { message = text; return DialogResult.OK; };
            // strMode is set before the form is built so that frmProccess runs the upload named by
            // the mode.
            clsTrackFile.strMode = mode;
            DialogResult result = new frmProccess().ShowDialog();
            // A null message means the upload finished without raising any message box.
            Assert.Null(message);
            return result;
        }

        [Theory]
        [InlineData("505")]
        [InlineData("625XT")]
        [InlineData("625")]
        public void WayUpload_WatchKeepsThreeWaypoints(string model)
        {
            Model.LogIn(model, User);
            using (WatchStandIn watch = new WatchStandIn(model))
            {
                clsBackend.poName = watch.PortName;
                clsSendData.wayPointsTable();
                // Columns run number, name, icon, altitude, latitude, longitude, then an empty
                // last field. Coordinates are degrees times 1,000,000, so 46550120 is 46.55012.
                clsSendData.dtWayPoints.Rows.Add(1, "Hut", 4, 2950, 46550120, 7981340, "");
                clsSendData.dtWayPoints.Rows.Add(2, "Lighthouse", 1, 12, 24150000, 120650000, "");
                clsSendData.dtWayPoints.Rows.Add(3, "Parking place by the old mill", 0, 300, 500000, 179999999, "");

                Assert.Equal(DialogResult.OK, Send("wayUpload"));

                string state = Compact(watch);
                // The watch keeps only six name characters, so "Lighthouse" becomes "Lighth" and
                // the long name becomes "Parkin".
                Assert.Contains("{\"name\":\"Hut\",\"icon\":4,\"alt\":2950,\"lat\":46550120,\"lon\":7981340}", state);
                Assert.Contains("{\"name\":\"Lighth\",\"icon\":1,\"alt\":12,\"lat\":24150000,\"lon\":120650000}", state);
                Assert.Contains("{\"name\":\"Parkin\",\"icon\":0,\"alt\":300,\"lat\":500000,\"lon\":179999999}", state);
                Assert.Equal(3, new clsTrackFile().checkDataCount(1));
            }
        }

        [Theory]
        [InlineData("505")]
        [InlineData("625XT")]
        [InlineData("625")]
        public void RouteUpload_WatchKeepsNamedRoute(string model)
        {
            Model.LogIn(model, User);
            using (WatchStandIn watch = new WatchStandIn(model))
            {
                clsBackend.poName = watch.PortName;
                clsTrackFile.routeTable();
                // All three rows share the name "Coast", and they arrive as a single route of
                // three points. The third point checks that negative coordinates survive the trip.
                clsTrackFile.dtRoute.Rows.Add(1, 24150000, 120650000, "Coast");
                clsTrackFile.dtRoute.Rows.Add(2, 24160500, 120660250, "Coast");
                clsTrackFile.dtRoute.Rows.Add(3, -33856784, -151215297, "Coast");

                Assert.Equal(DialogResult.OK, Send("routeUpload"));

                if (model == "625")
                {
                    // The GH-625 takes no routes: nothing is sent.
                    Assert.Contains("\"routes\":[]", Compact(watch));
                    return;
                }
                Assert.Contains("{\"name\":\"Coast\",\"points\":[{\"lat\":24150000,\"lon\":120650000},{\"lat\":24160500,\"lon\":120660250},{\"lat\":-33856784,\"lon\":-151215297}]}", Compact(watch));
                // After the upload, the three rows are counted as one route on the watch.
                Assert.Equal(1, new clsTrackFile().checkDataCount(3));
            }
        }

        /// <summary>
        /// One waypoint ("Lighthouse", icon 2, 300 m, 24.15 N 120.65 E) and a route of 255 points,
        /// the most the one-byte count holds, as they reach the port.
        /// </summary>
        [Theory]
        [InlineData("505", true)]
        [InlineData("580P", true)]
        [InlineData("580B", true)]
        [InlineData("1000", true)]
        [InlineData("625XT", false)]
        [InlineData("625", false)]
        public void Packets_LayoutPerModel(string model, bool littleEndian)
        {
            Model.LogIn(model, User);
            using (PtyPeer peer = new PtyPeer("echo"))
            {
                clsBackend.poName = peer.PortName;
                clsSendData.wayPointsTable();
                clsSendData.dtWayPoints.Rows.Add(1, "Lighthouse", 2, 300, 24150000, 120650000, "");
                clsTrackFile.routeTable();
                // Latitude rises and longitude falls by i. The last point (i = 254) is therefore
                // 24150254, -120650254, which checks that the far end of the frame holds a
                // negative value.
                for (int i = 0; i < 255; i++)
                    clsTrackFile.dtRoute.Rows.Add(i + 1, 24150000 + i, -120650000 - i, "Coast");

                Assert.True(new clsSendData().wayPointsUpload(0));
                Assert.True(new clsTrackFile().RouteUpload(255, "Coast"));

                // The first frame is the waypoint upload and the second is the route. The "625"
                // model produces only the first frame.
                List<byte[]> frames = peer.Frames;
                byte[] way = frames[0];
                int name = littleEndian ? 8 : 6;
                // In the little-endian layout the name sits at offset 8, the icon at 15, altitude
                // at 16–17, latitude at 20 and longitude at 24. That ends at 28 and leaves one
                // more byte, for 29 bytes in all. The big-endian layout starts at 6 and gives 6 +
                // 6 + 2 + 2 + 4 + 4 + 1 = 25.
                Assert.Equal(littleEndian ? 29 : 25, way.Length);
                // Bytes 1–2 hold the length big-endian in both layouts, counting everything but
                // four bytes: 25 or 21.
                Assert.Equal(way.Length - 4, way[1] << 8 | way[2]);
                Assert.Equal(littleEndian ? new byte[] { 1, 0 } : new byte[] { 0, 1 }, new[] { way[4], way[5] });
                Assert.Equal("Lighth", System.Text.Encoding.ASCII.GetString(way, name, 6));
                Assert.Equal(0, way[name + 6]);
                Assert.Equal(2, way[name + 7]);
                // Altitude is byte-swapped to match its layout: bytes 16–17 low-first, or bytes
                // 14–15 high-first.
                Assert.Equal(300, littleEndian ? way[17] << 8 | way[16] : way[14] << 8 | way[15]);
                Assert.Equal(24150000, Int32At(way, littleEndian ? 20 : 16, littleEndian));
                Assert.Equal(120650000, Int32At(way, littleEndian ? 24 : 20, littleEndian));

                if (model == "625")
                {
                    Assert.Single(frames);
                    return;
                }
                byte[] route = frames[1];
                int first = littleEndian ? 24 : 20;
                // The points start at offset 24 or 20 and take 8 bytes each, plus one last byte.
                // That makes 24 + 2040 + 1 = 2065 or 2061 bytes, and its bytes 1–2 then hold 2061
                // or 2057.
                Assert.Equal(first + 255 * 8 + 1, route.Length);
                Assert.Equal(route.Length - 4, route[1] << 8 | route[2]);
                Assert.Equal(0x93, route[3]);
                Assert.Equal("Coast", System.Text.Encoding.ASCII.GetString(route, 4, 5));
                // The point count is one byte, so 255 is the largest route that fits.
                Assert.Equal(255, route[littleEndian ? 20 : 19]);
                // Point 254 starts at first + 2032, with its latitude there and its longitude 4
                // bytes on.
                Assert.Equal(24150000 + 254, Int32At(route, first + 254 * 8, littleEndian));
                Assert.Equal(-120650000 - 254, Int32At(route, first + 254 * 8 + 4, littleEndian));
            }
        }

        /// <summary>
        /// A name typed into the new-route box, through its key filter, is the name handed back.
        /// </summary>
        [Fact]
        public void RouteName_TypedNameIsHandedBack()
        {
            Model.LogIn("505", User);
            using (frmRouteName form = new frmRouteName())
            {
                // ShowDialog blocks until the form closes, so the typing runs in the Shown
                // handler. That handler then closes the form through its accept button.
                form.Shown += delegate
                {
                    // SelectAll makes the first typed character replace any text already in the
                    // box.
                    TextBox box = (TextBox)form.Controls.Find("txtfile", true)[0];
                    box.SelectAll();
                    foreach (char key in "Hill 2")
                    {
                        // Each character is sent as a WM_CHAR (0x0102) message straight into
                        // TextBox.WndProc. This raises KeyPress, so the form's key filter sees it
                        // as typed input.
                        Message m = Message.Create(box.Handle, 0x0102, (IntPtr)key, IntPtr.Zero);
                        typeof(TextBox).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(box, new object[] { m });
                    }
                    ((Button)form.AcceptButton).PerformClick();
                };
                Assert.Equal(DialogResult.OK, form.ShowDialog());
                string name;
                // The space in "Hill 2" is filtered out, so the name handed back is "Hill2".
                Assert.Equal("Hill2", form.routeNameSend(out name));
            }
        }

        /// <summary>
        /// Reads four bytes as a signed int, either low byte first or high byte first. For example,
        /// 24150000 is 0x01707FF0, stored F0 7F 70 01 little-endian. A top byte of 0x80 or more
        /// sets the sign bit, which is how negative coordinates come back.
        /// </summary>
        private static int Int32At(byte[] b, int at, bool littleEndian)
        {
            if (littleEndian)
                return b[at] | b[at + 1] << 8 | b[at + 2] << 16 | b[at + 3] << 24;
            return b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3];
        }

        /// <summary>
        /// Presses a key in a cell of the main window's grid; true when the key filter refuses it.
        /// </summary>
        private static bool Refused(DataGridView grid, string column, char key)
        {
            // Each call reopens the editor on row 0 so that OnKeyPress reaches the editing control
            // the grid's filter is attached to.
            grid.CurrentCell = grid.Rows[0].Cells[column];
            grid.BeginEdit(true);
            KeyPressEventArgs press = new KeyPressEventArgs(key);
            // OnKeyPress is protected, so reflection calls it. A handler that sets Handled refuses
            // the key.
            typeof(Control).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid.EditingControl, new object[] { press });
            // CancelEdit throws away anything the key put into the cell, so the row stays
            // untouched for the next probe.
            grid.CancelEdit();
            grid.EndEdit();
            return press.Handled;
        }

        private static void Enter(DataGridView grid, string column, string text)
        {
            grid.CurrentCell = grid.Rows[0].Cells[column];
            grid.BeginEdit(true);
            // Setting Text directly skips the key filter, so "120,65" can be entered even though
            // ',' is refused as a key.
            grid.EditingControl.Text = text;
            // EndEdit must succeed for the typed text to be converted and written into
            // dtWayPoints.
            Assert.True(grid.EndEdit());
        }

        /// <summary>
        /// The main window's waypoint grid: its key filters (validDecimal for coordinates, validNum
        /// for the other numbers) and what typed values become (getLatLon, getHeight); getLatLon
        /// also where the decimal separator is ','.
        /// </summary>
        [Fact]
        public void WaypointGrid_FiltersKeysAndConvertsTypedValues()
        {
            Model.LogIn("505", User);
            // With the "Statute" unit, the altitude typed later is treated as feet.
            MDIParent1.apUnit = "Statute";
            using (MDIParent1 main = new MDIParent1())
            {
                // The menu handlers are private, so reflection opens the waypoint view and adds
                // the row that the grid cells below edit.
                typeof(MDIParent1).GetMethod("mnuWaypoints_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main, new object[] { null, EventArgs.Empty });
                typeof(MDIParent1).GetMethod("mnuAddRow_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main, new object[] { null, EventArgs.Empty });
                DataGridView grid = (DataGridView)typeof(MDIParent1).GetField("grid", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(main);

                foreach (char key in "0123456789.\b")
                    Assert.False(Refused(grid, "Latitude", key), "latitude refused " + key);
                // The coordinate filter lets through only digits, '.' and backspace, so '-', ','
                // and space are refused along with letters.
                foreach (char key in "aZe-, \u9AD8")
                    Assert.True(Refused(grid, "Longitude", key), "longitude accepted " + key);
                Assert.True(Refused(grid, "Altitude", '.'));
                Assert.True(Refused(grid, "Altitude", '\u9AD8'));
                Assert.True(Refused(grid, "Icon Index", 'a'));
                Assert.False(Refused(grid, "Location Name", 'a'));

                Enter(grid, "Latitude", "24.15");
                Enter(grid, "Longitude", "120,65");
                Enter(grid, "Altitude", "1000");
                DataRow row = clsSendData.dtWayPoints.Rows[0];
                Assert.Equal(24150000, row["Latitude"]);
                Assert.Equal(120650000, row["Longitude"]);
                // 1000 typed in statute units is stored as 305. That agrees with 1000 × 0.3048 =
                // 304.8 rounded.
                Assert.Equal(305, row["Altitude"]);
            }

            // Under de-DE with sysGerman set, getLatLon still reads both "24.15" and "-33,856784"
            // as degrees times 1,000,000.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            clsTrackFile.sysGerman = true;
            Assert.Equal(24150000, clsTrackFile.getLatLon("24.15", 0));
            Assert.Equal(-33856784, clsTrackFile.getLatLon("-33,856784", 1));
        }
    }
}
