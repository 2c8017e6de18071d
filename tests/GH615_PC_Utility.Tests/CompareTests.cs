/*
 * Checks how stored training records are written and then read back for comparing curves, for
 * notes and for activity export. Each test starts with an emptied data folder for user CurveTester
 * and logs in on model 505. Store writes a record by filling the static head, lap and point tables
 * and calling NEWclsDB.SaveToFile. The record is then read back through NEWclsDB, CurveCompare,
 * frmTrainingNote or frmActivity. These classes share data through public static fields, so each
 * instance snapshots those fields when built and writes them back in Dispose before deleting the
 * user folder again.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using Xunit;

namespace GH615_PC_Utility.Tests
{
    /// <summary>
    /// What the stored records are read back for: CurveCompare's merged read of the ticked
    /// records (NEWclsDB.GetTrackAll), the note of frmTrainingNote and the activity file of
    /// frmActivity.
    /// </summary>
    public class CompareTests : IDisposable
    {
        private const string user = "CurveTester";
        private const string day = "2024-3-7";
        /// <summary>
        /// Record files land under this folder as year/M-d/key.xml, as the note test's
        /// 2024/3-7/2437073000.xml shows.
        /// </summary>
        private readonly string userFolder = AppDomain.CurrentDomain.BaseDirectory + "Data/" + user + "/";
        /// <summary>
        /// Snapshots every public static field of the four classes that can be reassigned.
        /// Constants and readonly fields are skipped because SetValue cannot restore them.
        /// </summary>
        private readonly Dictionary<FieldInfo, object> savedStatics = new[] { typeof(clsDB), typeof(clsTrackFile), typeof(NEWclsDB), typeof(frmTrainingNote) }
            .SelectMany(t => t.GetFields(BindingFlags.Public | BindingFlags.Static))
            .Where(f => !f.IsLiteral && !f.IsInitOnly).ToDictionary(f => f, f => f.GetValue(null));

        public CompareTests()
        {
            // Deleting first stops records left by an aborted earlier run from changing the counts
            // these tests assert.
            Model.DeleteUserFolder(user);
            Model.LogIn("505", user);
        }

        public void Dispose()
        {
            // Each snapshot value is written back, nulls included, so tables a test created are
            // dropped rather than carried into the next test.
            foreach (KeyValuePair<FieldInfo, object> field in savedStatics)
                field.Key.SetValue(null, field.Value);
            Model.DeleteUserFolder(user);
        }

        /// <summary>
        /// Stores a record as the download thread leaves it for SaveToFile: the watch's head
        /// (key "yyyy-M-d,h:m:s,index"), one lap and the points, whose altitudes are base + i.
        /// </summary>
        private static void Store(string key, int points, int altitudeBase)
        {
            // trackFileGrid, dtTrackLapInt and dtTrackHeadInt run before any rows are added to
            // NEWclsDB.dtTrackLapHeads and dtTrackPoints. dtTrackHead is then rebuilt with this
            // single row, so SaveToFile(0) sees only this record.
            clsTrackFile track = new clsTrackFile();
            track.trackFileGrid();
            track.dtTrackLapInt();
            new NEWclsDB().dtTrackHeadInt();
            clsTrackFile.dtTrackHead = new DataTable();
            clsTrackFile.dtTrackHead.Columns.Add("Header");
            clsTrackFile.dtTrackHead.Columns.Add("HeaderDetails");
            // Field 6 of the '|'-separated details is the point count the watch announces; here it
            // equals the rows added below.
            clsTrackFile.dtTrackHead.Rows.Add(key, "6000|1500|90|1200|150|140|" + points + "|1|5|5|80|90|200|250|400|420|0|0|0|0|0|0");
            // One lap spanning the record; its end value is points - 1, which is 3 for four
            // points.
            NEWclsDB.dtTrackLapHeads.Rows.Add("0", "1", "600", "600", "1500", "90", "12", "150", "140", "0", (points - 1).ToString(),
                "80", "90", "200", "250", "400", "420", "0");
            // Point i gets index i + 1, latitude 47.0 + i * 0.001 and altitude altitudeBase + i,
            // so Store(key, 4, 300) gives altitudes 300 to 303. The first interval is 0 and the
            // rest are 5.
            for (int i = 0; i < points; i++)
                NEWclsDB.dtTrackPoints.Rows.Add(i + 1, 47.0 + i * 0.001, 8.5, altitudeBase + i, 10.5, 140, i == 0 ? 0 : 5, 0, 85, 85, 220);
            // A false return fails the test here rather than later, in a read that would find
            // nothing.
            Assert.True(new NEWclsDB().SaveToFile(0));
        }

        [Fact]
        public void Compare_TickedRecordsAreReadBackMergedInKeyOrder()
        {
            // The later record is stored first, and GetTrackHead still lists 07:30:00 first, so
            // its order does not follow storage order.
            Store(day + ",18:5:9,1", 4, 300);
            Store(day + ",7:30:0,0", 3, 100);
            DataTable heads;
            Assert.Equal(2, new NEWclsDB().GetTrackHead(day, out heads));
            Assert.Equal(new[] { "07:30:00", "18:05:09" }, heads.Rows.Cast<DataRow>().Select(r => r[2].ToString()));

            // CurveCompare's key for the node texts "2024-3-7,18:05:09" and "2024-3-7,07:30:00",
            // ticked in this order.
            DataSet ds;
            // Each key is the day, then yyMdHHmmss, then '|'. For example, 18:05:09 on 2024-3-7
            // gives 24, 3, 7, 18, 05, 09, which is 2437180509. A trailing '|' ends the list.
            Assert.Equal(2, new NEWclsDB().GetTrackAll(day + ",2437180509|" + day + ",2437073000|", out ds));

            // Heads come back in key order, not time order, and column 9 holds each record's point
            // count.
            Assert.Equal(new[] { "18:05:09", "07:30:00" }, ds.Tables[0].Rows.Cast<DataRow>().Select(r => r[2].ToString()));
            Assert.Equal(new[] { "4", "3" }, ds.Tables[0].Rows.Cast<DataRow>().Select(r => r[9].ToString()));
            Assert.Equal(2, ds.Tables[1].Rows.Count);
            // The points of both records are joined in one table: the four altitudes of the
            // 18:05:09 record come before the three of the 07:30:00 record.
            Assert.Equal(new[] { "300", "301", "302", "303", "100", "101", "102" }, ds.Tables[2].Rows.Cast<DataRow>().Select(r => r["Altitude"].ToString()));
        }

        /// <summary>
        /// The curve window lists the records and keeps a folder of the user's that holds files
        /// but no day folders.
        /// </summary>
        [Fact]
        public void Compare_TreeListsRecordsAndKeepsOtherFolders()
        {
            Store(day + ",7:30:0,0", 3, 100);
            // A user subfolder that holds a file but no day folders; it must not displace the year
            // node, and closing the form must leave it on disk.
            Directory.CreateDirectory(userFolder + "exports");
            File.WriteAllText(userFolder + "exports/run.act", "");

            using (CurveCompare form = new CurveCompare())
            {
                form.Show();
                TreeView tree = (TreeView)form.Controls.Find("TrainingtreeView", true)[0];
                // The record shows as year node "2024", with its day "3-7" two levels lower,
                // matching the 2024/3-7 folder it was saved in.
                Assert.Equal("2024", tree.Nodes[0].Text);
                Assert.Equal("3-7", tree.Nodes[0].Nodes[0].Nodes[0].Text);
                form.Close();
            }
            Assert.True(File.Exists(userFolder + "exports/run.act"));
        }

        [Fact]
        public void Compare_MissingRecordKeyGivesNoPartialResult()
        {
            Store(day + ",7:30:0,0", 3, 100);
            DataSet ds;

            // One key exists and one does not: GetTrackAll returns 0 and leaves the data set with
            // no tables, instead of returning the one record it found.
            Assert.Equal(0, new NEWclsDB().GetTrackAll(day + ",2437073000|" + day + ",2437120000|", out ds));

            Assert.Empty(ds.Tables);
            // A single key with no trailing '|', for a day with no folder, also gives 0.
            Assert.Equal(0, new NEWclsDB().GetTrackAll("2024-3-8,2438073000", out ds));
        }

        [Fact]
        public void Note_SavedByTrainingNoteIsReadBackAsTblnote()
        {
            Store(day + ",7:30:0,0", 3, 100);
            // The file name is the record key: 07:30:00 on 2024-3-7 gives 2437073000.
            string file = userFolder + "2024/3-7/2437073000.xml";
            // The form is given the record by its display name, with the time padded.
            frmTrainingNote.TrainingName = day + ",07:30:00";
            // Two notes in turn: the second save must replace the first, which the single tblnote
            // row confirms. It must also succeed even though the first save left the file
            // read-only.
            foreach (string note in new[] { "Hill repeats", "Easy" })
            {
                frmTrainingNote.TrainingNote = note;
                using (frmTrainingNote form = new frmTrainingNote())
                {
                    // The accept button is pressed once the dialog is up, so it saves and closes
                    // with no user and ShowDialog returns OK.
                    form.Shown += delegate { form.AcceptButton.PerformClick(); };
                    Assert.Equal(DialogResult.OK, form.ShowDialog());
                }
                // After saving, the static TrainingNote holds the note with three leading spaces.
                Assert.Equal("   " + note, frmTrainingNote.TrainingNote);

                DataSet ds;
                Assert.Equal(1, new NEWclsDB().GetTrackAll(day + ",2437073000", out ds));
                // The note adds a fourth table, tblnote, while the three point rows stay, so
                // saving a note keeps the record data.
                Assert.Equal(4, ds.Tables.Count);
                Assert.Equal("tblnote", ds.Tables[3].TableName);
                Assert.Equal(1, ds.Tables[3].Rows.Count);
                Assert.Equal(note, ds.Tables[3].Rows[0][1]);
                Assert.Equal(3, ds.Tables[2].Rows.Count);
                Assert.True(File.GetAttributes(file).HasFlag(FileAttributes.ReadOnly));
            }

            // Save for a key that has no record file returns false.
            using (frmTrainingNote form = new frmTrainingNote())
                Assert.False(form.Save(userFolder + "2024/3-7", "2437120000"));
        }

        [Fact]
        public void Activity_SaveWritesReadOnlyActWithSchema()
        {
            Store(day + ",7:30:0,0", 3, 100);
            DataSet record;
            // The points table at index 2 of this record becomes the activity data below.
            Assert.Equal(1, new NEWclsDB().GetTrackAll(day + ",2437073000", out record));
            // The main window's details table: item and value, the record's name first.
            clsTrackFile.dsActDetails = new DataTable("TrackItem");
            clsTrackFile.dsActDetails.Columns.Add("Item");
            clsTrackFile.dsActDetails.Columns.Add("Value");
            clsTrackFile.dsActDetails.Rows.Add("Training File", day + ",07:30:00");
            clsTrackFile.dsActDetails.Rows.Add("Start Time", "07:30:00");
            // frmActivity writes out these statics (details, points and note), so they are set
            // before the form is built.
            clsTrackFile.dsActivity = record.Tables[2];
            frmTrainingNote.TrainingNote = "Intervals";
            string file = userFolder + "run.act";

            using (frmActivity form = new frmActivity())
            {
                form.Show();
                form.Save(file);
                // A second save replaces the read-only file.
                form.Save(file);
                form.Close();
            }

            // The written file is read-only and carries its XML schema inline.
            Assert.True(File.GetAttributes(file).HasFlag(FileAttributes.ReadOnly));
            Assert.Contains("<xs:schema", File.ReadAllText(file));
            // OkToUnwritableTarget saves the same statics to /proc/run.act, and exactly one
            // message naming that file is shown.
            Assert.Equal(new[] { "/proc/run.act" }, OkToUnwritableTarget());
            DataSet act = new DataSet();
            // Read back with DataSet.ReadXml, the file holds three tables: the details rows, the
            // points and the note.
            act.ReadXml(file);
            Assert.Equal("Zenvato_GH505", act.DataSetName);
            Assert.Equal(3, act.Tables.Count);
            Assert.Equal(new[] { day + ",07:30:00", "07:30:00" }, act.Tables[0].Rows.Cast<DataRow>().Select(r => r[1].ToString()));
            Assert.Equal(new[] { "100", "101", "102" }, act.Tables[1].Rows.Cast<DataRow>().Select(r => r["Altitude"].ToString()));
            Assert.Equal("tblnote", act.Tables[2].TableName);
            Assert.Equal("Intervals", act.Tables[2].Rows[0][1]);
        }

        /// <summary>
        /// Presses OK and names a file that cannot be written in the save dialog; returns the
        /// messages shown, each cut to the file name it holds.
        /// </summary>
        private static List<string> OkToUnwritableTarget()
        {
            List<string> shown = new List<string>();
            // Every box is answered OK and its text recorded. A text naming the target is cut to
            // the path, so the assertion does not depend on the wording around it.
            MessageBoxEx.TestAnswer = delegate (string text, string caption, MessageBoxButtons buttons)
            {
                shown.Add(text.Contains("/proc/run.act") ? "/proc/run.act" : text);
                return DialogResult.OK;
            };
            using (frmActivity form = new frmActivity())
            using (Timer dialog = new Timer())
            {
                form.Show();
                // The save dialog is modal, so the PerformClick below returns only when it closes.
                // This Windows Forms timer ticks inside the dialog's message loop and checks every
                // 500 ms for an open form whose type is named DialogForm.
                dialog.Interval = 500;
                dialog.Tick += delegate
                {
                    Form save = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "DialogForm");
                    if (save == null)
                        return;
                    // Stopped before acting, so a later tick cannot press the dialog again.
                    dialog.Stop();
                    // The file name box is taken as the combo box whose text starts with the user
                    // name. Its text is replaced with a path under /proc, which cannot be written.
                    ComboBox name = All(save).OfType<ComboBox>().First(c => c.Text.StartsWith(user));
                    name.Text = "/proc/run.act";
                    ((Button)save.AcceptButton).PerformClick();
                };
                dialog.Start();
                ((Button)form.AcceptButton).PerformClick();
                // After the failed write the activity window is still open.
                Assert.True(form.Visible);
                form.Close();
            }
            // Cleared so the recording delegate does not outlive this helper.
            MessageBoxEx.TestAnswer = null;
            return shown;
        }

        /// <summary>
        /// Yields every descendant depth first, each parent before its children, because Controls
        /// holds only direct children.
        /// </summary>
        private static IEnumerable<Control> All(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control inner in All(child))
                    yield return inner;
            }
        }
    }
}
