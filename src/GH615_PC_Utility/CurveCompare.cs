/*
 * Lets the user tick recorded training sessions in a year, month and day tree, and overlays one
 * chosen measure of every ticked session as curves on a single ZedGraph pane. Loading scans the
 * per-user data folder, deletes empty day and year folders and builds the tree. The sessions under
 * a day are fetched from the track database the first time that day is expanded. Each tick
 * re-reads all ticked sessions at once, adds a per-point distance, converts units, and keeps the
 * point rows in ChartData and the header rows in selectedHeaders. CreateChart1 cuts ChartData into
 * consecutive per-session blocks sized by each header's point count. The curve, base and smoothing
 * controls redraw from those stored tables.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.IO;
using CodersLab.Windows.Controls;
using ZedGraph;
using System.Runtime.InteropServices;
using DevComponents.DotNetBar;
using DevComponents.Editors;
using DevComponents.DotNetBar.Controls;
namespace GH615_PC_Utility
{
    /// <summary>
    /// One form object is handed out by Instance. MDIParent1.CurvecompareEnd is set false when the
    /// form loads and true when it closes, so the parent can tell whether it is open.
    /// </summary>
    public class CurveCompare : Office2007Form
    {
        //應用程式實體，用於自我引用
        private static CurveCompare _instance = null;

        //多選的輔助變數
        private int checkedbox = 0;
        /// <summary>
        /// Static, so it outlives any one form object. CreateChart1 sets it to 1 after each curve
        /// and, together with chg, uses it to decide whether the axis ranges are reset.
        /// </summary>
        private static int CheckCount = 4;
        /// <summary>
        /// Texts of the ticked session nodes in tick order, each of the form date,time. Entry k
        /// gives curve k its legend text, and TrainingtreeView_BeforeCheck caps the list at ten.
        /// </summary>
        private System.Collections.ArrayList selectedboxes = new System.Collections.ArrayList(4);
        private double maxAlti = 0;
        /// <summary>
        /// Length of the longest selected session: in seconds on the time base, or in distance
        /// units on the distance base. CreateChart1 resets it to 0 at the start of every draw.
        /// </summary>
        private double totalTime = 0;
        private double maxSpeed = 0;
        /// <summary>
        /// Point rows of every ticked session, placed one session after another, with the added
        /// Distance column and unit conversions applied. Only TrainingtreeView_AfterCheck sets it;
        /// CreateChart1 draws nothing while it is null or empty.
        /// </summary>
        private System.Data.DataTable ChartData;
        /// <summary>
        /// Header rows of the ticked sessions from the last successful load. Column 9 holds each
        /// session's point count, which CreateChart1 uses to slice ChartData.
        /// </summary>
        private DataTable selectedHeaders = new DataTable();
        /// <summary>
        /// Managed copy of the Win32 tree-view item structure. Field order and types must match the
        /// native layout, because it is passed by reference to SendMessage.
        /// </summary>
        public struct TVITEM
        {
            public int mask;
            public IntPtr hItem;
            public int state;
            public int stateMask;
            [MarshalAs(UnmanagedType.LPTStr)]
            public string lpszText;
            public int cchTextMax;
            public int iImage;
            public int iSelectedImage;
            public int cChildren;
            public IntPtr lParam;
        }  
         /// <summary>
         /// Sends a tree-view message straight to the native control; here it is used only with
         /// TVM_SETITEM.
         /// </summary>
         [DllImport("User32.dll")]
        public static extern int SendMessage(IntPtr hwnd, int msg, IntPtr wParam, ref TVITEM lParam);

         /// <summary>
         /// TVIF_STATE marks only the state fields of TVITEM as valid. TVIS_STATEIMAGEMASK limits
         /// the change to the state-image bits. TVM_SETITEM is the set-item message, counted from
         /// TV_FIRST.
         /// </summary>
         public const int TVIF_STATE = 0x8;
         public const int TVIS_STATEIMAGEMASK = 0xF000;
         public const int TV_FIRST = 0x1100;
         public const int TVM_SETITEM = (TV_FIRST + 63);

        //把選中的checkbox的image index變為指定的index
         //因為CodersTreeView的Node集合沒有image index的概念，
         //只有checkstate和selected兩種state，所以這邊的方法只是把自訂的checkbox淺色化
         //藍色小箭頭不會消失，不過不影響使用的感覺
         private void TreeNode_SetStateImageIndex(TreeNode node, int index)
         {
             TVITEM tvi = new TVITEM();
             tvi.hItem = node.Handle;
             tvi.mask = TVIF_STATE;
             tvi.stateMask = TVIS_STATEIMAGEMASK;
             // The state image index sits in bits 12 to 15 of the state field, so index 1 becomes
             // 0x1000. Index 0 means no state image, which removes the checkbox picture from the
             // node.
             tvi.state = index << 12;
             // The node is identified by its native handle; TVM_SETITEM does not use wParam.
             SendMessage(node.TreeView.Handle, TVM_SETITEM, IntPtr.Zero, ref tvi);
             
         }

        /// <summary>
        /// Degrees-to-radians factor (pi / 180), used in the distance step computed in
        /// TrainingtreeView_AfterCheck.
        /// </summary>
        const double rad = 0.0174532925199433;


        #region 語系切換function
        public CurveCompare()
        {            
            InitializeComponent();
            SetUICulture();

            #region 公版處理
            // With the 625 flag, the cadence and power checkboxes are hidden and disabled. The
            // same flag picks the GH625 data subfolder in CurveCompare_Load.
            if (clsDB.divLgnName625)
            {
                CurveRPM.Visible = false;
                CurveRPM.Enabled = false;
                CurvePower.Visible = false;
                CurvePower.Enabled = false;
            }
            // With the 1000 flag, speed starts as the drawn curve, and altitude, power and pace
            // cannot be chosen. Altitude is unchecked here because InitializeComponent starts it
            // checked.
            if (clsDB.divLgnName1000)
            {
                CurveSpd.Checked = true;
                CurveAlti.Checked = false;
                CurveAlti.Enabled = false;
                CurvePower.Enabled = false;
                CurvePace.Enabled = false;
            }
            #endregion

            // Owner drawing lets treeView_DrawNode remove the checkbox from every node that is not
            // a session node.
            TrainingtreeView.DrawMode = TreeViewDrawMode.OwnerDrawAll;   //官方函式
			TrainingtreeView.DrawNode += new DrawTreeNodeEventHandler(treeView_DrawNode);   //官方函式
        }

        /// <summary>
        /// Fills the window title, curve checkbox labels, base combo items and panel captions from
        /// the resource manager. Any exception in the block shows one warning, with the culture
        /// name put in place of the + sign in the message text.
        /// </summary>
        public void SetUICulture()
        {
            try
            {
                this.Text = clsDB.rm.GetString("CurveComparelblmain.Text");
                this.CurveAlti.Text = clsDB.rm.GetString("MDIlblAltitude.Text");
                this.CurveHR.Text = clsDB.rm.GetString("MDIlblHR.Text");
                this.CurveSpd.Text = clsDB.rm.GetString("SPQ.MDIlblSpeed.Text");

                this.CurveSmooth.Text = clsDB.rm.GetString("MDIsmooth.Text");
                this.CurvePace.Text = clsDB.rm.GetString("custpagePace.Text");             
                this.CurveRPM.Text = clsDB.rm.GetString("MDIlblCadence.Text");
                this.CurvePower.Text = clsDB.rm.GetString("MDIlblPower.Text");
                this.Time_B.Text = clsDB.rm.GetString("MDISw.Text");
                this.Dist_B.Text = clsDB.rm.GetString("MDISw1.Text");

                this.bar4.Text = clsDB.rm.GetString("btnTrackRecords.Text");
                this.bar3.Text = clsDB.rm.GetString("ActlblNote.Text");
                this.SwimComboItem.Text = clsDB.rm.GetString("MDIswminingToolStripMenuItem.Text");
            }
            catch
            {
                DevComponents.DotNetBar.MessageBoxEx.Show(clsDB.rm.GetString("msgSetUICulture").Replace("+", clsDB.CultureInfo),
                   clsDB.msgHead, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Creates the form on first use and returns that same object afterwards; nothing shown
        /// here clears _instance.
        /// </summary>
        public static CurveCompare Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new CurveCompare();
                }             
                return _instance; 
            }
        }
        #endregion
		private void CurveCompare_Load(object sender, EventArgs e)
        {
            // Tells the parent form that this window is open; CurveCompare_FormClosed sets the
            // flag back.
            MDIParent1.CurvecompareEnd = false;
            // lblUnit is a hidden label used as state. The rest of the form compares its text with
            // Nautical and Statute, and treats anything else as metric.
            lblUnit.Text = MDIParent1.apUnit;
            // Selects the time base. The change event this raises returns at once, because no
            // session is ticked yet.
            CurveDatumSelect.SelectedIndex = 0;
            string sDir;
            // Sessions live under Data\<user name>, or under a GH625 subfolder of it when the 625
            // flag is set. DisplayWholeFile skips that subfolder when it scans the plain user
            // folder.
            if (!clsDB.divLgnName625)
                sDir = AppDomain.CurrentDomain.BaseDirectory + "Data\\" + clsDB.uName;
            else
                sDir = AppDomain.CurrentDomain.BaseDirectory + "Data\\" + clsDB.uName + "\\" + "GH625";

            // A return of 0 means no year node survived or the folder was missing. The tree is
            // then replaced by one disabled placeholder node without checkboxes.
            if (DisplayWholeFile(sDir) == 0)
            {
                TrainingtreeView.Nodes.Clear();
                TrainingtreeView.Nodes.Add("No Training Data...");
                TrainingtreeView.CheckBoxes = false;
                TrainingtreeView.Enabled = false;
            }
        }

        #region TreeView Draw Check box Code
        /// <summary>
        /// Paints the background, text and focus box in selection, hot or plain colors. It then
        /// hides the checkbox of every node that is not at level 3, so only sessions can be ticked.
        /// </summary>
        private void treeView_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {

            Color backColor, foreColor;

            // Are we drawing the selected node?
            if ((e.State & TreeNodeStates.Selected) == TreeNodeStates.Selected)
            {
                backColor = SystemColors.Highlight;
                foreColor = SystemColors.HighlightText;
            }
            // Are we drawing the hot node?
            else if ((e.State & TreeNodeStates.Hot) == TreeNodeStates.Hot)
            {
                backColor = SystemColors.HotTrack;
                foreColor = SystemColors.HighlightText;
            }
            else
            {
                backColor = e.Node.BackColor;
                foreColor = e.Node.ForeColor;
            }

            // Draw the background color
            using (SolidBrush backBrush = new SolidBrush(backColor))
            {
                e.Graphics.FillRectangle(backBrush, e.Node.Bounds);
            }

            // Draw the node's text
            TextRenderer.DrawText(
                e.Graphics, // the graphics context used for drawing
                e.Node.Text, // the string to draw
                TrainingtreeView.Font, // the font we’ll use
                e.Node.Bounds, // the area in which we’ll draw
                foreColor, // the color of the text
                backColor); // the color of our drawing surface

            // If the node has focus, draw the focus rectangle
            if ((e.State & TreeNodeStates.Focused) == TreeNodeStates.Focused)
            {
                ControlPaint.DrawFocusRectangle(e.Graphics, e.Node.Bounds, foreColor, backColor);
            }
            // Runs on every paint, so the checkbox stays hidden on year, month and day nodes even
            // after they are redrawn.
            if (!CurveCompare.IsSessionNode(e.Node)) TreeNode_SetStateImageIndex(e.Node, 0);
            // Also lets the control do its own default drawing of the node after the custom
            // painting.
            e.DrawDefault = true;
        }

        /// <summary>
        /// Levels count from 0 as year, month, day, session, so only session nodes return true.
        /// </summary>
        private static bool IsSessionNode(TreeNode node)
        {
            if (node.Level == 3) return true; else return false;
        }
        #endregion

        #region "find and display all files recursing down a directory tree"
        /// <summary>
        /// Builds the year, month and day levels of TrainingtreeView from the folder layout
        /// sDir\year\M-d and returns the number of year nodes left. Empty day folders are deleted.
        /// A year whose day folders are all gone loses its node, and its folder too when the folder
        /// holds no files. Each new day node gets an Empty child so it can be expanded;
        /// TrainingtreeView_AfterExpand later replaces that child with sessions.
        /// </summary>
        private int DisplayWholeFile(string sDir)
        {        
            // do a try/catch in case permissions are off
            try
            {
                int i = 0;
                int dateCount = 0;    // 記錄前來資料數目
                int monthIndex = 0;
                string year, date, month;
                string[] dayOnly;
                string sDir_temp;

                foreach (string d in Directory.GetDirectories(sDir))
                {
                    // The GH625 folder sits beside the year folders in the plain user folder and
                    // is not treated as a year.
                    if (Path.GetFileNameWithoutExtension(d) != "GH625")
                    {
                        // A year folder with no day folders gets no node, and it is deleted below
                        // only if it also holds no files.
                        if (Directory.GetDirectories(d).Length != 0)
                        {
                            year = Path.GetFileNameWithoutExtension(d);
                            // The node key and text are both the folder name, so later lookups by
                            // key find the year.
                            TrainingtreeView.Nodes.Add(year, year);

                            // 刪除空的日期資料夾
                            foreach (string y in Directory.GetDirectories(d))
                            {
                                // A day folder with no files directly inside it is removed.
                                if (Directory.GetFiles(y).Length == 0)
                                    Directory.Delete(y);
                            }

                            // Re-read after the deletions. If every day folder was empty, the year
                            // node is removed, and the year folder too when it holds no files.
                            dayOnly = Directory.GetDirectories(d);

                            if (dayOnly.Length > 0)
                            {
                                // 依日期排序
                                List<DateTime> timeList = new List<DateTime>();

                                for (int k = 0; k < dayOnly.Length; k++)
                                {
                                    sDir_temp = Path.GetFileNameWithoutExtension(dayOnly[k]);
                                    // Folder names are parsed as month-day without leading zeros,
                                    // for example 3-15 or 12-1. A name in any other form throws
                                    // FormatException, which the DirectoryNotFoundException catch
                                    // below does not take.
                                    timeList.Add(DateTime.ParseExact(sDir_temp, "M-d", System.Globalization.CultureInfo.InvariantCulture));
                                }
                                // Sorting the parsed dates puts 3-2 before 3-15, which a string
                                // sort of the folder names would not do.
                                timeList.Sort();

                                for (int j = 0; j < timeList.Count; j++)
                                {
                                    // Formatting back with M-d gives the same text as the folder
                                    // name. AfterExpand later joins that text with the year to
                                    // query sessions.
                                    date = timeList[j].ToString("M-d");
                                    month = GetMonthName(timeList[j].Month, false);
                                    // dateCount is the index of the year node just added, because
                                    // it held the node count before this year was added. Month
                                    // nodes are keyed by the full month name in the current
                                    // culture, so all days of one month share a single node.
                                    if (!TrainingtreeView.Nodes[dateCount].Nodes.ContainsKey(month))
                                        TrainingtreeView.Nodes[dateCount].Nodes.Add(month, month);
                                    monthIndex = TrainingtreeView.Nodes[dateCount].Nodes.IndexOfKey(month);
                                    // A date already present is skipped. Because the dates are
                                    // sorted, days appear in calendar order under their month.
                                    if (!TrainingtreeView.Nodes[dateCount].Nodes[monthIndex].Nodes.ContainsKey(date))
                                    {
                                        TrainingtreeView.Nodes[dateCount].Nodes[monthIndex].Nodes.Add(date, date);
                                        i = TrainingtreeView.Nodes[dateCount].Nodes[monthIndex].Nodes.IndexOfKey(date);
                                        // The child keyed Empty makes the day expandable and marks
                                        // it as not yet loaded; its text is blank.
                                        TrainingtreeView.Nodes[dateCount].Nodes[monthIndex].Nodes[i].Nodes.Add("Empty", "");
                                    }
                                }
                            }
                            else
                            {
                                // A folder that still holds files is kept.
                                if (Directory.GetFiles(d).Length == 0)
                                    Directory.Delete(d);
                                // Removed by key, since the year node was added before its day
                                // folders were checked.
                                TrainingtreeView.Nodes.Remove(TrainingtreeView.Nodes[TrainingtreeView.Nodes.IndexOfKey(year)]);
                            }
                        }
                        else if (Directory.GetFiles(d).Length == 0)
                            Directory.Delete(d);

                        // Recomputed after every folder, so the next year node's index stays right
                        // even when this year's node was removed or never added.
                        dateCount = TrainingtreeView.Nodes.Count;
                    }
                } 

                // Expands each year node so its months are shown. Day nodes stay collapsed, so the
                // database is queried for a day only when the user opens it.
                for (int j = 0; j < dateCount; j++)
                    TrainingtreeView.Nodes[j].Expand();

                return dateCount;
            }
            catch (DirectoryNotFoundException de)
            {
                // A missing data folder shows the system message and counts as no data.
                MessageBox.Show(de.Message);
                return 0;
            }
        }

        /// <summary>
        /// Returns the current culture's month name for a month from 1 to 12. It is the full name
        /// when abbrev is false (March) and the short one when abbrev is true (Mar). The year 2000
        /// only fills in the DateTime. A month outside 1 to 12 throws ArgumentOutOfRangeException.
        /// </summary>
        private static string GetMonthName(int month, bool abbrev)
        {
            DateTime date = new DateTime(2000, month, 1);
            if (abbrev)
                return date.ToString("MMM");
            else
                return date.ToString("MMMM");
        }
        #endregion
        public void CurveCompare_FormClosed(object sender, FormClosedEventArgs e)
        {
            MDIParent1.CurvecompareEnd = true;           
        }

        /// <summary>
        /// Click handler shared by the six curve checkboxes. It makes them act like radio buttons
        /// and keeps the chosen curve's text in the hidden lblCruve. It then re-queries the header
        /// rows of the ticked sessions and redraws from the ChartData already loaded.
        /// </summary>
        private void CurveSetting(object sender, EventArgs e)
        {
            CheckBoxItem CurrentCheckBox = (CheckBoxItem)sender;
            // Unchecking all six and then checking the clicked one leaves exactly one curve
            // checked. DetectCheckbox and the title chain in CreateChart1 rely on that.
            CurveAlti.Checked = CurveSpd.Checked = CurveHR.Checked = CurveRPM.Checked = CurvePower.Checked = CurvePace.Checked = false;
            CurrentCheckBox.Checked = true;

            // Clicking the curve already drawn does nothing. lblCruve starts as -1, so the first
            // click always passes.
            if (lblCruve.Text == CurrentCheckBox.Text) return;
            // With nothing ticked, the checkbox still changes but lblCruve is left alone, so
            // clicking the same curve once sessions are ticked redraws it.
            if (this.selectedboxes.Count == 0) return;
            
            lblCruve.Text = CurrentCheckBox.Text;

            if (CurveAlti.Checked || CurveSpd.Checked || CurveHR.Checked || CurveRPM.Checked || CurvePower.Checked || CurvePace.Checked)
            {
                wgAltitude.GraphPane = null;
                wgAltitude.GraphPane = new GraphPane();

                bool Flag = false;   //判斷是否要保留原來選取區域

                #region 合併表格
                DataSet ds = new DataSet();
                DataTable OutTable = new DataTable();
                NEWclsDB db = new NEWclsDB();
                string date = null;

                if (selectedboxes.Count > 0)
                {
                    for (int i = 0; i < selectedboxes.Count; i++)
                    {
                        string[] dataarray = selectedboxes[i].ToString().Split(',');
                        // Builds one key per session and joins the keys with |. For example, node
                        // text 2009-03-15,10:20:30 gives 2009-03-15,090315102030|. The second part
                        // is the date without its first two characters or dashes, followed by the
                        // time without colons.
                        date += dataarray[0] + ',' + dataarray[0].Substring(2).Replace("-", "")
                           + dataarray[1].Replace(":", "") + '|';
                    }
                    // A positive return means records were found. Table 0 of the set holds the
                    // header rows used to slice ChartData.
                    if (db.GetTrackAll(date, out ds) > 0)
                    {
                        OutTable = ds.Tables[0].Copy();
                        // Flag false makes CreateChart1 reset both axis ranges for the new curve.
                        this.CreateChart1(this.wgAltitude, OutTable, this.CurveAlti.Checked, this.CurveSpd.Checked, this.CurveHR.Checked, this.CurveRPM.Checked, this.CurvePower.Checked, this.CurvePace.Checked, this.CurveSmooth.Checked, Flag);
                        // Keeps the chart filling its panel after the pane swap.
                        wgAltitude.Size = this.tabControlPanel8.Size;
                    }
                    else
                    {
                        DevComponents.DotNetBar.MessageBoxEx.Show("Unable to locate the record from database !!", clsDB.msgHead, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
                #endregion
            }
            else
            {
                CurrentCheckBox.Checked = true;
                DevComponents.DotNetBar.MessageBoxEx.Show(clsDB.rm.GetString("msgMDIchkGraph"), clsDB.msgHead, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// On a session node, records the node's tree position in lblDelID and loads the session to
        /// show its note. On any other node, both hidden id labels go back to -1. Any exception is
        /// written to errFile.log in the program folder, and the application exits.
        /// </summary>
        private void TrainingtreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
                if (e.Node.Level == 3)
                {
                    // Parent.Parent is the month and Parent is the day. For example, 2:5:0 means
                    // the third month, its sixth day and that day's first session.
                    if (e.Node.Level == 3)
                        this.lblDelID.Text = e.Node.Parent.Parent.Index.ToString() + ":" + e.Node.Parent.Index.ToString() + ":" + e.Node.Index.ToString();
                    else 
                        this.lblDelID.Text = "-1";

                    DataSet dsTable = new DataSet();
                    DataTable trackTable = new DataTable();
                    NEWclsDB Trackdb = new NEWclsDB();
                    #region 取得檔案資訊(個別表格)
                    string[] dataarray = e.Node.Text.Split(',');
                    // Same key format as in CurveSetting, but for one session and without the
                    // trailing |.
                    string date = dataarray[0] + ',' + dataarray[0].Substring(2).Replace("-", "") + dataarray[1].Replace(":", "");

                    #region 顯示Note
                    if (Trackdb.GetTrackAll(date, out dsTable) > 0)
                    {
                        // lblTrackDBID keeps the node key, which AfterExpand took from column 0 of
                        // the session header row.
                        lblTrackDBID.Text = e.Node.Name;
                        trackTable = dsTable.Tables[0].Copy();

                        // A fourth table named tblnote carries the note in row 0, column 1. The
                        // note is shown with three leading spaces, and the box is cleared when
                        // that table is absent.
                        if (dsTable.Tables.Count == 4 && dsTable.Tables[3].TableName == "tblnote")
                            textBoxNotes.Text = "   " + dsTable.Tables[3].Rows[0][1].ToString(); 
                        else
                            textBoxNotes.Text = null;
                    }
                    else
                    {
                        DevComponents.DotNetBar.MessageBoxEx.Show("Unable to locate the record from database !!", clsDB.msgHead, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        // A session that cannot be found is dropped from the tree and from the
                        // ticked list, so later redraws do not query it again.
                        e.Node.Remove();
                        this.selectedboxes.Remove(e.Node.Text);

                        return;
                    }
                    #endregion

                    #endregion

                    #region 取得INFO資訊
                    trackTable = dsTable.Tables[2].Copy();
                    #endregion
                }
                else
                {
                    lblTrackDBID.Text = "-1";
                    lblDelID.Text = "-1";
                }
            }
            catch (Exception de)
            {
                try
                {
                    DevComponents.DotNetBar.MessageBoxEx.Show("Unexpected Application Error Occur, Restart Again", "Administrator");
                    // Appends a timestamp, the exception text and a separator line to errFile.log,
                    // then exits the application. The inner empty catch swallows any failure while
                    // logging.
                    StreamWriter errFile = new StreamWriter(AppDomain.CurrentDomain.BaseDirectory + "errFile.log", true);
                    errFile.WriteLine(System.DateTime.Now);
                    errFile.WriteLine(de.ToString());
                    errFile.WriteLine("-------------------------------------------");
                    errFile.Close();
                    Application.Exit();
                }
                catch
                { }
            }
        }

        /// <summary>
        /// Twenty fixed curve colors. Curve k takes entry k, and the ten-session cap in
        /// TrainingtreeView_BeforeCheck keeps k below 20.
        /// </summary>
        private Color[] GetColorArray()
        {
            return new Color[] { Color.Red, Color.FromArgb(255, 153, 000), Color.FromArgb(255, 255, 000), Color.FromArgb(000, 255, 000), Color.FromArgb(000, 255, 255),
            Color.FromArgb(051, 102, 255),Color.FromArgb(255, 000, 255),Color.FromArgb(102, 000, 102),Color.FromArgb(153, 000, 000),Color.FromArgb(153, 153, 000),
           Color.FromArgb(000, 102, 000), Color.FromArgb(051, 051, 102), Color.FromArgb(102, 051, 000), Color.FromArgb(204, 204, 204), 
            Color.FromArgb(000, 000, 000),
            Color.FromArgb(102, 204, 255),Color.FromArgb(255, 204, 255),Color.FromArgb(255, 255, 204),Color.FromArgb(255, 204, 204),Color.FromArgb(153, 255, 204)};
        }

        #region Create Chart
        /// <summary>
        /// 繪製圖表
        /// </summary>
        /// <param name="zgc"></param>
        /// <param name="SelectedHeader"></param>
        /// <param name="AltiFlag"></param>
        /// <param name="SpeedFlag"></param>
        /// <param name="HeartRateFlag"></param>
        /// <param name="CadenceFlag"></param>
        /// <param name="PowerFlag"></param>
        /// <param name="SmoothFlag"></param>
        /// <param name="chg"></param>
        public void CreateChart1(ZedGraph.ZedGraphControl zgc, DataTable SelectedHeader, bool AltiFlag, bool SpeedFlag, bool HeartRateFlag, bool CadenceFlag, bool PowerFlag, bool PaceFlag, bool SmoothFlag, bool chg)
        {
            // Draws one curve per header row of SelectedHeader onto zgc.GraphPane. Header row k
            // owns the next block of ChartData rows, as many as its column 9 says, so rows and
            // headers must be in the same order; its legend text is selectedboxes[k]. The flag
            // arguments only choose titles and the pace label format, while the plotted column
            // comes from DetectCheckbox. chg true asks to keep the current axis ranges.
            string delimter = ",";
            string replaceString = ".";

            // In German mode, a point is replaced by a comma before values are parsed; otherwise a
            // comma is replaced by a point.
            if (clsTrackFile.sysGerman)
            {
                // for German no use
                delimter = ".";
                replaceString = ",";
            }

            // Nothing is drawn before the first successful tick, since only
            // TrainingtreeView_AfterCheck fills ChartData.
            if (ChartData == null || ChartData.Rows.Count == 0) return;
            int pass = 1;
            Color[] color = GetColorArray();
            // Column of ChartData to plot: 3, 4, 5, 8 or 10, depending on the checked curve.
            int index = DetectCheckbox();
            GraphPane myPane = zgc.GraphPane;
            // Set the titles and axis labels
            double YMin = 0;
            double YMax = 0;
            double YValue = 0;
            double Max = 0;
            double Min = 0;
            double xTotal = 0;
            double xDivisor = 1;
            int point_pos = 0;
            int sum_point = 0;
            totalTime = 0;
            //計算時間
            for (int z1 = 0; z1 < SelectedHeader.Rows.Count; z1++)
            {
                double x1 = 0;
                double dist = 0;
                // First pass: find the longest selected session, in seconds or in distance units.
                // Its length picks the X-axis unit and the divisor xDivisor. totalTime only grows,
                // so xDivisor can only grow too.
                sum_point = sum_point + Convert.ToInt32(SelectedHeader.Rows[z1][9]);
                // Index 0 of CurveDatumSelect is the time base, where x is the running sum of
                // Interval Time in seconds. Any other index uses the running sum of Distance.
                if (CurveDatumSelect.SelectedIndex == 0)
                {
                    for (int i = point_pos; i < sum_point; i++)
                        x1 += Convert.ToDouble(ChartData.Rows[i]["Interval Time"]);
                    if (x1 > totalTime)
                    {
                        // Under 600 s the axis shows seconds, up to 18000 s minutes (xDivisor 60),
                        // beyond that hours (xDivisor 3600).
                        if (x1 < 600)
                            myPane.XAxis.Title.Text = clsDB.rm.GetString("MDIlblTime.Text") + " (" + clsDB.rm.GetString("MDIlblSeconds") + ")";
                        else if (x1 <= 18000)
                        {
                            xDivisor = 60;
                            myPane.XAxis.Title.Text = clsDB.rm.GetString("MDIlblTime.Text") + " (" + clsDB.rm.GetString("MDIlblMinute") + ")";
                        }
                        else
                        {
                            xDivisor = 3600;
                            myPane.XAxis.Title.Text = clsDB.rm.GetString("MDIlblTime.Text") + " (" + clsDB.rm.GetString("MDIlblHour") + ")";
                        }
                        totalTime = x1;
                    }
                }
                else
                {
                    for (int i = point_pos; i < sum_point; i++)
                        dist += Convert.ToDouble(ChartData.Rows[i]["Distance"]);
                    if (dist > totalTime)
                    {
                        // Nautical keeps xDivisor 1 and one axis title whatever the length.
                        if (lblUnit.Text == "Nautical")
                        {
                            myPane.XAxis.Title.Text = clsDB.rm.GetString("Dist.NM");
                            xDivisor = 1;
                        }
                        else if (lblUnit.Text == "Statute")
                        {
                            // Statute lengths below 5280 are shown as they are; from 5280 on, the
                            // axis divides by 5280. For example, 10560 gives an axis end near 2.
                            if (dist < 5280)
                            {
                                myPane.XAxis.Title.Text = clsDB.rm.GetString("MDIlblDist.Text") + clsDB.rm.GetString("Sscale.Text");
                                xDivisor = 1;
                            }
                            else
                            {
                                myPane.XAxis.Title.Text = clsDB.rm.GetString("Dist.M");
                                xDivisor = 5280;
                            }
                        }
                        else
                        {
                            // On the metric base, the axis divides by 1000 once the longest
                            // session reaches 1000 units, so 4500 becomes 4.5.
                            if (dist < 1000)
                            {
                                myPane.XAxis.Title.Text = clsDB.rm.GetString("MDIlblDist.Text") + clsDB.rm.GetString("Mscale.Text");
                                xDivisor = 1;
                            }
                            else
                            {
                                myPane.XAxis.Title.Text = clsDB.rm.GetString("Info_Dist");
                                xDivisor = 1000;
                            }
                        }
                        totalTime = dist;
                    }
                }
                // Moves to the first row of the next session's block.
                point_pos = point_pos + Convert.ToInt32(SelectedHeader.Rows[z1][9]);
            }
            // Resets the slice cursors for the drawing pass, which walks the same blocks again.
            point_pos = 0;
            sum_point = 0;
            #region 判斷Y的尺寸

            // Pace is 60 divided by the speed value, and a speed under 3 is replaced by a fixed
            // 20. For example, speed 12 gives pace 5, and speed 2 gives 20. The first ChartData
            // row seeds YMin, YMax, Min and Max.
            if (CurvePace.Checked && index == 4)
            {
                YMax = Convert.ToDouble(ChartData.Rows[0][index]) < 3 ? 20 : (60 / Convert.ToDouble(ChartData.Rows[0][index]));
                YMin = YMax;

                YValue = Convert.ToDouble(ChartData.Rows[0][index]) < 3 ? 20 : (60 / Convert.ToDouble(ChartData.Rows[0][index]));
                Min = YValue;
                Max = YValue;
            }
            else
            {
                // Other curves seed the range with the raw first-row value of the plotted column.
                YMin = YMax = Convert.ToDouble(ChartData.Rows[0][index]);
                YValue = Convert.ToDouble(ChartData.Rows[0][index]);
                Min = YValue;
                Max = YValue;
            }

            #endregion
            // Second pass, one curve per session. Min and Max are not reset between sessions, so
            // the Y range ends up covering all curves.
            for (int k = 0; k < SelectedHeader.Rows.Count; k++)
            {
                sum_point = sum_point + Convert.ToInt32(SelectedHeader.Rows[k][9]);
                PointPairList list = new PointPairList();

                string text = null;
                string sMaxSpd;
                // Picks the altitude unit suffix and the max-speed resource whose bracketed part
                // becomes the speed axis unit.
                if (lblUnit.Text == "Nautical")
                {
                    text = clsDB.rm.GetString("Mscale.Text");
                    sMaxSpd = clsDB.rm.GetString("MaxSpeed_N");
                }
                else if (lblUnit.Text == "Statute")
                {
                    text = clsDB.rm.GetString("Sscale.Text");
                    sMaxSpd = clsDB.rm.GetString("MaxSpeed_S");
                }
                else
                {
                    text = clsDB.rm.GetString("Mscale.Text");
                    sMaxSpd = clsDB.rm.GetString("Info_MaxSpeed");
                }

                // prevPointX and pointX start at 0 for each session, so each curve's first point
                // is added.
                double prevPointX = 0;
                double pointX = 0;

                //計算大時間的時間
                xTotal = 0;

                #region 產生PointPairList

                // Walks this session's block and accumulates x from 0, so every curve starts at
                // the left edge.
                for (int j = point_pos; j < sum_point; j++)
                {
                    if (CurveDatumSelect.SelectedIndex == 0)
                        xTotal += Convert.ToDouble(ChartData.Rows[j]["Interval Time"]);
                    else
                        xTotal += Convert.ToDouble(ChartData.Rows[j]["Distance"]);
                    prevPointX = pointX;
                    // x in axis units, rounded to two decimals. Example: 90 s with xDivisor 60 gives
                    // 1.5.
                    pointX = Convert.ToDouble(string.Format("{0:N2}", xTotal / xDivisor));
                    // With SmoothFlag set, YValue is not read from the row and keeps its previous
                    // value.
                    if (SmoothFlag == false)
                    {
                        // For pace, a speed under 3 adds 0.1 to the previous pace instead of
                        // dividing, so 6.5 becomes 6.6. Otherwise pace is 60 over the speed, with
                        // the decimal mark fixed first.
                        if (CurvePace.Checked && index == 4)
                            YValue = Convert.ToDouble(ChartData.Rows[j][index]) < 3 ? YValue + 0.1 : (60 / Convert.ToDouble(ChartData.Rows[j][index].ToString().Replace(delimter, replaceString)));
                        else
                            YValue = Convert.ToDouble(ChartData.Rows[j][index].ToString().Replace(delimter, replaceString));
                    }
                    // A point is added only when its rounded x differs from the previous one, so
                    // rows that round to the same x keep only the first. For example, with
                    // xDivisor 1, 0.501 and 0.504 both round to 0.50, and the second is dropped.
                    if ((prevPointX == 0 || prevPointX != pointX))
                    {
                        string str_add;
                        if (PaceFlag == true)
                        {
                            // Pace minutes become min:sec for the point label, so 7.5 gives 07:30.
                            TimeSpan pace_toTime = TimeSpan.FromMinutes(YValue);
                            str_add = pointX.ToString() + ", " +
                                pace_toTime.Minutes.ToString("D2") + ":" +
                                pace_toTime.Seconds.ToString("D2");
                        }
                        else
                        {
                            str_add = pointX.ToString() + "," + Convert.ToString(Math.Round(YValue, 2));
                        }
                        // The plotted y is rounded to two decimals. The third argument is the
                        // string tag that ZedGraph shows as the point's tooltip, since
                        // IsShowPointValues is set on the control.
                        list.Add(pointX, Math.Round(YValue, 2), str_add);
                    }
                    // Min and Max track the unrounded YValue.
                    if (YValue > Max)
                        Max = YValue;
                    if (YValue < Min)
                        Min = YValue;

                }

                #endregion
                // YMin and YMax hold the envelope of every session drawn so far.
                if (Max > YMax) YMax = Max;
                if (Min < YMin) YMin = Min;
                LineItem myCurve = null;
                // Lines only, with no symbols; the transparent fill leaves the area under each
                // line unfilled, so overlapping curves stay visible.
                myCurve = myPane.AddCurve(selectedboxes[k].ToString(), list, color[k], ZedGraph.SymbolType.None);

                myCurve.Line.Width = 1.6F;
                myCurve.Line.Fill = new Fill(Color.Transparent, Color.Transparent, 90F);
                myPane.XAxis.MajorGrid.IsVisible = true;
                myPane.YAxis.MajorGrid.IsVisible = true;
                // The X range is reset unless chg is true and CheckCount already equals pass.
                // CheckCount is 1 after any earlier curve, so with chg true the range copied by
                // CurveSmooth_Click is kept.
                if (!chg || CheckCount != pass)
                {
                    myPane.XAxis.Scale.Min = 0;
                    // 2% margin past the longest session. Example: 3600 s with xDivisor 60 gives a
                    // maximum of 61.2.
                    myPane.XAxis.Scale.Max = totalTime / xDivisor + ((totalTime / xDivisor) * 2 / 100);
                }

                // Only one curve checkbox is checked at a time, so one branch applies. Power is
                // the fallback, matching DetectCheckbox's default column 10.
                if (SpeedFlag)
                {
                    myPane.Title.Text = clsDB.rm.GetString("MDIchkSpeed.Text");
                    // Uses the text between the first ( and the next ) of the max-speed resource
                    // as the unit. A resource without ( makes the index 1 lookup throw.
                    myPane.YAxis.Title.Text = clsDB.rm.GetString("MDIlblSpeed.Text") + "(" + sMaxSpd.Split('(')[1].Split(')')[0] + ")";
                }
                else if (AltiFlag)
                {

                    myPane.Title.Text = clsDB.rm.GetString("MDIchkalti.Text");
                    myPane.YAxis.Title.Text = clsDB.rm.GetString("waylblAlti.Text") + text;
                }
                else if (HeartRateFlag)
                {
                    myPane.Title.Text = clsDB.rm.GetString("MDIchkHR.Text");
                    myPane.YAxis.Title.Text = clsDB.rm.GetString("MDIlblHR.Text") + " (bpm)";
                }
                else if (PaceFlag)
                {
                    myPane.Title.Text = clsDB.rm.GetString("custpagePace.Text") + " " + clsDB.rm.GetString("MDItabAlti.Text");
                    myPane.YAxis.Title.Text = clsDB.rm.GetString("custpagePace.Text") + " (Min:Sec)";
                }
                else if (CadenceFlag)
                {
                    myPane.Title.Text = clsDB.rm.GetString("MDIlblCadence.Text") + " " + clsDB.rm.GetString("MDItabAlti.Text");
                    myPane.YAxis.Title.Text = clsDB.rm.GetString("MDIlblCadence.Text") + " (RPM)";
                }
                else
                {
                    myPane.Title.Text = clsDB.rm.GetString("MDIlblPower.Text") + " " + clsDB.rm.GetString("MDItabAlti.Text");
                    myPane.YAxis.Title.Text = clsDB.rm.GetString("MDIlblPower.Text") + " (W)";
                }
                myPane.YAxis.Scale.FontSpec.FontColor = Color.Black;
                myPane.YAxis.Title.FontSpec.FontColor = Color.Black;
                #region Y軸間距設定
                if (!chg || CheckCount != pass)
                {
                    // Pads the range 1% below YMin and 2% above YMax, so 100 to 500 gives 99 to
                    // 510.
                    myPane.YAxis.Scale.Min = YMin - (YMin * 1 / 100);
                    myPane.YAxis.Scale.Max = YMax + (YMax * 2 / 100);
                    // A pace range above 20, which the slow-speed substitutes can reach, is capped
                    // at 22.
                    if (PaceFlag == true && YMax > 20)
                        myPane.YAxis.Scale.Max = 22;
                }
                #endregion

                myPane.Chart.Fill = new Fill(Color.White, Color.WhiteSmoke, 45.0f);
                // Marks that a curve has been drawn; the next call with chg true then keeps its
                // axes.
                CheckCount = pass;
                // Recomputes the axis scales after each curve is added.
                zgc.AxisChange();
                point_pos = point_pos + Convert.ToInt32(SelectedHeader.Rows[k][9]);
            }
        }
        #endregion

        /// <summary>
        /// Maps the checked curve to a ChartData column: altitude 3, speed and pace 4, heart rate
        /// 5, cadence 8. When none of those is checked it returns 10, which CreateChart1 titles as
        /// power.
        /// </summary>
        private int DetectCheckbox()
        {
            int index;
            if (CurveAlti.Checked) index = 3;
            else if (CurveSpd.Checked || CurvePace.Checked) index = 4;
            else if (CurveHR.Checked) index = 5;
            else if (CurveRPM.Checked) index = 8;
            else index = 10;
            return index;
        }

        private void CurveDatumSelect_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Switching between the time and distance base redraws the ticked sessions on a fresh
            // pane with reset axes.
            if (selectedboxes.Count == 0) return;
            wgAltitude.GraphPane = null;
            wgAltitude.GraphPane = new GraphPane();
            bool Flag = false;
            // selectedHeaders comes from the last successful tick. If none happened yet, CreateChart1
            // returns because ChartData is null.
            this.CreateChart1(this.wgAltitude, selectedHeaders, this.CurveAlti.Checked, this.CurveSpd.Checked, this.CurveHR.Checked, this.CurveRPM.Checked, this.CurvePower.Checked, this.CurvePace.Checked, this.CurveSmooth.Checked, Flag);
            wgAltitude.Size = this.tabControlPanel8.Size;
        }

        private void CurveSmooth_Click(object sender, EventArgs e)
        {
            CheckBoxItem CurrentCheckBox = (CheckBoxItem)sender;
            // Copies the clicked item's check state to CurveSmooth; InitializeComponent starts
            // that item disabled and hidden.
            if (CurrentCheckBox.Checked)
                this.CurveSmooth.Checked = true;
            else
                this.CurveSmooth.Checked = false;
            if (selectedboxes.Count == 0) return;

            bool Flag;
            // When the user has zoomed, the visible X, Y and Y2 ranges are copied onto the fresh
            // pane, and Flag true asks CreateChart1 not to reset them.
            if (wgAltitude.GraphPane.IsZoomed)
            {
                Flag = true;
                GraphPane pane = wgAltitude.GraphPane;
                wgAltitude.GraphPane = null;
                wgAltitude.GraphPane = new GraphPane();

                wgAltitude.GraphPane.XAxis.Scale.Min = pane.XAxis.Scale.Min;
                wgAltitude.GraphPane.XAxis.Scale.Max = pane.XAxis.Scale.Max;
                wgAltitude.GraphPane.Y2Axis.Scale.Min = pane.Y2Axis.Scale.Min;
                wgAltitude.GraphPane.Y2Axis.Scale.Max = pane.Y2Axis.Scale.Max;
                wgAltitude.GraphPane.YAxis.Scale.Min = pane.YAxis.Scale.Min;
                wgAltitude.GraphPane.YAxis.Scale.Max = pane.YAxis.Scale.Max;
            }
            else
            {
                wgAltitude.GraphPane = null;
                wgAltitude.GraphPane = new GraphPane();
                Flag = false;

            }
            this.CreateChart1(this.wgAltitude, selectedHeaders, this.CurveAlti.Checked, this.CurveSpd.Checked, this.CurveHR.Checked, this.CurveRPM.Checked, this.CurvePower.Checked, this.CurvePace.Checked, this.CurveSmooth.Checked, Flag);
            wgAltitude.Size = this.tabControlPanel8.Size;
            
        }

        private void TrainingtreeView_BeforeCheck(object sender, TreeViewCancelEventArgs e)
        {
            if (!e.Node.Checked)
            {
                // Refuses to tick an eleventh session, while unticking is always allowed. The cap
                // keeps curve indexes inside GetColorArray.
                if (this.selectedboxes.Count == 10)
                    e.Cancel = true;
            }
        }
        /// <summary>
        /// Keeps selectedboxes in step with the ticks, then reloads every ticked session from the
        /// database in one query. It adds a per-point Distance column, converts units, stores the
        /// points in ChartData and redraws from scratch. Unticking the last session shows an empty
        /// pane. A missing record drops its node, and any exception is logged to errFile.log before
        /// the application exits.
        /// </summary>
        private void TrainingtreeView_AfterCheck(object sender, TreeViewEventArgs e)
        {
            if (!e.Node.Checked)
            {
                checkedbox--;
                this.selectedboxes.Remove(e.Node.Text);
            }
            else
            {
                this.selectedboxes.Add(e.Node.Text);
                checkedbox++;
            }
            if (this.selectedboxes.Count == 0)
            {
                wgAltitude.GraphPane = new GraphPane();
                wgAltitude.Size = this.tabControlPanel8.Size;
                return;
            }
            try
            {
                // Only session nodes trigger a load; a tick on any other node resets the hidden id
                // labels to -1.
                if (e.Node.Level == 3)
                {
                    string delimiter = ",";
                    string replaceString = ".";

                    if (clsTrackFile.sysGerman)
                    {
                        // for German no use
                        delimiter = ".";
                        replaceString = ",";
                    }
                    lblDelID.Text = e.Node.Parent.Parent.Index.ToString() + ":" + e.Node.Parent.Index.ToString() + ":" + e.Node.Index.ToString();

                    // Unit divisors, all 1 for metric. Nautical divides column 3 by 1, column 4 by
                    // 1.852 and Distance by 1852. Statute divides column 3 and Distance by 0.3048,
                    // and column 4 by 1.6093.
                    double dblFeetSK = 1;
                    double dblKSM = 1;
                    double dblMeterSK = 1;
                    if (lblUnit.Text == "Nautical")
                    {
                        dblFeetSK = 1852;
                        dblMeterSK = 1.852;
                    }
                    else if (lblUnit.Text == "Statute")
                    {
                        dblFeetSK = 0.3048;
                        dblMeterSK = 1.6093;
                        dblKSM = 0.3048;
                    }

                    DataSet dsTable = new DataSet();
                    DataTable trackTable = new DataTable();
                    NEWclsDB Trackdb = new NEWclsDB();
                    #region 取得檔案資訊(個別表格)
                    string date = null;
                    for (int j = 0; j < selectedboxes.Count; j++)
                    {
                        string[] dataarray = selectedboxes[j].ToString().Split(',');
                        date += dataarray[0] + ',' + dataarray[0].Substring(2).Replace("-", "")
                           + dataarray[1].Replace(":", "") + '|';
                    }
                    if (Trackdb.GetTrackAll(date, out dsTable) > 0)
                    {
                        // selectedHeaders keeps the header rows of the current selection. Curve-type, base
                        // and smoothing changes redraw from it without querying again.
                        selectedHeaders = dsTable.Tables[0].Copy();

                        // Table 2 holds the point rows of all sessions back to back, in header
                        // order. The Distance column is added to this table in place before it is
                        // copied into ChartData.
                        trackTable = dsTable.Tables[2];
                        int FixSum = 0;
                        int ColSum = 0;

                        trackTable.Columns.Add("Distance");

                        for (int x = 0; x < dsTable.Tables[0].Rows.Count; x++)
                        {
                            ColSum += Convert.ToInt32(dsTable.Tables[0].Rows[x][9]);
                            // Each session's first row decides whether that session's columns 1
                            // and 2 need the decimal mark swapped. If it holds the delimiter,
                            // every row of the session is rewritten.
                            if (trackTable.Rows[FixSum][1].ToString().Contains(delimiter) || trackTable.Rows[FixSum][2].ToString().Contains(delimiter))
                            {
                                for (int i = FixSum; i < ColSum; i++)
                                {
                                    trackTable.Rows[i][1] = trackTable.Rows[i][1].ToString().Replace(delimiter, replaceString);
                                    trackTable.Rows[i][2] = trackTable.Rows[i][2].ToString().Replace(delimiter, replaceString);
                                }
                            }
                            // Index of the session's second-to-last row. The loop below stores in
                            // row i+1 the distance from row i, so each row holds the step from the
                            // row before it.
                            int position_of_new = ColSum - 2;

                            // A session's first row has no row before it, so its Distance and
                            // column 6 are set to 0.
                            trackTable.Rows[FixSum][6] = "0";
                            trackTable.Rows[FixSum]["Distance"] = "0";

                            for (int i = position_of_new; i >= FixSum; i--)
                            {
                                // Flat-plane step. The column-2 difference is scaled by the cosine
                                // of column 1 (in degrees, converted by rad) and combined with the
                                // column-1 difference by Pythagoras. The result is multiplied by
                                // 111.3 and by 1000 and kept with two decimals. For example, a
                                // column-1 difference of 0.001 with column 2 unchanged gives
                                // 111.30.
                                trackTable.Rows[i + 1]["Distance"] = (111.3 * System.Math.Sqrt(System.Math.Pow((Convert.ToDouble(trackTable.Rows[i][2]) - (Convert.ToDouble(trackTable.Rows[i + 1][2]))) * System.Math.Cos(Convert.ToDouble(trackTable.Rows[i + 1][1]) * rad), 2) + System.Math.Pow(Convert.ToDouble(trackTable.Rows[i][1]) - (Convert.ToDouble(trackTable.Rows[i + 1][1])), 2)) * 1000).ToString("f2");
                            }
                            // Moves the block start to the next session.
                            FixSum += Convert.ToInt32(dsTable.Tables[0].Rows[x][9]);
                        }
                        if (lblUnit.Text != "Metric")
                        {
                            for (int i = 0; i < trackTable.Rows.Count; i++)
                            {
                                // Column 3 is divided by dblKSM. For Statute, 100 / 0.3048 =
                                // 328.08, stored as 328 because values of 100 or more lose their
                                // decimals.
                                double toUnit = Convert.ToDouble(trackTable.Rows[i][3]) / dblKSM;
                                if (Math.Abs(toUnit) < 10)
                                    trackTable.Rows[i][3] = String.Format("{0:N3}", toUnit);
                                else if (Math.Abs(toUnit) < 100)
                                    trackTable.Rows[i][3] = String.Format("{0:N2}", toUnit);
                                else if (Math.Abs(toUnit) >= 100)
                                    trackTable.Rows[i][3] = String.Format("{0:N0}", toUnit);

                                // Strips every delimiter character, which removes the group
                                // separator that N formatting inserts, so 1,234 becomes 1234
                                // before CreateChart1 parses it.
                                trackTable.Rows[i][3] = trackTable.Rows[i][3].ToString().Replace(delimiter, "");
                                // Column 4 is divided by dblMeterSK. For Statute, 16.093 / 1.6093
                                // = 10, stored as 10.00.
                                toUnit = Convert.ToDouble(trackTable.Rows[i][4].ToString().Replace(delimiter, replaceString)) / dblMeterSK;

                                if (toUnit < 10)
                                    trackTable.Rows[i][4] = String.Format("{0:N3}", toUnit);
                                else if (toUnit < 100)
                                    trackTable.Rows[i][4] = String.Format("{0:N2}", toUnit);
                                else if (toUnit >= 100)
                                    trackTable.Rows[i][4] = String.Format("{0:N0}", toUnit);
                                trackTable.Rows[i][4] = trackTable.Rows[i][4].ToString().Replace(delimiter, "");

                                //distance
                                if (lblUnit.Text != "Statute")
                                    toUnit = Convert.ToDouble(trackTable.Rows[i]["Distance"]) / dblFeetSK;
                                else
                                    toUnit = Convert.ToDouble(trackTable.Rows[i]["Distance"]) / dblKSM;

                                // Distance steps below 1 keep four decimals, so short steps do not
                                // round to zero.
                                if (toUnit < 1)
                                    trackTable.Rows[i]["Distance"] = String.Format("{0:N4}", toUnit);
                                else if (toUnit < 10)
                                    trackTable.Rows[i]["Distance"] = String.Format("{0:N3}", toUnit);
                                else if (toUnit < 100)
                                    trackTable.Rows[i]["Distance"] = String.Format("{0:N2}", toUnit);
                                else if (toUnit >= 100)
                                    trackTable.Rows[i]["Distance"] = String.Format("{0:N0}", toUnit);
                                trackTable.Rows[i]["Distance"] = trackTable.Rows[i]["Distance"].ToString().Replace(delimiter, "");
                            }
                        }
                        else
                        {
                            // Metric changes only column 4, reformatted by size; a zero value
                            // becomes 0.
                            for (int i = 0; i < trackTable.Rows.Count; i++)
                            {
                                double toUnit = Convert.ToDouble(trackTable.Rows[i][4].ToString().Replace(delimiter, replaceString)) / dblMeterSK;
                                if (toUnit < 10 && toUnit != 0)
                                    trackTable.Rows[i][4] = String.Format("{0:N3}", toUnit);
                                else if (toUnit < 100 && toUnit != 0)
                                    trackTable.Rows[i][4] = String.Format("{0:N2}", toUnit);
                                else if (toUnit >= 100 || toUnit == 0)
                                    trackTable.Rows[i][4] = String.Format("{0:N0}", toUnit);
                                trackTable.Rows[i][4] = trackTable.Rows[i][4].ToString().Replace(delimiter, "");
                            }
                        }
                        wgAltitude.GraphPane = null;
                        wgAltitude.GraphPane = new GraphPane();
    
                        // ChartData takes a copy, so the working table can be disposed.
                        ChartData = trackTable.Copy();
                        trackTable.Dispose();

                        // chg false: the axes are reset to fit the new set of sessions.
                        this.CreateChart1(this.wgAltitude, selectedHeaders, CurveAlti.Checked, CurveSpd.Checked, CurveHR.Checked, CurveRPM.Checked, CurvePower.Checked, CurvePace.Checked, CurveSmooth.Checked, false);

                        wgAltitude.Size = this.tabControlPanel8.Size;
                    }
                    else
                    {
                        DevComponents.DotNetBar.MessageBoxEx.Show("Unable to locate the record from database !!", clsDB.msgHead, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        // A session that cannot be found is removed from the tree and from the
                        // ticked list, and the tick counter is undone.
                        e.Node.Remove();
                        this.selectedboxes.Remove(e.Node.Text);
                        checkedbox--;
                        return;
                    }
                    #endregion
                }
                else
                {
                    lblTrackDBID.Text = "-1";
                    lblDelID.Text = "-1";
                }
            }
            catch (Exception de)
            {
                try
                {
                    DevComponents.DotNetBar.MessageBoxEx.Show("Unexpected Application Error Occur, Restart Again", "Administrator");
                    StreamWriter errFile = new StreamWriter(AppDomain.CurrentDomain.BaseDirectory + "errFile.log", true);
                    errFile.WriteLine(System.DateTime.Now);
                    errFile.WriteLine(de.ToString());
                    errFile.WriteLine("-------------------------------------------");
                    errFile.Close();
                    Application.Exit();
                }
                catch
                { }
            }
        }

        /// <summary>
        /// Fills a day node with its sessions the first time it is expanded. The Empty child marks
        /// an unloaded day and is removed by the Clear below, so later expands do not query again.
        /// If the query returns 0, the placeholder stays and the next expand tries again.
        /// </summary>
        private void TrainingtreeView_AfterExpand(object sender, TreeViewEventArgs e)
        {
            NEWclsDB Trackdb = new NEWclsDB();
            DataTable tables = new DataTable();
            if (e.Node.Level == 2 && e.Node.Nodes.ContainsKey("Empty"))
            {
                // The query date is year-M-d, for example 2009-3-15 for day node 3-15 under year
                // 2009.
                string date = e.Node.Parent.Parent.Text + "-" + e.Node.Text;
                if (Trackdb.GetTrackHead(date, out tables) != 0)
                {
                    try
                    {
                        // Clears the placeholder. Each header row then adds a node keyed by column
                        // 0, whose text is column 1 and column 2 joined by a comma; CurveSetting
                        // and the tree handlers split that text to build keys.
                        TrainingtreeView.Nodes[e.Node.Parent.Parent.Index].Nodes[e.Node.Parent.Index].Nodes[e.Node.Index].Nodes.Clear();

                        for (int i = 0; i < tables.Rows.Count; i++)
                            TrainingtreeView.Nodes[e.Node.Parent.Parent.Index].Nodes[e.Node.Parent.Index].Nodes[e.Node.Index].Nodes.Add(tables.Rows[i][0].ToString(), tables.Rows[i][1].ToString() + "," + tables.Rows[i][2].ToString());
                    }
                    catch (Exception)
                    { DevComponents.DotNetBar.MessageBoxEx.Show("Unexpected Application Error Occur, Restart Again", "Administrator"); }
                }
            }
        }

        /// <summary>
        /// Lets other forms close this window, which raises FormClosed and sets the parent's flag.
        /// </summary>
        public void closeForm()
        {
            this.Close();
        }    

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the container and, with it, the components created with it, such as the
            // image list and the tab item.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Creates and lays out the docked panels and wires the handlers. The six curve checkboxes
        /// share CurveSetting, smoothing goes to CurveSmooth_Click, and the base combo goes to
        /// CurveDatumSelect_SelectedIndexChanged. The tree's check, select and expand events and
        /// the form's Load and FormClosed events go to their handlers. Altitude starts checked;
        /// smoothing starts disabled and hidden. lblUnit, lblCruve, lblDelID and lblTrackDBID are
        /// hidden and only hold state.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CurveCompare));
            this.dotNetBarManager1 = new DevComponents.DotNetBar.DotNetBarManager(this.components);
            this.dockSite4 = new DevComponents.DotNetBar.DockSite();
            this.dockSite9 = new DevComponents.DotNetBar.DockSite();
            this.bar2 = new DevComponents.DotNetBar.Bar();
            this.panelDockContainer1 = new DevComponents.DotNetBar.PanelDockContainer();
            this.tabAltitude = new DevComponents.DotNetBar.TabControl();
            this.tabControlPanel8 = new DevComponents.DotNetBar.TabControlPanel();
            this.wgAltitude = new ZedGraph.ZedGraphControl();
            this.tabAlti = new DevComponents.DotNetBar.TabItem(this.components);
            this.tabControlPanel11 = new DevComponents.DotNetBar.TabControlPanel();
            this.dataGridViewX5 = new DevComponents.DotNetBar.Controls.DataGridViewX();
            this.tabControlPanel12 = new DevComponents.DotNetBar.TabControlPanel();
            this.tabControlPanel15 = new DevComponents.DotNetBar.TabControlPanel();
            this.dockContainerItem1 = new DevComponents.DotNetBar.DockContainerItem();
            this.dockSite1 = new DevComponents.DotNetBar.DockSite();
            this.bar4 = new DevComponents.DotNetBar.Bar();
            this.panelDockContainer3 = new DevComponents.DotNetBar.PanelDockContainer();
            this.panelEx2 = new DevComponents.DotNetBar.PanelEx();
            this.TrainingtreeView = new CodersLab.Windows.Controls.TreeView();
            this.dockContainerItem3 = new DevComponents.DotNetBar.DockContainerItem();
            this.bar3 = new DevComponents.DotNetBar.Bar();
            this.panelDockContainer2 = new DevComponents.DotNetBar.PanelDockContainer();
            this.textBoxNotes = new System.Windows.Forms.TextBox();
            this.dockContainerItem5 = new DevComponents.DotNetBar.DockContainerItem();
            this.dockSite2 = new DevComponents.DotNetBar.DockSite();
            this.dockSite8 = new DevComponents.DotNetBar.DockSite();
            this.dockSite5 = new DevComponents.DotNetBar.DockSite();
            this.dockSite6 = new DevComponents.DotNetBar.DockSite();
            this.dockSite7 = new DevComponents.DotNetBar.DockSite();
            this.bar1 = new DevComponents.DotNetBar.Bar();
            this.lblUnit = new System.Windows.Forms.Label();
            this.lblCruve = new System.Windows.Forms.Label();
            this.CurveAlti = new DevComponents.DotNetBar.CheckBoxItem();
            this.CurveSpd = new DevComponents.DotNetBar.CheckBoxItem();
            this.CurveHR = new DevComponents.DotNetBar.CheckBoxItem();
            this.CurveRPM = new DevComponents.DotNetBar.CheckBoxItem();
            this.CurvePower = new DevComponents.DotNetBar.CheckBoxItem();
            this.CurvePace = new DevComponents.DotNetBar.CheckBoxItem();
            this.CurveSmooth = new DevComponents.DotNetBar.CheckBoxItem();
            this.CurveDatumSelect = new DevComponents.DotNetBar.ComboBoxItem();
            this.Time_B = new DevComponents.Editors.ComboItem();
            this.Dist_B = new DevComponents.Editors.ComboItem();
            this.dockSite3 = new DevComponents.DotNetBar.DockSite();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.comboItem1 = new DevComponents.Editors.ComboItem();
            this.comboItem2 = new DevComponents.Editors.ComboItem();
            this.dockContainerItem2 = new DevComponents.DotNetBar.DockContainerItem();
            this.cboActivity = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.WalkComboItem = new DevComponents.Editors.ComboItem();
            this.HikeComboItem = new DevComponents.Editors.ComboItem();
            this.RunComboItem = new DevComponents.Editors.ComboItem();
            this.BikeComboItem = new DevComponents.Editors.ComboItem();
            this.OtherComboItem = new DevComponents.Editors.ComboItem();
            this.SwimComboItem = new DevComponents.Editors.ComboItem();
            this.tvTrackHeadLap = new System.Windows.Forms.TreeView();
            this.lblDelID = new System.Windows.Forms.Label();
            this.lblTrackDBID = new System.Windows.Forms.Label();
            this.tvTrackHead = new System.Windows.Forms.TreeView();
            this.NoteText = new System.Windows.Forms.Label();
            this.TrainingNote1 = new DevComponents.DotNetBar.LabelX();
            this.checkBoxItem1 = new DevComponents.DotNetBar.CheckBoxItem();
            this.checkBoxItem2 = new DevComponents.DotNetBar.CheckBoxItem();
            this.checkBoxItem3 = new DevComponents.DotNetBar.CheckBoxItem();
            this.checkBoxItem4 = new DevComponents.DotNetBar.CheckBoxItem();
            this.checkBoxItem5 = new DevComponents.DotNetBar.CheckBoxItem();
            this.dockContainerItem4 = new DevComponents.DotNetBar.DockContainerItem();
            this.dockSite9.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bar2)).BeginInit();
            this.bar2.SuspendLayout();
            this.panelDockContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabAltitude)).BeginInit();
            this.tabAltitude.SuspendLayout();
            this.tabControlPanel8.SuspendLayout();
            this.tabControlPanel11.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewX5)).BeginInit();
            this.dockSite1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bar4)).BeginInit();
            this.bar4.SuspendLayout();
            this.panelDockContainer3.SuspendLayout();
            this.panelEx2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bar3)).BeginInit();
            this.bar3.SuspendLayout();
            this.panelDockContainer2.SuspendLayout();
            this.dockSite7.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bar1)).BeginInit();
            this.bar1.SuspendLayout();
            this.SuspendLayout();
            // 
            // dotNetBarManager1
            // 
            this.dotNetBarManager1.AutoDispatchShortcuts.Add(DevComponents.DotNetBar.eShortcut.F1);
            this.dotNetBarManager1.AutoDispatchShortcuts.Add(DevComponents.DotNetBar.eShortcut.CtrlC);
            this.dotNetBarManager1.AutoDispatchShortcuts.Add(DevComponents.DotNetBar.eShortcut.CtrlA);
            this.dotNetBarManager1.AutoDispatchShortcuts.Add(DevComponents.DotNetBar.eShortcut.CtrlV);
            this.dotNetBarManager1.AutoDispatchShortcuts.Add(DevComponents.DotNetBar.eShortcut.CtrlX);
            this.dotNetBarManager1.AutoDispatchShortcuts.Add(DevComponents.DotNetBar.eShortcut.CtrlZ);
            this.dotNetBarManager1.AutoDispatchShortcuts.Add(DevComponents.DotNetBar.eShortcut.CtrlY);
            this.dotNetBarManager1.AutoDispatchShortcuts.Add(DevComponents.DotNetBar.eShortcut.Del);
            this.dotNetBarManager1.AutoDispatchShortcuts.Add(DevComponents.DotNetBar.eShortcut.Ins);
            this.dotNetBarManager1.BottomDockSite = this.dockSite4;
            this.dotNetBarManager1.DefinitionName = "";
            this.dotNetBarManager1.EnableFullSizeDock = false;
            this.dotNetBarManager1.FillDockSite = this.dockSite9;
            this.dotNetBarManager1.LeftDockSite = this.dockSite1;
            this.dotNetBarManager1.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
            this.dotNetBarManager1.ParentForm = this;
            this.dotNetBarManager1.RightDockSite = this.dockSite2;
            this.dotNetBarManager1.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.dotNetBarManager1.ToolbarBottomDockSite = this.dockSite8;
            this.dotNetBarManager1.ToolbarLeftDockSite = this.dockSite5;
            this.dotNetBarManager1.ToolbarRightDockSite = this.dockSite6;
            this.dotNetBarManager1.ToolbarTopDockSite = this.dockSite7;
            this.dotNetBarManager1.TopDockSite = this.dockSite3;
            // 
            // dockSite4
            // 
            this.dockSite4.AccessibleRole = System.Windows.Forms.AccessibleRole.Window;
            this.dockSite4.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.dockSite4.DocumentDockContainer = new DevComponents.DotNetBar.DocumentDockContainer();
            this.dockSite4.Location = new System.Drawing.Point(0, 451);
            this.dockSite4.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.dockSite4.Name = "dockSite4";
            this.dockSite4.Size = new System.Drawing.Size(670, 0);
            this.dockSite4.TabIndex = 8;
            this.dockSite4.TabStop = false;
            // 
            // dockSite9
            // 
            this.dockSite9.AccessibleRole = System.Windows.Forms.AccessibleRole.Window;
            this.dockSite9.Controls.Add(this.bar2);
            this.dockSite9.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dockSite9.DocumentDockContainer = new DevComponents.DotNetBar.DocumentDockContainer(new DevComponents.DotNetBar.DocumentBaseContainer[] {
            new DevComponents.DotNetBar.DocumentBarContainer(this.bar2, 363, 422)}, DevComponents.DotNetBar.eOrientation.Horizontal);
            this.dockSite9.Location = new System.Drawing.Point(307, 29);
            this.dockSite9.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.dockSite9.Name = "dockSite9";
            this.dockSite9.Size = new System.Drawing.Size(363, 422);
            this.dockSite9.TabIndex = 13;
            this.dockSite9.TabStop = false;
            // 
            // bar2
            // 
            this.bar2.AccessibleDescription = "DotNetBar Bar (bar2)";
            this.bar2.AccessibleName = "DotNetBar Bar";
            this.bar2.AccessibleRole = System.Windows.Forms.AccessibleRole.ToolBar;
            this.bar2.CanAutoHide = false;
            this.bar2.CanCustomize = false;
            this.bar2.CanDockBottom = false;
            this.bar2.CanDockDocument = true;
            this.bar2.CanDockLeft = false;
            this.bar2.CanDockRight = false;
            this.bar2.CanDockTop = false;
            this.bar2.CanUndock = false;
            this.bar2.CloseSingleTab = true;
            this.bar2.Controls.Add(this.panelDockContainer1);
            this.bar2.DockedBorderStyle = DevComponents.DotNetBar.eBorderType.Raised;
            this.bar2.DockTabAlignment = DevComponents.DotNetBar.eTabStripAlignment.Top;
            this.bar2.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.dockContainerItem1});
            this.bar2.LayoutType = DevComponents.DotNetBar.eLayoutType.DockContainer;
            this.bar2.Location = new System.Drawing.Point(0, 0);
            this.bar2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.bar2.Name = "bar2";
            this.bar2.Size = new System.Drawing.Size(363, 422);
            this.bar2.Stretch = true;
            this.bar2.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.bar2.TabIndex = 0;
            this.bar2.TabNavigation = true;
            this.bar2.TabStop = false;
            // 
            // panelDockContainer1
            // 
            this.panelDockContainer1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.panelDockContainer1.Controls.Add(this.tabAltitude);
            this.panelDockContainer1.Location = new System.Drawing.Point(6, 6);
            this.panelDockContainer1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panelDockContainer1.Name = "panelDockContainer1";
            this.panelDockContainer1.Size = new System.Drawing.Size(351, 410);
            this.panelDockContainer1.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panelDockContainer1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
            this.panelDockContainer1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
            this.panelDockContainer1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
            this.panelDockContainer1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
            this.panelDockContainer1.Style.GradientAngle = 90;
            this.panelDockContainer1.TabIndex = 0;
            // 
            // tabAltitude
            // 
            this.tabAltitude.CanReorderTabs = true;
            this.tabAltitude.ColorScheme.TabBackground = System.Drawing.Color.Empty;
            this.tabAltitude.ColorScheme.TabBackground2 = System.Drawing.Color.Empty;
            this.tabAltitude.ColorScheme.TabItemBackground = System.Drawing.Color.FromArgb(247, 165, 123);
            this.tabAltitude.ColorScheme.TabItemBackground2 = System.Drawing.Color.FromArgb(206, 66, 33);
            this.tabAltitude.ColorScheme.TabItemBorder = System.Drawing.Color.Empty;
            this.tabAltitude.ColorScheme.TabItemBorderDark = System.Drawing.Color.Empty;
            this.tabAltitude.ColorScheme.TabItemBorderLight = System.Drawing.Color.Empty;
            this.tabAltitude.ColorScheme.TabItemHotBackground = System.Drawing.Color.FromArgb(247, 165, 123);
            this.tabAltitude.ColorScheme.TabItemHotBackground2 = System.Drawing.Color.FromArgb(206, 66, 33);
            this.tabAltitude.ColorScheme.TabItemHotBorder = System.Drawing.Color.Empty;
            this.tabAltitude.ColorScheme.TabItemHotBorderLight = System.Drawing.Color.Empty;
            this.tabAltitude.ColorScheme.TabItemHotText = System.Drawing.Color.White;
            this.tabAltitude.ColorScheme.TabItemSelectedBackground = System.Drawing.Color.Empty;
            this.tabAltitude.ColorScheme.TabItemSelectedBackground2 = System.Drawing.Color.Empty;
            this.tabAltitude.ColorScheme.TabItemSelectedBorder = System.Drawing.Color.FromArgb(70, 70, 70);
            this.tabAltitude.ColorScheme.TabItemSelectedText = System.Drawing.Color.White;
            this.tabAltitude.ColorScheme.TabItemText = System.Drawing.Color.White;
            this.tabAltitude.ColorScheme.TabPanelBackground = System.Drawing.Color.FromArgb(33, 33, 33);
            this.tabAltitude.ColorScheme.TabPanelBackground2 = System.Drawing.Color.FromArgb(33, 33, 33);
            this.tabAltitude.Controls.Add(this.tabControlPanel8);
            this.tabAltitude.Controls.Add(this.tabControlPanel11);
            this.tabAltitude.Controls.Add(this.tabControlPanel12);
            this.tabAltitude.Controls.Add(this.tabControlPanel15);
            this.tabAltitude.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabAltitude.Location = new System.Drawing.Point(0, 0);
            this.tabAltitude.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tabAltitude.Name = "tabAltitude";
            this.tabAltitude.SelectedTabFont = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold);
            this.tabAltitude.SelectedTabIndex = 0;
            this.tabAltitude.Size = new System.Drawing.Size(351, 410);
            this.tabAltitude.Style = DevComponents.DotNetBar.eTabStripStyle.Office2007Document;
            this.tabAltitude.TabIndex = 34;
            this.tabAltitude.TabLayoutType = DevComponents.DotNetBar.eTabLayoutType.FixedWithNavigationBox;
            this.tabAltitude.Tabs.Add(this.tabAlti);
            this.tabAltitude.TabsVisible = false;
            // 
            // tabControlPanel8
            // 
            this.tabControlPanel8.CanvasColor = System.Drawing.Color.Empty;
            this.tabControlPanel8.Controls.Add(this.wgAltitude);
            this.tabControlPanel8.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlPanel8.Location = new System.Drawing.Point(0, 23);
            this.tabControlPanel8.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tabControlPanel8.Name = "tabControlPanel8";
            this.tabControlPanel8.Padding = new System.Windows.Forms.Padding(1);
            this.tabControlPanel8.Size = new System.Drawing.Size(351, 387);
            this.tabControlPanel8.Style.BackColor1.Color = System.Drawing.Color.FromArgb(255, 189, 16);
            this.tabControlPanel8.Style.BackColor2.Color = System.Drawing.Color.FromArgb(247, 148, 33);
            this.tabControlPanel8.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.tabControlPanel8.Style.BorderColor.Color = System.Drawing.Color.FromArgb(70, 70, 70);
            this.tabControlPanel8.Style.BorderSide = DevComponents.DotNetBar.eBorderSide.Left | DevComponents.DotNetBar.eBorderSide.Right | DevComponents.DotNetBar.eBorderSide.Bottom;
            this.tabControlPanel8.Style.GradientAngle = -90;
            this.tabControlPanel8.TabIndex = 8;
            this.tabControlPanel8.TabItem = this.tabAlti;
            // 
            // wgAltitude
            // 
            this.wgAltitude.AutoSize = true;
            this.wgAltitude.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.wgAltitude.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wgAltitude.Font = new System.Drawing.Font("Arial", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.wgAltitude.IsEnableSelection = true;
            this.wgAltitude.IsShowPointValues = true;
            this.wgAltitude.Location = new System.Drawing.Point(1, 1);
            this.wgAltitude.Margin = new System.Windows.Forms.Padding(5);
            this.wgAltitude.Name = "wgAltitude";
            this.wgAltitude.ScrollGrace = 0D;
            this.wgAltitude.ScrollMaxX = 0D;
            this.wgAltitude.ScrollMaxY = 0D;
            this.wgAltitude.ScrollMaxY2 = 0D;
            this.wgAltitude.ScrollMinX = 0D;
            this.wgAltitude.ScrollMinY = 0D;
            this.wgAltitude.ScrollMinY2 = 0D;
            this.wgAltitude.Size = new System.Drawing.Size(349, 385);
            this.wgAltitude.TabIndex = 0;
            // 
            // tabAlti
            // 
            this.tabAlti.AttachedControl = this.tabControlPanel8;
            this.tabAlti.BackColor = System.Drawing.Color.FromArgb(255, 189, 16);
            this.tabAlti.BackColor2 = System.Drawing.Color.FromArgb(247, 148, 33);
            this.tabAlti.Name = "tabAlti";
            this.tabAlti.Text = "   Train Graph   ";
            // 
            // tabControlPanel11
            // 
            this.tabControlPanel11.Controls.Add(this.dataGridViewX5);
            this.tabControlPanel11.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlPanel11.Location = new System.Drawing.Point(0, 23);
            this.tabControlPanel11.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tabControlPanel11.Name = "tabControlPanel11";
            this.tabControlPanel11.Padding = new System.Windows.Forms.Padding(1);
            this.tabControlPanel11.Size = new System.Drawing.Size(351, 387);
            this.tabControlPanel11.Style.BackColor1.Color = System.Drawing.Color.FromArgb(33, 33, 33);
            this.tabControlPanel11.Style.BackColor2.Color = System.Drawing.Color.FromArgb(33, 33, 33);
            this.tabControlPanel11.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.tabControlPanel11.Style.BorderColor.Color = System.Drawing.Color.FromArgb(146, 165, 199);
            this.tabControlPanel11.Style.BorderSide = DevComponents.DotNetBar.eBorderSide.Left | DevComponents.DotNetBar.eBorderSide.Right | DevComponents.DotNetBar.eBorderSide.Bottom;
            this.tabControlPanel11.Style.GradientAngle = 90;
            this.tabControlPanel11.TabIndex = 1;
            // 
            // dataGridViewX5
            // 
            this.dataGridViewX5.BackgroundColor = System.Drawing.Color.OldLace;
            this.dataGridViewX5.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("新細明體", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewX5.DefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridViewX5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewX5.GridColor = System.Drawing.Color.FromArgb(208, 215, 229);
            this.dataGridViewX5.Location = new System.Drawing.Point(1, 1);
            this.dataGridViewX5.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.dataGridViewX5.Name = "dataGridViewX5";
            this.dataGridViewX5.RowTemplate.Height = 24;
            this.dataGridViewX5.Size = new System.Drawing.Size(349, 385);
            this.dataGridViewX5.TabIndex = 0;
            // 
            // tabControlPanel12
            // 
            this.tabControlPanel12.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlPanel12.Location = new System.Drawing.Point(0, 23);
            this.tabControlPanel12.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tabControlPanel12.Name = "tabControlPanel12";
            this.tabControlPanel12.Padding = new System.Windows.Forms.Padding(1);
            this.tabControlPanel12.Size = new System.Drawing.Size(351, 387);
            this.tabControlPanel12.Style.BackColor1.Color = System.Drawing.Color.FromArgb(33, 33, 33);
            this.tabControlPanel12.Style.BackColor2.Color = System.Drawing.Color.FromArgb(33, 33, 33);
            this.tabControlPanel12.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.tabControlPanel12.Style.BorderColor.Color = System.Drawing.Color.FromArgb(146, 165, 199);
            this.tabControlPanel12.Style.BorderSide = DevComponents.DotNetBar.eBorderSide.Left | DevComponents.DotNetBar.eBorderSide.Right | DevComponents.DotNetBar.eBorderSide.Bottom;
            this.tabControlPanel12.Style.GradientAngle = 90;
            this.tabControlPanel12.TabIndex = 2;
            // 
            // tabControlPanel15
            // 
            this.tabControlPanel15.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlPanel15.Location = new System.Drawing.Point(0, 23);
            this.tabControlPanel15.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tabControlPanel15.Name = "tabControlPanel15";
            this.tabControlPanel15.Padding = new System.Windows.Forms.Padding(1);
            this.tabControlPanel15.Size = new System.Drawing.Size(351, 387);
            this.tabControlPanel15.Style.BackColor1.Color = System.Drawing.Color.FromArgb(33, 33, 33);
            this.tabControlPanel15.Style.BackColor2.Color = System.Drawing.Color.FromArgb(33, 33, 33);
            this.tabControlPanel15.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.tabControlPanel15.Style.BorderColor.Color = System.Drawing.Color.FromArgb(146, 165, 199);
            this.tabControlPanel15.Style.BorderSide = DevComponents.DotNetBar.eBorderSide.Left | DevComponents.DotNetBar.eBorderSide.Right | DevComponents.DotNetBar.eBorderSide.Bottom;
            this.tabControlPanel15.Style.GradientAngle = 90;
            this.tabControlPanel15.TabIndex = 3;
            // 
            // dockContainerItem1
            // 
            this.dockContainerItem1.Control = this.panelDockContainer1;
            this.dockContainerItem1.Name = "dockContainerItem1";
            this.dockContainerItem1.Text = "dockContainerItem1";
            // 
            // dockSite1
            // 
            this.dockSite1.AccessibleRole = System.Windows.Forms.AccessibleRole.Window;
            this.dockSite1.Controls.Add(this.bar4);
            this.dockSite1.Controls.Add(this.bar3);
            this.dockSite1.Dock = System.Windows.Forms.DockStyle.Left;
            this.dockSite1.DocumentDockContainer = new DevComponents.DotNetBar.DocumentDockContainer(new DevComponents.DotNetBar.DocumentBaseContainer[] {
            new DevComponents.DotNetBar.DocumentBarContainer(this.bar4, 304, 306),
            new DevComponents.DotNetBar.DocumentBarContainer(this.bar3, 304, 113)}, DevComponents.DotNetBar.eOrientation.Vertical);
            this.dockSite1.Location = new System.Drawing.Point(0, 29);
            this.dockSite1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.dockSite1.Name = "dockSite1";
            this.dockSite1.Size = new System.Drawing.Size(307, 422);
            this.dockSite1.TabIndex = 5;
            this.dockSite1.TabStop = false;
            // 
            // bar4
            // 
            this.bar4.AccessibleDescription = "DotNetBar Bar (bar4)";
            this.bar4.AccessibleName = "DotNetBar Bar";
            this.bar4.AccessibleRole = System.Windows.Forms.AccessibleRole.ToolBar;
            this.bar4.CanAutoHide = false;
            this.bar4.CanCustomize = false;
            this.bar4.CanDockBottom = false;
            this.bar4.CanDockLeft = false;
            this.bar4.CanDockRight = false;
            this.bar4.CanDockTab = false;
            this.bar4.CanDockTop = false;
            this.bar4.CanUndock = false;
            this.bar4.CloseSingleTab = true;
            this.bar4.Controls.Add(this.panelDockContainer3);
            this.bar4.GrabHandleStyle = DevComponents.DotNetBar.eGrabHandleStyle.Caption;
            this.bar4.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.dockContainerItem3});
            this.bar4.LayoutType = DevComponents.DotNetBar.eLayoutType.DockContainer;
            this.bar4.Location = new System.Drawing.Point(0, 0);
            this.bar4.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.bar4.Name = "bar4";
            this.bar4.Size = new System.Drawing.Size(304, 306);
            this.bar4.Stretch = true;
            this.bar4.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.bar4.TabIndex = 1;
            this.bar4.TabStop = false;
            this.bar4.Text = "Training Files List";
            // 
            // panelDockContainer3
            // 
            this.panelDockContainer3.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.panelDockContainer3.Controls.Add(this.panelEx2);
            this.panelDockContainer3.Location = new System.Drawing.Point(3, 23);
            this.panelDockContainer3.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panelDockContainer3.Name = "panelDockContainer3";
            this.panelDockContainer3.Size = new System.Drawing.Size(298, 280);
            this.panelDockContainer3.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panelDockContainer3.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
            this.panelDockContainer3.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
            this.panelDockContainer3.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
            this.panelDockContainer3.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
            this.panelDockContainer3.Style.GradientAngle = 90;
            this.panelDockContainer3.TabIndex = 0;
            // 
            // panelEx2
            // 
            this.panelEx2.AutoSize = true;
            this.panelEx2.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelEx2.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.panelEx2.Controls.Add(this.TrainingtreeView);
            this.panelEx2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelEx2.Location = new System.Drawing.Point(0, 0);
            this.panelEx2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panelEx2.Name = "panelEx2";
            this.panelEx2.Size = new System.Drawing.Size(298, 280);
            this.panelEx2.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panelEx2.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.panelEx2.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.panelEx2.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx2.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.panelEx2.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.panelEx2.Style.GradientAngle = 90;
            this.panelEx2.TabIndex = 38;
            // 
            // TrainingtreeView
            // 
            this.TrainingtreeView.BackColor = System.Drawing.Color.White;
            this.TrainingtreeView.CheckBoxes = true;
            this.TrainingtreeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TrainingtreeView.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.TrainingtreeView.HideSelection = false;
            this.TrainingtreeView.Indent = 23;
            this.TrainingtreeView.Location = new System.Drawing.Point(0, 0);
            this.TrainingtreeView.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.TrainingtreeView.Name = "TrainingtreeView";
            this.TrainingtreeView.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            this.TrainingtreeView.SelectionMode = CodersLab.Windows.Controls.TreeViewSelectionMode.MultiSelectSameLevel;
            this.TrainingtreeView.ShowRootLines = false;
            this.TrainingtreeView.Size = new System.Drawing.Size(298, 280);
            this.TrainingtreeView.TabIndex = 38;
            this.TrainingtreeView.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.TrainingtreeView_AfterCheck);
            this.TrainingtreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.TrainingtreeView_AfterSelect);
            this.TrainingtreeView.BeforeCheck += new System.Windows.Forms.TreeViewCancelEventHandler(this.TrainingtreeView_BeforeCheck);
            this.TrainingtreeView.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.TrainingtreeView_AfterExpand);
            // 
            // dockContainerItem3
            // 
            this.dockContainerItem3.Control = this.panelDockContainer3;
            this.dockContainerItem3.Name = "dockContainerItem3";
            this.dockContainerItem3.Text = "dockContainerItem3";
            // 
            // bar3
            // 
            this.bar3.AccessibleDescription = "DotNetBar Bar (bar3)";
            this.bar3.AccessibleName = "DotNetBar Bar";
            this.bar3.AccessibleRole = System.Windows.Forms.AccessibleRole.ToolBar;
            this.bar3.CanAutoHide = false;
            this.bar3.CanDockBottom = false;
            this.bar3.CanDockLeft = false;
            this.bar3.CanDockRight = false;
            this.bar3.CanDockTab = false;
            this.bar3.CanDockTop = false;
            this.bar3.CanUndock = false;
            this.bar3.CloseSingleTab = true;
            this.bar3.Controls.Add(this.panelDockContainer2);
            this.bar3.GrabHandleStyle = DevComponents.DotNetBar.eGrabHandleStyle.Caption;
            this.bar3.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.dockContainerItem5});
            this.bar3.LayoutType = DevComponents.DotNetBar.eLayoutType.DockContainer;
            this.bar3.Location = new System.Drawing.Point(0, 309);
            this.bar3.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.bar3.Name = "bar3";
            this.bar3.Size = new System.Drawing.Size(304, 113);
            this.bar3.Stretch = true;
            this.bar3.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.bar3.TabIndex = 2;
            this.bar3.TabStop = false;
            this.bar3.Text = "Training File Notes";
            // 
            // panelDockContainer2
            // 
            this.panelDockContainer2.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.panelDockContainer2.Controls.Add(this.textBoxNotes);
            this.panelDockContainer2.Location = new System.Drawing.Point(3, 23);
            this.panelDockContainer2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panelDockContainer2.Name = "panelDockContainer2";
            this.panelDockContainer2.Size = new System.Drawing.Size(298, 87);
            this.panelDockContainer2.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panelDockContainer2.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
            this.panelDockContainer2.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
            this.panelDockContainer2.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
            this.panelDockContainer2.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
            this.panelDockContainer2.Style.GradientAngle = 90;
            this.panelDockContainer2.TabIndex = 0;
            // 
            // textBoxNotes
            // 
            this.textBoxNotes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBoxNotes.Location = new System.Drawing.Point(0, 0);
            this.textBoxNotes.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.textBoxNotes.Multiline = true;
            this.textBoxNotes.Name = "textBoxNotes";
            this.textBoxNotes.ReadOnly = true;
            this.textBoxNotes.Size = new System.Drawing.Size(298, 87);
            this.textBoxNotes.TabIndex = 3;
            // 
            // dockContainerItem5
            // 
            this.dockContainerItem5.Control = this.panelDockContainer2;
            this.dockContainerItem5.Name = "dockContainerItem5";
            this.dockContainerItem5.Text = "dockContainerItem5";
            // 
            // dockSite2
            // 
            this.dockSite2.AccessibleRole = System.Windows.Forms.AccessibleRole.Window;
            this.dockSite2.Dock = System.Windows.Forms.DockStyle.Right;
            this.dockSite2.DocumentDockContainer = new DevComponents.DotNetBar.DocumentDockContainer();
            this.dockSite2.Location = new System.Drawing.Point(670, 29);
            this.dockSite2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.dockSite2.Name = "dockSite2";
            this.dockSite2.Size = new System.Drawing.Size(0, 422);
            this.dockSite2.TabIndex = 6;
            this.dockSite2.TabStop = false;
            // 
            // dockSite8
            // 
            this.dockSite8.AccessibleRole = System.Windows.Forms.AccessibleRole.Window;
            this.dockSite8.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.dockSite8.Location = new System.Drawing.Point(0, 451);
            this.dockSite8.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.dockSite8.Name = "dockSite8";
            this.dockSite8.Size = new System.Drawing.Size(670, 0);
            this.dockSite8.TabIndex = 12;
            this.dockSite8.TabStop = false;
            // 
            // dockSite5
            // 
            this.dockSite5.AccessibleRole = System.Windows.Forms.AccessibleRole.Window;
            this.dockSite5.Dock = System.Windows.Forms.DockStyle.Left;
            this.dockSite5.Location = new System.Drawing.Point(0, 29);
            this.dockSite5.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.dockSite5.Name = "dockSite5";
            this.dockSite5.Size = new System.Drawing.Size(0, 422);
            this.dockSite5.TabIndex = 9;
            this.dockSite5.TabStop = false;
            // 
            // dockSite6
            // 
            this.dockSite6.AccessibleRole = System.Windows.Forms.AccessibleRole.Window;
            this.dockSite6.Dock = System.Windows.Forms.DockStyle.Right;
            this.dockSite6.Location = new System.Drawing.Point(670, 29);
            this.dockSite6.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.dockSite6.Name = "dockSite6";
            this.dockSite6.Size = new System.Drawing.Size(0, 422);
            this.dockSite6.TabIndex = 10;
            this.dockSite6.TabStop = false;
            // 
            // dockSite7
            // 
            this.dockSite7.AccessibleRole = System.Windows.Forms.AccessibleRole.Window;
            this.dockSite7.Controls.Add(this.bar1);
            this.dockSite7.Dock = System.Windows.Forms.DockStyle.Top;
            this.dockSite7.Location = new System.Drawing.Point(0, 0);
            this.dockSite7.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.dockSite7.Name = "dockSite7";
            this.dockSite7.Size = new System.Drawing.Size(670, 29);
            this.dockSite7.TabIndex = 11;
            this.dockSite7.TabStop = false;
            // 
            // bar1
            // 
            this.bar1.AccessibleDescription = "DotNetBar Bar (bar1)";
            this.bar1.AccessibleName = "DotNetBar Bar";
            this.bar1.AccessibleRole = System.Windows.Forms.AccessibleRole.MenuBar;
            this.bar1.CanAutoHide = false;
            this.bar1.CanCustomize = false;
            this.bar1.CanDockBottom = false;
            this.bar1.CanDockLeft = false;
            this.bar1.CanDockRight = false;
            this.bar1.CanDockTab = false;
            this.bar1.CanDockTop = false;
            this.bar1.CanUndock = false;
            this.bar1.CloseSingleTab = true;
            this.bar1.Controls.Add(this.lblUnit);
            this.bar1.Controls.Add(this.lblCruve);
            this.bar1.DockSide = DevComponents.DotNetBar.eDockSide.Top;
            this.bar1.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.CurveAlti,
            this.CurveSpd,
            this.CurveHR,
            this.CurveRPM,
            this.CurvePower,
            this.CurvePace,
            this.CurveSmooth,
            this.CurveDatumSelect});
            this.bar1.ItemSpacing = 10;
            this.bar1.Location = new System.Drawing.Point(0, 0);
            this.bar1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.bar1.MenuBar = true;
            this.bar1.Name = "bar1";
            this.bar1.PaddingTop = 3;
            this.bar1.SingleLineColor = System.Drawing.SystemColors.ButtonShadow;
            this.bar1.Size = new System.Drawing.Size(670, 28);
            this.bar1.Stretch = true;
            this.bar1.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.bar1.TabIndex = 0;
            this.bar1.TabStop = false;
            this.bar1.Text = "bar1";
            // 
            // lblUnit
            // 
            this.lblUnit.AutoSize = true;
            this.lblUnit.BackColor = System.Drawing.Color.FromArgb(255, 128, 128);
            this.lblUnit.Location = new System.Drawing.Point(565, 11);
            this.lblUnit.Name = "lblUnit";
            this.lblUnit.Size = new System.Drawing.Size(41, 12);
            this.lblUnit.TabIndex = 10001;
            this.lblUnit.Text = "dummy";
            this.lblUnit.Visible = false;
            // 
            // lblCruve
            // 
            this.lblCruve.AutoSize = true;
            this.lblCruve.ForeColor = System.Drawing.Color.White;
            this.lblCruve.Location = new System.Drawing.Point(622, 11);
            this.lblCruve.Name = "lblCruve";
            this.lblCruve.Size = new System.Drawing.Size(15, 12);
            this.lblCruve.TabIndex = 10000;
            this.lblCruve.Text = "-1";
            this.lblCruve.Visible = false;
            // 
            // CurveAlti
            // 
            this.CurveAlti.Checked = true;
            this.CurveAlti.CheckState = System.Windows.Forms.CheckState.Checked;
            this.CurveAlti.Name = "CurveAlti";
            this.CurveAlti.Text = "Altitude";
            this.CurveAlti.TextColor = System.Drawing.Color.WhiteSmoke;
            this.CurveAlti.Click += new System.EventHandler(this.CurveSetting);
            // 
            // CurveSpd
            // 
            this.CurveSpd.Name = "CurveSpd";
            this.CurveSpd.Text = "Speed";
            this.CurveSpd.TextColor = System.Drawing.Color.WhiteSmoke;
            this.CurveSpd.Click += new System.EventHandler(this.CurveSetting);
            // 
            // CurveHR
            // 
            this.CurveHR.Name = "CurveHR";
            this.CurveHR.Text = "HeardRate";
            this.CurveHR.TextColor = System.Drawing.Color.WhiteSmoke;
            this.CurveHR.Click += new System.EventHandler(this.CurveSetting);
            // 
            // CurveRPM
            // 
            this.CurveRPM.Name = "CurveRPM";
            this.CurveRPM.Text = "Cadence";
            this.CurveRPM.TextColor = System.Drawing.Color.WhiteSmoke;
            this.CurveRPM.Click += new System.EventHandler(this.CurveSetting);
            // 
            // CurvePower
            // 
            this.CurvePower.Name = "CurvePower";
            this.CurvePower.Text = "Power";
            this.CurvePower.TextColor = System.Drawing.Color.WhiteSmoke;
            this.CurvePower.Click += new System.EventHandler(this.CurveSetting);
            // 
            // CurvePace
            // 
            this.CurvePace.Name = "CurvePace";
            this.CurvePace.Text = "Pace";
            this.CurvePace.TextColor = System.Drawing.Color.WhiteSmoke;
            this.CurvePace.Click += new System.EventHandler(this.CurveSetting);
            // 
            // CurveSmooth
            // 
            this.CurveSmooth.Enabled = false;
            this.CurveSmooth.ItemAlignment = DevComponents.DotNetBar.eItemAlignment.Far;
            this.CurveSmooth.Name = "CurveSmooth";
            this.CurveSmooth.Text = "Smooth Cruve";
            this.CurveSmooth.TextColor = System.Drawing.Color.WhiteSmoke;
            this.CurveSmooth.Visible = false;
            this.CurveSmooth.Click += new System.EventHandler(this.CurveSmooth_Click);
            // 
            // CurveDatumSelect
            // 
            this.CurveDatumSelect.ComboWidth = 120;
            this.CurveDatumSelect.DropDownHeight = 106;
            this.CurveDatumSelect.ItemAlignment = DevComponents.DotNetBar.eItemAlignment.Far;
            this.CurveDatumSelect.ItemHeight = 16;
            this.CurveDatumSelect.Items.AddRange(new object[] {
            this.Time_B,
            this.Dist_B});
            this.CurveDatumSelect.Name = "CurveDatumSelect";
            this.CurveDatumSelect.SelectedIndexChanged += new System.EventHandler(this.CurveDatumSelect_SelectedIndexChanged);
            // 
            // Time_B
            // 
            this.Time_B.Text = "Time Base";
            // 
            // Dist_B
            // 
            this.Dist_B.Text = "Distance Base";
            // 
            // dockSite3
            // 
            this.dockSite3.AccessibleRole = System.Windows.Forms.AccessibleRole.Window;
            this.dockSite3.Dock = System.Windows.Forms.DockStyle.Top;
            this.dockSite3.DocumentDockContainer = new DevComponents.DotNetBar.DocumentDockContainer();
            this.dockSite3.Location = new System.Drawing.Point(0, 29);
            this.dockSite3.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.dockSite3.Name = "dockSite3";
            this.dockSite3.Size = new System.Drawing.Size(670, 0);
            this.dockSite3.TabIndex = 7;
            this.dockSite3.TabStop = false;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "on.ico");
            this.imageList1.Images.SetKeyName(1, "off.ico");
            // 
            // comboItem1
            // 
            this.comboItem1.Text = "Time Base";
            // 
            // comboItem2
            // 
            this.comboItem2.Text = "Dist Base";
            // 
            // dockContainerItem2
            // 
            this.dockContainerItem2.Name = "dockContainerItem2";
            this.dockContainerItem2.Text = "dockContainerItem2";
            // 
            // cboActivity
            // 
            this.cboActivity.DisplayMember = "Text";
            this.cboActivity.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cboActivity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboActivity.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.cboActivity.FormattingEnabled = true;
            this.cboActivity.ItemHeight = 17;
            this.cboActivity.Items.AddRange(new object[] {
            this.WalkComboItem,
            this.HikeComboItem,
            this.RunComboItem,
            this.BikeComboItem,
            this.OtherComboItem,
            this.SwimComboItem});
            this.cboActivity.Location = new System.Drawing.Point(6, 3);
            this.cboActivity.Name = "cboActivity";
            this.cboActivity.Size = new System.Drawing.Size(113, 23);
            this.cboActivity.Style = DevComponents.DotNetBar.eDotNetBarStyle.VS2005;
            this.cboActivity.TabIndex = 63;
            this.cboActivity.Visible = false;
            // 
            // WalkComboItem
            // 
            this.WalkComboItem.ImageIndex = 90;
            this.WalkComboItem.Text = "Walking";
            // 
            // HikeComboItem
            // 
            this.HikeComboItem.ImageIndex = 91;
            this.HikeComboItem.Text = "Hiking";
            // 
            // RunComboItem
            // 
            this.RunComboItem.ImageIndex = 92;
            this.RunComboItem.Text = "Running";
            // 
            // BikeComboItem
            // 
            this.BikeComboItem.ImageIndex = 93;
            this.BikeComboItem.Text = "Biking";
            // 
            // OtherComboItem
            // 
            this.OtherComboItem.ImageIndex = 95;
            this.OtherComboItem.Text = "Other";
            // 
            // SwimComboItem
            // 
            this.SwimComboItem.ImageIndex = 94;
            this.SwimComboItem.Text = "Swimming";
            // 
            // tvTrackHeadLap
            // 
            this.tvTrackHeadLap.BackColor = System.Drawing.Color.White;
            this.tvTrackHeadLap.Font = new System.Drawing.Font("Arial", 8.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.tvTrackHeadLap.HideSelection = false;
            this.tvTrackHeadLap.Indent = 23;
            this.tvTrackHeadLap.LineColor = System.Drawing.Color.Empty;
            this.tvTrackHeadLap.Location = new System.Drawing.Point(1, 121);
            this.tvTrackHeadLap.Name = "tvTrackHeadLap";
            this.tvTrackHeadLap.ShowPlusMinus = false;
            this.tvTrackHeadLap.ShowRootLines = false;
            this.tvTrackHeadLap.Size = new System.Drawing.Size(192, 69);
            this.tvTrackHeadLap.TabIndex = 15;
            // 
            // lblDelID
            // 
            this.lblDelID.AutoSize = true;
            this.lblDelID.Location = new System.Drawing.Point(115, 104);
            this.lblDelID.Name = "lblDelID";
            this.lblDelID.Size = new System.Drawing.Size(15, 12);
            this.lblDelID.TabIndex = 14;
            this.lblDelID.Text = "-1";
            this.lblDelID.Visible = false;
            // 
            // lblTrackDBID
            // 
            this.lblTrackDBID.AutoSize = true;
            this.lblTrackDBID.Location = new System.Drawing.Point(73, 104);
            this.lblTrackDBID.Name = "lblTrackDBID";
            this.lblTrackDBID.Size = new System.Drawing.Size(15, 12);
            this.lblTrackDBID.TabIndex = 13;
            this.lblTrackDBID.Text = "-1";
            this.lblTrackDBID.Visible = false;
            // 
            // tvTrackHead
            // 
            this.tvTrackHead.BackColor = System.Drawing.Color.White;
            this.tvTrackHead.Font = new System.Drawing.Font("Arial", 8.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.tvTrackHead.LineColor = System.Drawing.Color.Empty;
            this.tvTrackHead.Location = new System.Drawing.Point(1, 32);
            this.tvTrackHead.Name = "tvTrackHead";
            this.tvTrackHead.Size = new System.Drawing.Size(195, 69);
            this.tvTrackHead.TabIndex = 11;
            // 
            // NoteText
            // 
            this.NoteText.AutoSize = true;
            this.NoteText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.NoteText.Location = new System.Drawing.Point(0, 0);
            this.NoteText.Name = "NoteText";
            this.NoteText.Size = new System.Drawing.Size(27, 12);
            this.NoteText.TabIndex = 186;
            this.NoteText.Text = "Note";
            // 
            // TrainingNote1
            // 
            this.TrainingNote1.BackColor = System.Drawing.Color.White;
            this.TrainingNote1.BackgroundStyle.Class = "TextBoxBorder";
            this.TrainingNote1.BackgroundStyle.WordWrap = true;
            this.TrainingNote1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.TrainingNote1.Font = new System.Drawing.Font("Arial", 8.25F);
            this.TrainingNote1.Location = new System.Drawing.Point(0, 12);
            this.TrainingNote1.Name = "TrainingNote1";
            this.TrainingNote1.Size = new System.Drawing.Size(237, 72);
            this.TrainingNote1.TabIndex = 184;
            this.TrainingNote1.TextLineAlignment = System.Drawing.StringAlignment.Near;
            this.TrainingNote1.WordWrap = true;
            // 
            // checkBoxItem1
            // 
            this.checkBoxItem1.CanCustomize = false;
            this.checkBoxItem1.Checked = true;
            this.checkBoxItem1.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxItem1.ItemAlignment = DevComponents.DotNetBar.eItemAlignment.Far;
            this.checkBoxItem1.Name = "checkBoxItem1";
            this.checkBoxItem1.ShowSubItems = false;
            this.checkBoxItem1.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.checkBoxItem2});
            this.checkBoxItem1.Text = "Altitude";
            this.checkBoxItem1.TextColor = System.Drawing.Color.FromArgb(64, 64, 64);
            // 
            // checkBoxItem2
            // 
            this.checkBoxItem2.CanCustomize = false;
            this.checkBoxItem2.ItemAlignment = DevComponents.DotNetBar.eItemAlignment.Far;
            this.checkBoxItem2.Name = "checkBoxItem2";
            this.checkBoxItem2.ShowSubItems = false;
            this.checkBoxItem2.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.checkBoxItem3});
            this.checkBoxItem2.Text = "Speed";
            this.checkBoxItem2.TextColor = System.Drawing.Color.FromArgb(64, 64, 64);
            // 
            // checkBoxItem3
            // 
            this.checkBoxItem3.CanCustomize = false;
            this.checkBoxItem3.ItemAlignment = DevComponents.DotNetBar.eItemAlignment.Far;
            this.checkBoxItem3.Name = "checkBoxItem3";
            this.checkBoxItem3.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.checkBoxItem4});
            this.checkBoxItem3.Text = "HeartRate";
            this.checkBoxItem3.TextColor = System.Drawing.Color.FromArgb(64, 64, 64);
            // 
            // checkBoxItem4
            // 
            this.checkBoxItem4.CanCustomize = false;
            this.checkBoxItem4.ItemAlignment = DevComponents.DotNetBar.eItemAlignment.Far;
            this.checkBoxItem4.Name = "checkBoxItem4";
            this.checkBoxItem4.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.checkBoxItem5});
            this.checkBoxItem4.Text = "RPM";
            this.checkBoxItem4.TextColor = System.Drawing.Color.FromArgb(64, 64, 64);
            // 
            // checkBoxItem5
            // 
            this.checkBoxItem5.CanCustomize = false;
            this.checkBoxItem5.ItemAlignment = DevComponents.DotNetBar.eItemAlignment.Far;
            this.checkBoxItem5.Name = "checkBoxItem5";
            this.checkBoxItem5.ShowSubItems = false;
            this.checkBoxItem5.Text = "Smooth Cruve";
            this.checkBoxItem5.TextColor = System.Drawing.Color.FromArgb(64, 64, 64);
            // 
            // dockContainerItem4
            // 
            this.dockContainerItem4.Name = "dockContainerItem4";
            this.dockContainerItem4.Text = "dockContainerItem4";
            // 
            // CurveCompare
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(670, 451);
            this.Controls.Add(this.dockSite9);
            this.Controls.Add(this.dockSite2);
            this.Controls.Add(this.dockSite1);
            this.Controls.Add(this.dockSite3);
            this.Controls.Add(this.dockSite4);
            this.Controls.Add(this.dockSite5);
            this.Controls.Add(this.dockSite6);
            this.Controls.Add(this.dockSite7);
            this.Controls.Add(this.dockSite8);
            this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "CurveCompare";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Curve Compare";
            this.Load += new System.EventHandler(this.CurveCompare_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.CurveCompare_FormClosed);
            this.dockSite9.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.bar2)).EndInit();
            this.bar2.ResumeLayout(false);
            this.panelDockContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tabAltitude)).EndInit();
            this.tabAltitude.ResumeLayout(false);
            this.tabControlPanel8.ResumeLayout(false);
            this.tabControlPanel8.PerformLayout();
            this.tabControlPanel11.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewX5)).EndInit();
            this.dockSite1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.bar4)).EndInit();
            this.bar4.ResumeLayout(false);
            this.panelDockContainer3.ResumeLayout(false);
            this.panelDockContainer3.PerformLayout();
            this.panelEx2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.bar3)).EndInit();
            this.bar3.ResumeLayout(false);
            this.panelDockContainer2.ResumeLayout(false);
            this.panelDockContainer2.PerformLayout();
            this.dockSite7.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.bar1)).EndInit();
            this.bar1.ResumeLayout(false);
            this.bar1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.ComponentModel.IContainer components = null;
        private DevComponents.DotNetBar.DotNetBarManager dotNetBarManager1;
        private DevComponents.DotNetBar.DockSite dockSite4;
        private DevComponents.DotNetBar.DockSite dockSite1;
        private DevComponents.DotNetBar.DockSite dockSite2;
        private DevComponents.DotNetBar.DockSite dockSite3;
        private DevComponents.DotNetBar.DockSite dockSite5;
        private DevComponents.DotNetBar.DockSite dockSite6;
        private DevComponents.DotNetBar.DockSite dockSite7;
        private DevComponents.DotNetBar.Bar bar1;
        private DevComponents.DotNetBar.DockSite dockSite8;
        private DevComponents.DotNetBar.DockSite dockSite9;
        private DevComponents.DotNetBar.Bar bar2;
        private DevComponents.DotNetBar.PanelDockContainer panelDockContainer1;
        private DevComponents.DotNetBar.DockContainerItem dockContainerItem1;
        private DevComponents.DotNetBar.DockContainerItem dockContainerItem2;
        private DevComponents.DotNetBar.Controls.ComboBoxEx cboActivity;
        private DevComponents.Editors.ComboItem WalkComboItem;
        private DevComponents.Editors.ComboItem HikeComboItem;
        private DevComponents.Editors.ComboItem RunComboItem;
        private DevComponents.Editors.ComboItem BikeComboItem;
        private DevComponents.Editors.ComboItem OtherComboItem;
        private DevComponents.Editors.ComboItem SwimComboItem;
        private System.Windows.Forms.TreeView tvTrackHeadLap;
        private System.Windows.Forms.Label lblDelID;
        private System.Windows.Forms.Label lblTrackDBID;
        private System.Windows.Forms.TreeView tvTrackHead;
        private DevComponents.DotNetBar.Bar bar4;
        private DevComponents.DotNetBar.PanelDockContainer panelDockContainer3;
        private DevComponents.DotNetBar.DockContainerItem dockContainerItem3;
        private System.Windows.Forms.Label NoteText;
        private DevComponents.DotNetBar.LabelX TrainingNote1;
        private DevComponents.DotNetBar.TabControl tabAltitude;
        private DevComponents.DotNetBar.TabControlPanel tabControlPanel8;
        private DevComponents.DotNetBar.TabItem tabAlti;
        private DevComponents.DotNetBar.TabControlPanel tabControlPanel11;
        private DevComponents.DotNetBar.Controls.DataGridViewX dataGridViewX5;
        private DevComponents.DotNetBar.TabControlPanel tabControlPanel12;
        private DevComponents.DotNetBar.TabControlPanel tabControlPanel15;
        private DevComponents.DotNetBar.CheckBoxItem checkBoxItem1;
        private DevComponents.DotNetBar.CheckBoxItem checkBoxItem2;
        private DevComponents.DotNetBar.CheckBoxItem checkBoxItem3;
        private DevComponents.DotNetBar.CheckBoxItem checkBoxItem4;
        private DevComponents.DotNetBar.CheckBoxItem checkBoxItem5;
        private DevComponents.Editors.ComboItem comboItem1;
        private DevComponents.Editors.ComboItem comboItem2;
        private DevComponents.DotNetBar.CheckBoxItem CurveAlti;
        private DevComponents.DotNetBar.CheckBoxItem CurveSpd;
        private DevComponents.DotNetBar.ComboBoxItem CurveDatumSelect;
        private DevComponents.DotNetBar.CheckBoxItem CurveHR;
        private DevComponents.DotNetBar.CheckBoxItem CurveRPM;
        private DevComponents.DotNetBar.CheckBoxItem CurvePower;
        private DevComponents.DotNetBar.CheckBoxItem CurveSmooth;
        /// <summary>
        /// Hidden; holds the text of the curve last drawn through CurveSetting.
        /// </summary>
        private System.Windows.Forms.Label lblCruve;
        private DevComponents.DotNetBar.PanelEx panelEx2;
        private DevComponents.Editors.ComboItem Time_B;
        private DevComponents.Editors.ComboItem Dist_B;
        private System.Windows.Forms.ImageList imageList1;
        private DevComponents.DotNetBar.Bar bar3;
        private DevComponents.DotNetBar.PanelDockContainer panelDockContainer2;
        private System.Windows.Forms.TextBox textBoxNotes;
        private DevComponents.DotNetBar.DockContainerItem dockContainerItem5;
        private DevComponents.DotNetBar.DockContainerItem dockContainerItem4;
        /// <summary>
        /// The single chart control; each rebuild replaces its GraphPane.
        /// </summary>
        private ZedGraph.ZedGraphControl wgAltitude;
        private System.Windows.Forms.Label lblUnit;
        private CodersLab.Windows.Controls.TreeView TrainingtreeView;
        private DevComponents.DotNetBar.CheckBoxItem CurvePace;
    }
}
