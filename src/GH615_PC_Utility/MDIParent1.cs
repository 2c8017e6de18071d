/*
 * The main window builds its menus in code, lists the records stored for the day in the picker,
 * and shows one table at a time in the grid: a record's details, the waypoints or the route. Jobs
 * that talk to the watch run through frmProccess, which learns what to do from the static
 * clsTrackFile.strMode that RunProccess sets before showing it and clears afterwards. Other
 * dialogs and this form share data through static tables on clsTrackFile and clsSendData and
 * through the static fields below. The route table must exist, through Route > New, before Rename
 * does anything, and both Add row items only act on the waypoint or route table while it is in the
 * grid.
 */
namespace GH615_PC_Utility
{
    using DevComponents.DotNetBar;
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.IO;
    using System.Threading;
    using System.Windows.Forms;

    /// <summary>
    /// The main window, opened after login. Its menus start every job; the day picker and the
    /// list show the records stored for a day, and the grid shows a record's details, the
    /// waypoints or the route being edited.
    /// </summary>
    public class MDIParent1 : Office2007Form
    {
        /// <summary>
        /// Day shown in the list, as set by ShowDay in the form yyyy-M-d, so month and day have no
        /// leading zeros.
        /// </summary>
        public static string selectDay;
        /// <summary>
        /// Current route name, written through the out parameter of frmRouteName or frmRouteEdit
        /// and handed to frmRouteEdit as the name to rename.
        /// </summary>
        public static string routeName = "";
        /// <summary>
        /// Text of the checked Units item; ConvertedCell uses it to turn a typed altitude into
        /// metres. Its starting value matches the item InitializeComponent checks.
        /// </summary>
        public static string apUnit = "Metric";
        /// <summary>
        /// mnuCompare_Click opens a new CurveCompare whenever this is true, even if the old window
        /// still exists.
        /// </summary>
        public static bool CurvecompareEnd = true;

        private MenuStrip menuStrip1;
        private DateTimePicker dtpDay;
        private ListBox lstTrainings;
        private DataGridView grid;
        /// <summary>
        /// The one CurveCompare window this form tracks; it is closed on a unit change, after a
        /// download and when this form closes.
        /// </summary>
        private CurveCompare compare;

        public MDIParent1()
        {
            InitializeComponent();
            // Culture check: sysGerman is set when the current culture writes decimals with a
            // comma.
            clsTrackFile.sysGerman = Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator == ",";
            // The record folder is created before ShowDay reads the stored records;
            // CreateDirectory does nothing if it already exists.
            Directory.CreateDirectory(NEWclsDB.TrackFolder());
            // Fills the list for the picker's starting value, because ValueChanged is not raised
            // until the user picks a day.
            ShowDay(null, EventArgs.Empty);
        }

        /// <summary>
        /// The Tag of each Clear item carries the argument for delAllData. The Send items pass the
        /// static tables as they stand at click time, which may still be null. Controls are added
        /// grid first so that, in WinForms docking, the menu and the left panel take their edges
        /// and the Fill grid gets the rest.
        /// </summary>
        private void InitializeComponent()
        {
            this.menuStrip1 = new MenuStrip();
            this.dtpDay = new DateTimePicker();
            this.lstTrainings = new ListBox();
            this.grid = new DataGridView();

            ToolStripMenuItem file = AddMenu(this.menuStrip1.Items, "&File", null);
            ToolStripMenuItem units = AddMenu(file.DropDownItems, "&Units", null);
            foreach (string unit in new string[] { "Metric", "Statute", "Nautical" })
                AddMenu(units.DropDownItems, unit, mnuUnit_Click).Checked = unit == apUnit;
            AddMenu(file.DropDownItems, "&Log out", mnuLogOut_Click);
            AddMenu(file.DropDownItems, "E&xit", delegate { Close(); });

            ToolStripMenuItem device = AddMenu(this.menuStrip1.Items, "&Device", null);
            AddMenu(device.DropDownItems, "&Detect port", mnuDetect_Click);
            AddMenu(device.DropDownItems, "&Port settings...", mnuPort_Click);
            AddMenu(device.DropDownItems, "Device &information...", mnuSysInfo_Click);
            AddMenu(device.DropDownItems, "Clear &records...", mnuClear_Click).Tag = "allTrackPoints";
            AddMenu(device.DropDownItems, "Clear &waypoints...", mnuClear_Click).Tag = "allWayPoints";
            AddMenu(device.DropDownItems, "Clear PC r&outes...", mnuClear_Click).Tag = "allPCRoutes";
            AddMenu(device.DropDownItems, "&Firmware update...", delegate { new frmFirmware().ShowDialog(); });

            ToolStripMenuItem records = AddMenu(this.menuStrip1.Items, "&Records", null);
            AddMenu(records.DropDownItems, "&Download", mnuDownload_Click);
            AddMenu(records.DropDownItems, "&Compare...", mnuCompare_Click);
            AddMenu(records.DropDownItems, "D&etails", mnuDetails_Click);
            AddMenu(records.DropDownItems, "&Note...", mnuNote_Click);
            AddMenu(records.DropDownItems, "Save as &activity...", mnuActivity_Click);
            AddMenu(records.DropDownItems, "&Send to watch", mnuSendTrack_Click);

            ToolStripMenuItem waypoints = AddMenu(this.menuStrip1.Items, "&Waypoints", null);
            AddMenu(waypoints.DropDownItems, "&Edit", mnuWaypoints_Click);
            AddMenu(waypoints.DropDownItems, "&Add row", mnuAddRow_Click);
            AddMenu(waypoints.DropDownItems, "&Send", delegate { RunUpload("wayUpload", clsSendData.dtWayPoints, "The waypoints have been sent to the watch."); });

            ToolStripMenuItem route = AddMenu(this.menuStrip1.Items, "R&oute", null);
            AddMenu(route.DropDownItems, "&New...", mnuRouteNew_Click);
            AddMenu(route.DropDownItems, "&Add row", mnuAddRow_Click);
            AddMenu(route.DropDownItems, "&Rename...", mnuRouteRename_Click);
            AddMenu(route.DropDownItems, "&Send", delegate { RunUpload("routeUpload", clsTrackFile.dtRoute, "The route has been sent to the watch."); });

            this.menuStrip1.Dock = DockStyle.Top;
            this.dtpDay.Format = DateTimePickerFormat.Short;
            this.dtpDay.Dock = DockStyle.Top;
            this.dtpDay.ValueChanged += new EventHandler(this.ShowDay);
            this.lstTrainings.Dock = DockStyle.Fill;
            this.lstTrainings.IntegralHeight = false;
            Panel left = new Panel();
            left.Dock = DockStyle.Left;
            left.Width = 220;
            left.Controls.Add(this.lstTrainings);
            left.Controls.Add(this.dtpDay);
            this.grid.Dock = DockStyle.Fill;
            // Mono's grid loses the data row behind its new-row line, so rows are added from the menu.
            this.grid.AllowUserToAddRows = false;
            this.grid.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(this.grid_EditingControlShowing);
            this.grid.DataError += delegate(object sender, DataGridViewDataErrorEventArgs e) { e.Cancel = true; };

            this.Controls.Add(this.grid);
            this.Controls.Add(left);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.ClientSize = new System.Drawing.Size(900, 560);
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = clsDB.msgHead + " - " + clsDB.uName;
            this.FormClosed += new FormClosedEventHandler(this.MDIParent1_FormClosed);
        }

        /// <summary>
        /// Returns the item so callers can set Checked or Tag; a null handler gives an item that
        /// only holds a submenu.
        /// </summary>
        private static ToolStripMenuItem AddMenu(ToolStripItemCollection items, string text, EventHandler click)
        {
            ToolStripMenuItem item = new ToolStripMenuItem(text);
            if (click != null)
                item.Click += click;
            items.Add(item);
            return item;
        }

        /// <summary>
        /// Runs frmProccess in the given mode and resets the mode afterwards.
        /// </summary>
        private static DialogResult RunProccess(string mode)
        {
            clsTrackFile.strMode = mode;
            DialogResult result = new frmProccess().ShowDialog();
            // Clears the mode only if the dialog left it unchanged, so a status the dialog wrote,
            // such as "full", survives for the caller to read.
            if (clsTrackFile.strMode == mode)
                clsTrackFile.strMode = "";
            return result;
        }

        private void MDIParent1_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (compare != null && !compare.IsDisposed)
                compare.Close();
            // Log out shows the hidden login form again; any other close, or a missing login form,
            // ends the application.
            if (clsDB.logOut && Application.OpenForms["LoginForm"] != null)
                Application.OpenForms["LoginForm"].Show();
            else
                Application.Exit();
        }

        private void mnuLogOut_Click(object sender, EventArgs e)
        {
            clsDB.logOut = true;
            Close();
        }

        private void mnuUnit_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem item = (ToolStripMenuItem)sender;
            // Unchecks every sibling under Units, so exactly one unit stays checked.
            foreach (ToolStripMenuItem unit in ((ToolStripMenuItem)item.OwnerItem).DropDownItems)
                unit.Checked = unit == item;
            apUnit = item.Text;
            // CurveCompare takes the unit when it opens, so an open one is closed.
            if (compare != null && !compare.IsDisposed)
                compare.closeForm();
        }

        #region Port

        private void mnuDetect_Click(object sender, EventArgs e)
        {
            RunProccess("AutoCheck");
        }

        private void mnuPort_Click(object sender, EventArgs e)
        {
            // A No from the settings dialog starts port detection.
            if (new FrmConfiguration().ShowDialog() == DialogResult.No)
                RunProccess("AutoCheck");
        }

        #endregion

        #region Records

        /// <summary>
        /// Lists the records stored for the picked day.
        /// </summary>
        private void ShowDay(object sender, EventArgs e)
        {
            selectDay = dtpDay.Value.ToString("yyyy-M-d");
            DataTable heads;
            lstTrainings.Items.Clear();
            // Each row of heads gives a list entry "column1,column2"; SelectedRecord later splits
            // the entry on commas, so neither part may contain one.
            new NEWclsDB().GetTrackHead(selectDay, out heads);
            foreach (DataRow row in heads.Rows)
                lstTrainings.Items.Add(row[1] + "," + row[2]);
        }

        /// <summary>
        /// Reads the watch's record list and downloads every record into the record files.
        /// </summary>
        private void mnuDownload_Click(object sender, EventArgs e)
        {
            // GetTrackHeader fills clsTrackFile.dtTrackHead with the watch's record list; on
            // failure nothing is downloaded.
            if (!new clsTrackFile().GetTrackHeader())
            {
                MessageBoxEx.Show(clsDB.rm.GetString("msgclsBackend"), clsDB.msgHead, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // About one packet for each hundred points, plus the summary and the laps.
            clsTrackFile.MaxCount = 0;
            foreach (DataRow head in clsTrackFile.dtTrackHead.Rows)
                clsTrackFile.MaxCount += Convert.ToInt32(head[1].ToString().Split('|')[6]) / 100 + 2;
            if (RunProccess("TrackFile") == DialogResult.No)
                MessageBoxEx.Show(clsDB.rm.GetString("msgclsBackend"), clsDB.msgHead, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            // Any open CurveCompare is closed after a download.
            if (compare != null && !compare.IsDisposed)
                compare.closeForm();
            // Lists the day again so newly stored records appear.
            ShowDay(null, EventArgs.Empty);
        }

        /// <summary>
        /// Reads the record selected in the list; false, after a message, when none is selected
        /// or it cannot be read.
        /// </summary>
        private bool SelectedRecord(out DataSet ds)
        {
            ds = null;
            if (lstTrainings.SelectedItem == null)
            {
                MessageBoxEx.Show("Select a record first.", clsDB.msgHead, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            string[] item = lstTrainings.SelectedItem.ToString().Split(',');
            // Builds the lookup key from the list entry: the first part, a comma, then the first
            // part without its first two characters and its dashes, followed by the second part
            // without its colons.
            string key = item[0] + "," + item[0].Substring(2).Replace("-", "") + item[1].Replace(":", "");
            // GetTrackAll returns how many rows it found; zero means the record is not stored.
            if (new NEWclsDB().GetTrackAll(key, out ds) > 0)
                return true;
            MessageBoxEx.Show("Unable to locate the record from database !!", clsDB.msgHead, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return false;
        }

        /// <summary>
        /// The record's details as the item/value table of trackGrid (GH-625) or trackGrid2.
        /// </summary>
        private DataTable Details(DataSet ds)
        {
            clsTrackFile track = new clsTrackFile();
            DataTable details = clsDB.divLgnName625 ? track.trackGrid() : track.trackGrid2();
            DataRow head = ds.Tables[0].Rows[0];
            // Column 12 of the head row holds the summary as a pipe-separated list; det[0] is in
            // tenths of a second and det[1] in metres.
            string[] det = head[12].ToString().Split('|');
            double time = Convert.ToDouble(det[0]) / 10, km = Convert.ToDouble(det[1]) / 1000, speed = Convert.ToDouble(det[3]);
            // Speeds above 10000 are stored offset: 12500 gives (12500 - 9000) / 10 = 350.00,
            // while 2550 gives 2550 / 100 = 25.50.
            speed = speed > 10000 ? (speed - 9000) / 10 : speed / 100;
            System.Collections.ArrayList values = new System.Collections.ArrayList();
            values.AddRange(new object[] { head[1] + "," + head[2], head[2], clsCheckSum.getTimefromSec(time), km.ToString("0.00"), det[2], speed.ToString("0.00") });
            if (!clsDB.divLgnName625)
                values.Add((time > 0 ? km * 3600 / time : 0).ToString("0.00"));
            values.AddRange(new object[] { det[4], det[5], head[9] });
            // Fields 7 to 15 are only added for the non-GH-625 table, and never past the end of
            // det.
            for (int i = 7; i < 16 && i < det.Length && !clsDB.divLgnName625; i++)
                values.Add(det[i]);
            // Any fields from 22 on are added divided by ten.
            for (int i = 22; i < det.Length; i++)
                values.Add(Convert.ToDouble(det[i]) / 10);
            // Values fill the item/value rows in order; whichever runs out first, rows or values,
            // ends the copy.
            for (int i = 0; i < details.Rows.Count && i < values.Count; i++)
                details.Rows[i][1] = values[i];
            return details;
        }

        private void mnuDetails_Click(object sender, EventArgs e)
        {
            DataSet ds;
            if (SelectedRecord(out ds))
                ShowTable(Details(ds));
        }

        private void mnuCompare_Click(object sender, EventArgs e)
        {
            // A new window is made when none is open or CurvecompareEnd is set; otherwise the open
            // one is brought forward.
            if (compare == null || compare.IsDisposed || CurvecompareEnd)
            {
                compare = new CurveCompare();
                compare.Show();
            }
            else
                compare.Activate();
        }

        private void mnuNote_Click(object sender, EventArgs e)
        {
            DataSet ds;
            if (!SelectedRecord(out ds))
                return;
            frmTrainingNote.TrainingName = lstTrainings.SelectedItem.ToString();
            // The note is the fourth table of the record, when there is one; otherwise the note
            // starts empty.
            frmTrainingNote.TrainingNote = ds.Tables.Count == 4 ? ds.Tables[3].Rows[0][1].ToString() : "";
            new frmTrainingNote().ShowDialog();
        }

        private void mnuActivity_Click(object sender, EventArgs e)
        {
            DataSet ds;
            if (!SelectedRecord(out ds))
                return;
            // frmActivity reads the details, points and note from these statics, so they are set
            // before it opens.
            clsTrackFile.dsActDetails = Details(ds);
            clsTrackFile.dsActivity = ds.Tables[2];
            frmTrainingNote.TrainingNote = ds.Tables.Count == 4 ? ds.Tables[3].Rows[0][1].ToString() : "";
            new frmActivity().ShowDialog();
        }

        /// <summary>
        /// Sends the selected record to the watch: the GH-625 takes its points, the other models
        /// its laps (times as hh:mm:ss) and points.
        /// </summary>
        private void mnuSendTrack_Click(object sender, EventArgs e)
        {
            DataSet ds;
            if (!SelectedRecord(out ds))
                return;
            if (clsDB.divLgnName625)
            {
                clsTrackFile.dsActDetails = ds.Tables[2];
                RunUpload("trackUpload", ds.Tables[2], clsDB.rm.GetString("msgProcSendTrackFile"));
                return;
            }
            clsTrackFile track = new clsTrackFile();
            // trackFileGrid and dtTrackLapInt set up the point and lap tables that the rows are
            // copied into below.
            track.trackFileGrid();
            track.dtTrackLapInt();
            foreach (DataRow row in ds.Tables[2].Rows)
                clsTrackFile.dtTrackFile.ImportRow(row);
            foreach (DataRow row in ds.Tables[1].Rows)
            {
                clsTrackFile.dtTrackLap.ImportRow(row);
                // ImportRow appends, so the copied lap is the last row; its two times are
                // rewritten as text from their seconds.
                DataRow lap = clsTrackFile.dtTrackLap.Rows[clsTrackFile.dtTrackLap.Rows.Count - 1];
                lap["AccruedTime"] = clsCheckSum.getTimefromSec(Convert.ToDouble(lap["AccruedTime"]));
                lap["TotalTime"] = clsCheckSum.getTimefromSec(Convert.ToDouble(lap["TotalTime"]));
            }
            RunUpload("trackUploadDB", ds.Tables[2], clsDB.rm.GetString("msgProcSendTrackFile"));
        }

        /// <summary>
        /// Runs an upload mode of frmProccess for the rows of table and tells how it ended.
        /// </summary>
        private void RunUpload(string mode, DataTable table, string done)
        {
            // Commits a cell still being edited, so its value is in the table before rows are
            // checked.
            grid.EndEdit();
            // Rows the grid added and the user left blank are not sent.
            foreach (DataRow row in table == null ? new DataRow[0] : table.Select())
                if (Array.TrueForAll(row.ItemArray, delegate(object value) { return value.ToString() == ""; }))
                    row.Delete();
            if (table == null || table.Select().Length == 0)
            {
                MessageBoxEx.Show("There is nothing to send.", clsDB.msgHead, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // Removes the deleted rows for good, so Rows and IndexOf match the numbering shown in
            // the message.
            table.AcceptChanges();
            foreach (DataRow row in table.Rows)
                for (int i = 1; i < table.Columns.Count; i++)
                    if (table.Columns[i].DataType != typeof(string) && row[i] == DBNull.Value)
                    {
                        MessageBoxEx.Show("Fill in " + table.Columns[i].ColumnName + " in row " + (table.Rows.IndexOf(row) + 1) + " first.", clsDB.msgHead, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
            DialogResult result = RunProccess(mode);
            // "full" is the status frmProccess leaves in strMode; RunProccess keeps it, so it is
            // cleared here after the message.
            if (clsTrackFile.strMode == "full")
                MessageBoxEx.Show("The watch memory is full.", clsDB.msgHead, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            else if (result == DialogResult.OK)
                MessageBoxEx.Show(done, clsDB.msgHead, MessageBoxButtons.OK, MessageBoxIcon.Information);
            clsTrackFile.strMode = "";
        }

        #endregion

        #region Device

        private void mnuSysInfo_Click(object sender, EventArgs e)
        {
            new frmsysinfo().ShowDialog();
        }

        private void mnuClear_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem item = (ToolStripMenuItem)sender;
            // The question comes from the menu text: "Clear &records..." gives "Clear records on
            // the watch?".
            if (MessageBoxEx.Show(item.Text.Replace("&", "").TrimEnd('.') + " on the watch?", clsDB.msgHead, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            // The watch is only cleared, through frmProccess in delAllTrack mode, after delAllData
            // succeeds for the Tag's data kind.
            if (!new clsTrackFile().delAllData((string)item.Tag))
                MessageBoxEx.Show(clsDB.rm.GetString("msgclsBackend"), clsDB.msgHead, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            else
                RunProccess("delAllTrack");
        }

        #endregion

        #region Waypoints and route

        private void mnuWaypoints_Click(object sender, EventArgs e)
        {
            // The waypoint table is made on first use and then kept, so edits stay between visits.
            if (clsSendData.dtWayPoints == null)
                clsSendData.wayPointsTable();
            ShowTable(clsSendData.dtWayPoints);
        }

        /// <summary>
        /// A new route: the points of the selected record (as many as the one-byte count holds)
        /// or none to type in, named with frmRouteName.
        /// </summary>
        private void mnuRouteNew_Click(object sender, EventArgs e)
        {
            clsTrackFile.routeTable();
            DataSet ds;
            // With nothing selected the route starts empty and no message is shown. Otherwise the
            // first 255 points are taken, numbered from 1, with columns 1 and 2 converted by
            // getLatLon and the name left empty.
            if (lstTrainings.SelectedItem != null && SelectedRecord(out ds))
                for (int i = 0; i < ds.Tables[2].Rows.Count && i < 255; i++)
                    clsTrackFile.dtRoute.Rows.Add(i + 1, clsTrackFile.getLatLon(ds.Tables[2].Rows[i][1].ToString(), 1), clsTrackFile.getLatLon(ds.Tables[2].Rows[i][2].ToString(), 2), "");
            ShowTable(clsTrackFile.dtRoute);
            frmRouteName name = new frmRouteName();
            // The name is applied to every row only when the dialog ends with OK.
            if (name.ShowDialog() == DialogResult.OK)
                SetRouteName(name.routeNameSend(out routeName));
        }

        private void mnuRouteRename_Click(object sender, EventArgs e)
        {
            // Rename does nothing until a route table exists.
            if (clsTrackFile.dtRoute == null)
                return;
            frmRouteEdit edit = new frmRouteEdit();
            edit.routeOrgName(routeName);
            if (edit.ShowDialog() == DialogResult.OK)
                SetRouteName(edit.routeNameSend(out routeName));
        }

        /// <summary>
        /// A new row, numbered, for the waypoints or the route in the grid.
        /// </summary>
        private void mnuAddRow_Click(object sender, EventArgs e)
        {
            DataTable table = grid.DataSource as DataTable;
            if (table != null && (table == clsSendData.dtWayPoints || table == clsTrackFile.dtRoute))
                table.Rows.Add(table.Rows.Count + 1);
        }

        private void SetRouteName(string name)
        {
            // Column 3 is the route name and is kept the same on every row.
            foreach (DataRow row in clsTrackFile.dtRoute.Rows)
                row[3] = name;
        }

        /// <summary>
        /// Shows a table in the grid; its Int32 columns get cells that convert what is typed.
        /// </summary>
        private void ShowTable(DataTable table)
        {
            // The binding and the old columns are cleared first, so no column of the previous
            // table stays.
            grid.DataSource = null;
            grid.Columns.Clear();
            foreach (DataColumn column in table.Columns)
            {
                // Int32 columns get ConvertedCell so coordinates and altitudes are converted;
                // every other column gets a plain text cell.
                DataGridViewColumn col = new DataGridViewColumn(column.DataType == typeof(int) ? new ConvertedCell() : new DataGridViewTextBoxCell());
                col.DataPropertyName = col.HeaderText = col.Name = column.ColumnName;
                col.ValueType = column.DataType;
                grid.Columns.Add(col);
            }
            grid.DataSource = table;
        }

        /// <summary>
        /// Degrees typed into a coordinate become millionths (getLatLon) and show as degrees; an
        /// altitude typed in the chosen unit becomes metres (getHeight).
        /// </summary>
        private class ConvertedCell : DataGridViewTextBoxCell
        {
            public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle, TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
            {
                string column = OwningColumn.DataPropertyName, text = formattedValue.ToString();
                // Empty text is left to the base parser, so a cleared cell goes through the normal
                // empty-value handling.
                if (text != "" && (column == "Latitude" || column == "Longitude"))
                    return clsTrackFile.getLatLon(text, 0);
                // The altitude is converted from the unit checked under Units, read at the moment
                // the cell is parsed.
                if (text != "" && column == "Altitude")
                    return clsTrackFile.getHeight(apUnit, text);
                return base.ParseFormattedValue(formattedValue, cellStyle, formattedValueTypeConverter, valueTypeConverter);
            }

            protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle, TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
            {
                string column = OwningColumn.DataPropertyName;
                if (value is int && (column == "Latitude" || column == "Longitude"))
                    return ((int)value / 1000000.0).ToString("0.000000");
                return base.GetFormattedValue(value, rowIndex, ref cellStyle, valueTypeConverter, formattedValueTypeConverter, context);
            }
        }

        /// <summary>
        /// The program's key filters: digits and a point for coordinates, digits for the other
        /// numbers.
        /// </summary>
        private void grid_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // The grid reuses its editing control between cells, so both filters are removed
            // before one is added; otherwise handlers would pile up.
            e.Control.KeyPress -= new KeyPressEventHandler(this.Coordinate_KeyPress);
            e.Control.KeyPress -= new KeyPressEventHandler(this.Number_KeyPress);
            Type type = grid.CurrentCell.OwningColumn.ValueType;
            string column = grid.CurrentCell.OwningColumn.DataPropertyName;
            // Coordinates are checked by name before type, because they are Int32 columns that
            // still need a point typed.
            if (column == "Latitude" || column == "Longitude")
                e.Control.KeyPress += new KeyPressEventHandler(this.Coordinate_KeyPress);
            else if (type == typeof(int) || type == typeof(short))
                e.Control.KeyPress += new KeyPressEventHandler(this.Number_KeyPress);
        }

        private void Coordinate_KeyPress(object sender, KeyPressEventArgs e)
        {
            // A true result from validDecimal sets Handled and so blocks the key.
            e.Handled = clsSendData.validDecimal(e.KeyChar);
        }

        private void Number_KeyPress(object sender, KeyPressEventArgs e)
        {
            // A true result from validNum blocks the key the same way.
            e.Handled = clsSendData.validNum(e.KeyChar);
        }

        #endregion
    }
}
