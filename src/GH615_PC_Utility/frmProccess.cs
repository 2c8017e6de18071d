/*
 * Runs one long device or database job in a small modal progress window and closes the window when
 * the job ends. The shared mode string clsTrackFile.strMode chooses the job: Load sets the label
 * and timer intervals, and Shown starts the work. Some modes only animate the bar with timer1.
 * Others start a worker thread that advances the proc counter and finally sets closeform, which
 * timProc reads every 200 ms to move the bar and close the window. In the marquee modes, timer3
 * waits for strMode to change to a done value. Worker threads report their outcome through
 * DialogResult and the procFull and closeform fields, and FormClosed stops the timers and resets
 * proc and closeform.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO.Ports;
using System.Text;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using Microsoft.Win32;
using System.Threading;
using System.Globalization;


namespace GH615_PC_Utility
{
    /// <summary>
    /// The fields below are written by worker threads and read by the timer handlers on the UI
    /// thread; proc, procFull and closeform are the only channel between the two sides.
    /// </summary>
    public class frmProccess : Office2007Form
    {
        /// <summary>
        /// Lap rows sent in one upload packet: sendTrackFile counts session0 with it and the lap
        /// loops slice dtTrackLap by it.
        /// </summary>
        private const int MAX_COMM_TRAINLAP = 56;
        /// <summary>
        /// Point rows in one upload packet for models other than 1000/580P/580B, which use 63
        /// instead; sendTrackFile and the point loops must slice by the same size.
        /// </summary>
        private const int MAX_COMM_POINT = 73;
        private DevComponents.DotNetBar.PanelEx panelEx1;
        private DevComponents.DotNetBar.Controls.GroupPanel procGp;
        private DevComponents.DotNetBar.Controls.ProgressBarX progressBarX1;
        private DevComponents.DotNetBar.LabelX proclbl;
        /// <summary>
        /// timer1 raises the bar by 2 on each tick and closes the window at Maximum; its interval
        /// is 50 ms from InitializeComponent unless Load or Shown change it.
        /// </summary>
        private System.Windows.Forms.Timer timer1;
        /// <summary>
        /// timer2 has the same tick logic as timer1 but, unlike timer1_Tick, never disables itself
        /// before closing.
        /// </summary>
        private System.Windows.Forms.Timer timer2;
        private DevComponents.DotNetBar.ButtonX btnClose;
        /// <summary>
        /// timProc ticks every 200 ms and copies proc into the bar until a worker sets closeform.
        /// </summary>
        private System.Windows.Forms.Timer timProc;
        /// <summary>
        /// timer3 ticks every 500 ms in the marquee modes and waits for strMode to reach a done
        /// value or for its 240-tick limit.
        /// </summary>
        private System.Windows.Forms.Timer timer3;
        /// <summary>
        /// Progress counter that workers raise step by step and set to progressBarX1.Maximum to
        /// mark the end; timProc_Tick shows it as the bar value.
        /// </summary>
        private int proc = 0;
        /// <summary>
        /// Number of lap packets, computed by sendTrackFile; the default of 1 means a single packet
        /// holding all laps.
        /// </summary>
        private int session0 = 1;
        /// <summary>
        /// Size of the last, partial lap packet, or 0 when the lap count fits exactly or fits in
        /// one packet; with 120 laps, session0 is 3 and lastSession0 is 8.
        /// </summary>
        private int lastSession0 = 0;
        /// <summary>
        /// Number of point (or, for the 625, record) packets, computed by sendTrackFile; the
        /// default of 1 means one packet.
        /// </summary>
        private int session1 = 1;
        /// <summary>
        /// Size of the last, partial point packet, or 0; with 200 points at 73 each, session1 is 3
        /// and lastSession1 is 54.
        /// </summary>
        private int lastSession1 = 0;
        /// <summary>
        /// Set by a worker when it stops for any reason; timProc_Tick closes the window on its next
        /// tick after seeing it.
        /// </summary>
        private bool closeform = false;
        /// <summary>
        /// Counts timer3 ticks; at 500 ms a tick, 240 ticks are about two minutes.
        /// </summary>
        short tempCount = 0;
        /// <summary>
        /// Set when the work is done; every tick handler then jumps the bar to 100%, except in the
        /// saveTrackInDB and saveTrackInDBDone modes.
        /// </summary>
        bool procFull = false;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The controls must exist before SetUICulture writes their text, so InitializeComponent
        /// has to run first.
        /// </summary>
        public frmProccess()
        {
            InitializeComponent();
            SetUICulture();//Multi-language module
        }

        #region ------------ Multi-language module ------------
        /// <summary>
        /// Reads the button, group and window captions from the resource manager clsDB.rm for the
        /// current culture, and gives the zh-CHT culture a slightly larger Arial font.
        /// </summary>
        public void SetUICulture()
        {
            try
            {
                btnClose.Text = clsDB.rm.GetString("btnClose.Text");
                procGp.Text = clsDB.rm.GetString("procGp.Text");
                this.Text = clsDB.rm.GetString("procthis.Text");
                // Only the button and the group panel get the 9.25 pt font; the label keeps the 9
                // pt font set in InitializeComponent.
                if (clsDB.CultureInfo == "zh-CHT")
                {
                    Font font2 = new Font("Arial", 9.25f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
                    btnClose.Font = font2;
                    procGp.Font = font2;
                }
            }
            catch
            {
                // Any failure while loading texts shows a warning whose "+" placeholder is
                // replaced with the culture name, so the user sees which culture failed; the
                // window still opens with its designer texts.
                MessageBoxEx.Show(clsDB.rm.GetString("msgSetUICulture").Replace("+", clsDB.CultureInfo), clsDB.msgHead, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        #endregion ------------ Multi-language module ------------

        /// <summary>
        /// Load only prepares the label and timers for the mode; the work itself starts in
        /// frmProccess_Shown, which runs after Load once the window is visible.
        /// </summary>
        private void frmProccess_Load(object sender, EventArgs e)
        {
            if (clsTrackFile.strMode == "TrackSave")
            {
                proclbl.Text = clsDB.rm.GetString("msgProclblLoad");//Writing the training data，please wait...
                // A 2000 ms interval makes the time-driven bar fill slowly, because timer1 adds
                // only 2 on each tick.
                timer1.Interval = 2000;

            }
            else if (clsTrackFile.strMode == "update")
            {
                proclbl.Text = clsDB.rm.GetString("msgProclblLoad1");//Updating the RUNNING CENTER calibrated data, please wait...
                timer1.Interval = 2000;
            }

            else if (clsTrackFile.strMode == "TrackFile")
            {
                // For TrackFile, timProc is enabled here, before Shown calls getTrackFile and
                // starts the worker thread, so the bar follows proc from the first tick.
                timProc.Enabled = true;
                proclbl.Text = clsDB.rm.GetString("msgProclblLoad2");//Downloading the training data , please wait...
            }

            else if (clsTrackFile.strMode == "AutoCheck")
                proclbl.Text = clsDB.rm.GetString("msgProclblLoad3");//Detecting the USB PORT of the receiver, please wait...

            else if (clsTrackFile.strMode == "trackUpload" || clsTrackFile.strMode == "trackUploadDB" || clsTrackFile.strMode == "trackUploadAct")
            {
                // Upload modes also start polling here; the worker thread is started later by
                // sendTrackFile from Shown.
                timProc.Enabled = true;
                proclbl.Text = clsDB.rm.GetString("msgProclblLoad4");//Translating the training data, please wait...

            }
            else if (clsTrackFile.strMode == "saveTrackInDB" || clsTrackFile.strMode == "saveTrackInDBDone" || clsTrackFile.strMode == "saveTrackInDBAct")
                proclbl.Text = clsDB.rm.GetString("msgProclblLoad5");//Data writing in process , please wait...

            else if (clsTrackFile.strMode == "saveTrackInDBAct1")
            {
                proclbl.Text = clsDB.rm.GetString("msgProclblLoad8");//Translating the database, please wait...
                // The mode is rewritten to saveTrackInDBAct so that Shown falls into the marquee
                // branch; in timer3_Tick that mode is also exempt from the 240-tick time limit.
                clsTrackFile.strMode = "saveTrackInDBAct";                
            }

            else if (clsTrackFile.strMode == "wayUpload")
                proclbl.Text = clsDB.rm.GetString("msgProclblLoad6").Replace("+", clsSendData.dtWayPoints.Rows.Count.ToString());//"Waypoint navigation upload.../"

            else if (clsTrackFile.strMode == "delAllTrack")
                proclbl.Text = clsDB.rm.GetString("msgProclblLoad7");//Data clearing is being processed, please wait - will close after 10 sec without feedback...

            else if (clsTrackFile.strMode == "routeUpload")
                proclbl.Text = clsDB.rm.GetString("msgProclblLoad9");//Route uploading in process , please wait...

            else if (clsTrackFile.strMode == "searchRecord")
                proclbl.Text = "Search Training Data...";

            // The bar starts at 1 so that it shows some movement; branches that set their own
            // Minimum and Maximum later overwrite it.
            progressBarX1.Value = 1;
        }

        /// <summary>
        /// Starts the work for the mode set by the caller. WayPoints, TrackSave, update, sysInfo,
        /// TrackHead, sysInfoUpdate and delAllTrack only run timer1, which closes the window once
        /// the bar is full. Download, upload, waypoint and route modes start worker threads that
        /// timProc follows. AutoCheck runs on the UI thread, and the save and search modes show a
        /// marquee watched by timer3.
        /// </summary>
        private void frmProccess_Shown(object sender, EventArgs e)
        {
            if (clsTrackFile.strMode == "TrackFile")
            {
                getTrackFile();
                            
            }
            else if (clsTrackFile.strMode == "WayPoints")
            {
                // The label text is set here, not in Load, because Load has no branch for
                // WayPoints.
                proclbl.Text = clsDB.rm.GetString("msgProclblShow");//Detecting the changed TRACK data , please wait...
                timer1.Enabled = true;
            }
            else if (clsTrackFile.strMode == "TrackSave")
                timer1.Enabled = true;
            else if (clsTrackFile.strMode == "update")
                timer1.Enabled = true;
            else if (clsTrackFile.strMode == "sysInfo")
            {
                proclbl.Text = clsDB.rm.GetString("msgProclblShow1");//Reading the receiver information , please wait...
                timer1.Enabled = true;
            }
            else if (clsTrackFile.strMode == "AutoCheck")
            {
                // autoDetect runs on the UI thread, so the window waits for it; afterwards the bar
                // is forced full and the Close button is shown, and the user closes the window.
                autoDetect();
                procGp.Text = "";
                progressBarX1.Value = progressBarX1.Maximum;
                progressBarX1.Text = "100%";
                btnClose.Visible = true;

            }
            else if (clsTrackFile.strMode == "TrackHead")
            {
                proclbl.Text = clsDB.rm.GetString("msgProclblShow2");//Volume training data  , please wait...
                timer1.Enabled = true;
            }
            else if (clsTrackFile.strMode == "wayUpload")
            {
                timProc.Enabled = true;
                wayUpload();

            }
            else if (clsTrackFile.strMode == "sysInfoUpdate")
            {
                proclbl.Text = clsDB.rm.GetString("msgProclblShow3");//setting the receiver information updates , please wait...
                timer1.Enabled = true;
            }
            else if (clsTrackFile.strMode == "trackUpload" || clsTrackFile.strMode == "trackUploadDB" || clsTrackFile.strMode == "trackUploadAct")
            {
                proclbl.Text = clsDB.rm.GetString("msgProclblLoad4");//Translating the training data, please wait...
                sendTrackFile();

            }
            else if (clsTrackFile.strMode == "delAllTrack")
            {
                // The 625XT gets twice the interval, so its time-driven bar takes twice as long to
                // fill as on other models.
                if (clsDB.divLgnName625XT)
                    timer1.Interval = 600;
                else
                    timer1.Interval = 300;
                timer1.Enabled = true;
            }

            else if (clsTrackFile.strMode == "routeUpload")
            {
                timProc.Enabled = true;
                routeUpload();
            }

            else if (clsTrackFile.strMode == "saveTrackInDB" || clsTrackFile.strMode == "saveTrackInDBDone" ||
                clsTrackFile.strMode == "saveTrackInDBAct" || clsTrackFile.strMode == "searchRecord")
            {
                // These modes have no count to show, so the bar switches to marquee; another part
                // of the program ends the wait by changing strMode, which timer3_Tick polls.
                progressBarX1.ProgressType = DevComponents.DotNetBar.eProgressItemType.Marquee;
                progressBarX1.Text = "";
                timer3.Enabled = true;
            }         
                                  
        }

        #region ------------Download training data ------------
        /// <summary>
        /// Downloads every record listed in clsTrackFile.dtTrackHead on a worker thread chosen by
        /// model, after preparing the grid and lap tables; with no header rows the window closes at
        /// once.
        /// </summary>
        public void getTrackFile()
        {
            int totalHeads = clsTrackFile.dtTrackHead.Rows.Count;
            if (totalHeads > 0)
            {
                clsTrackFile track = new clsTrackFile();
                track.trackFileGrid();
                track.dtTrackLapInt();

                progressBarX1.Minimum = 0;
                // The worker starts proc at 1 and adds one for each record and one for each valid
                // packet, so the Maximum is the expected packet count MaxCount plus one step per
                // record.
                progressBarX1.Maximum = clsTrackFile.MaxCount + totalHeads;
                ThreadStart threadStartDelegate;
                
                // The first model flag that is true picks the thread: 1000/580P/580B use
                // trackDownThread, 505 uses trackDownThread2, 625 uses trackDownThread3, and all
                // other models use trackDownThread4.
                if (clsDB.divLgnName1000 || clsDB.divLgnName580P || clsDB.divLgnName580B)
                    threadStartDelegate = new ThreadStart(trackDownThread);
                else if (clsDB.divLgnName505)
                    threadStartDelegate = new ThreadStart(trackDownThread2);
                else if (clsDB.divLgnName625)
                    threadStartDelegate = new ThreadStart(trackDownThread3);
                else
                    threadStartDelegate = new ThreadStart(trackDownThread4);
                
                Thread myThread = new Thread(threadStartDelegate);
                myThread.Start();
            }
            else
                this.Close();
        }

        /// <summary>
        /// Download loop for 1000/580P/580B. For each header row it puts the record index into the
        /// request, sends it, and then reads replies until clsCheckSum reports the last one. A
        /// valid reply is parsed with trackLapFileParse2 and followed by trainComm2, an invalid one
        /// is answered with trainComm3. Each finished record is saved with SaveToFile(x).
        /// DialogResult is OK only when every record was handled.
        /// </summary>
        private void trackDownThread()
        {
            System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo(clsDB.CultureInfo);
            proc = 1;
            clsBackend clsBK = new clsBackend();
            clsTrackFile track = new clsTrackFile();
            NEWclsDB sb = new NEWclsDB();
            // Resets the NEWclsDB track tables; the header rows still come from
            // clsTrackFile.dtTrackHead, read on the next line.
            sb.dtTrackHeadInt();
            int totalHeads = clsTrackFile.dtTrackHead.Rows.Count;

            // Bytes 6 and 7 receive the record index and byte 8 the checksum for each record, so
            // one array is reused for all records.
            byte[] trainComm1 = new byte[] { 0x02, 0x00, 0x05, 0x80, 0x01, 0x00, 0x00, 0x00, 0x84 };
            //idx 4 : 1第0 2第1 3第2
            //FenroRen: Download training data (the latest one)
            byte[] trainComm2 = new byte[] { 0x02, 0x00, 0x01, 0x81, 0x80 };
            //繼續讀取訓練資料(依TI指令及對應的index送出指令)
            byte[] trainComm3 = new byte[] { 0x02, 0x00, 0x01, 0x82, 0x83 };
            //結束讀取訓練資料

            int x;
            for (x = 0; x < totalHeads; x++)
            {
                // The per-record tables are emptied first so that SaveToFile(x) writes only the
                // record being downloaded now.
                NEWclsDB.dtTrackHead.Rows.Clear();
                NEWclsDB.dtTrackLapHeads.Clear();
                NEWclsDB.dtTrackPoints.Clear();
                proc += 1;
                // The record index is the third comma-separated field of the row's first column; a
                // cell "a,b,12" gives ti = 12, and the field must be integer text for
                // Convert.ToInt32.
                int ti = Convert.ToInt32(clsTrackFile.dtTrackHead.Rows[x][0].ToString().Split(',')[2]);
                bool isFirst = true;

                // IntToBytesIndex splits ti into the two index bytes; here the first out parameter
                // goes to byte 6, whereas trackDownThread4 passes them in the other order.
                clsSendData.IntToBytesIndex(ti, out trainComm1[6], out trainComm1[7]);
                int tot = 0;
                // The checksum is the XOR of bytes 1 to 7, leaving out byte 0 and the checksum
                // slot; with both index bytes at 0 it is 0x00^0x05^0x80^0x01 = 0x84, the value
                // already in the template.
                for (int i = 1; i < (trainComm1.Length - 1); i++)
                    tot = tot ^ trainComm1[i];
                trainComm1[8] = (byte)tot;
                // A failed send ends the whole download with DialogResult No; break leaves x below
                // totalHeads, so the OK check after the loop fails.
                if (!clsBK.ComSend(trainComm1, 251))
                {
                    // Setting proc to Maximum together with closeform makes timProc close the
                    // window on its next tick.
                    proc = progressBarX1.Maximum;
                    closeform = true;
                    this.DialogResult = DialogResult.No;
                    break;
                }

                bool _isFinish = false;
                // IsValidTrain checks the reply just received and reports through _isFinish
                // whether it was the last one.
                bool _isValid = clsCheckSum.IsValidTrain(out _isFinish);
                // The first reply can leave strMode at "fail"; the user is warned from this worker
                // thread and the download stops with DialogResult No.
                if (clsTrackFile.strMode == "fail")
                {
                    MessageBoxEx.Show(clsDB.rm.GetString("msgclsBackend"), clsDB.msgHead,MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    proc = progressBarX1.Maximum;
                    closeform = true;
                    this.DialogResult = DialogResult.No;
                    break;
                }
                // Each pass answers one reply: after a valid reply it parses the packet and asks
                // for the next, after an invalid reply it sends trainComm3. trainComm2 and
                // trainComm3 are fixed and already end in the XOR of their bytes 1 to 3
                // (0x00^0x01^0x81 = 0x80).
                while (!_isFinish)
                {
                    if (_isValid)
                    {
                        proc += 1;
                        track.trackLapFileParse2(ti, x);
                        isFirst = false;
                        if (!clsBK.ComSend(trainComm2, 251))
                        {
                            proc = progressBarX1.Maximum;
                            closeform = true;
                            // Setting x to totalHeads also ends the outer for loop: its x++ makes
                            // x equal to totalHeads + 1, so the check after the loop fails and
                            // DialogResult stays No.
                            x = totalHeads;
                            this.DialogResult = DialogResult.No;
                            break;
                        }
                    }
                    else
                    {
                        if (!clsBK.ComSend(trainComm3, 251))
                        {
                            proc = progressBarX1.Maximum;
                            closeform = true;
                            x = totalHeads;
                            this.DialogResult = DialogResult.No;
                            break;
                        }
                    }

                    _isValid = clsCheckSum.IsValidTrain(out _isFinish);
                }
                // A record is saved only when no failure occurred; zenvatogh505 is cleared before
                // each save so that tables from the previous record are not carried over.
                if (!closeform)
                {
                    clsTrackFile.zenvatogh505.Tables.Clear();

                    NEWclsDB db = new NEWclsDB();
                    db.SaveToFile(x);
                }
            }
            // A normal run leaves x equal to totalHeads, which is the only case in which the
            // result is OK.
            if (x == totalHeads)
                this.DialogResult = DialogResult.OK;
            // Completion flags are set on every exit from the loop, including failures, so that
            // timProc always closes the window.
            procFull = true;
            proc = progressBarX1.Maximum;
            closeform = true;
        }


        /// <summary>
        /// Download loop for the 505; it follows trackDownThread step by step but parses each valid
        /// packet with trackLapFileParse(ti, x).
        /// </summary>
        private void trackDownThread2()
        {
            System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo(clsDB.CultureInfo);
            proc = 1;
            clsBackend clsBK = new clsBackend();
            clsTrackFile track = new clsTrackFile();
            NEWclsDB sb = new NEWclsDB();
            sb.dtTrackHeadInt();
            int totalHeads = clsTrackFile.dtTrackHead.Rows.Count;

            // Same request template as trackDownThread; the index goes to bytes 6 and 7 and the
            // XOR checksum to byte 8.
            byte[] trainComm1 = new byte[] { 0x02, 0x00, 0x05, 0x80, 0x01, 0x00, 0x00, 0x00, 0x84 };
            //idx 4 : 1第0 2第1 3第2
            //FenroRen: Download training data (the latest one)
            byte[] trainComm2 = new byte[] { 0x02, 0x00, 0x01, 0x81, 0x80 };
            //繼續讀取訓練資料(依TI指令及對應的index送出指令)
            byte[] trainComm3 = new byte[] { 0x02, 0x00, 0x01, 0x82, 0x83 };
            //結束讀取訓練資料

            int x;
            for (x = 0; x < totalHeads; x++)
            {
                NEWclsDB.dtTrackHead.Rows.Clear();
                NEWclsDB.dtTrackLapHeads.Clear();
                NEWclsDB.dtTrackPoints.Clear();
                proc += 1;
                int ti = Convert.ToInt32(clsTrackFile.dtTrackHead.Rows[x][0].ToString().Split(',')[2]);
                bool isFirst = true;

                clsSendData.IntToBytesIndex(ti, out trainComm1[6], out trainComm1[7]);
                int tot = 0;
                for (int i = 1; i < (trainComm1.Length - 1); i++)
                    tot = tot ^ trainComm1[i];
                trainComm1[8] = (byte)tot;
                if (!clsBK.ComSend(trainComm1, 251))
                {
                    proc = progressBarX1.Maximum;
                    closeform = true;
                    this.DialogResult = DialogResult.No;
                    break;
                }

                bool _isFinish = false;
                bool _isValid = clsCheckSum.IsValidTrain(out _isFinish);
                if (clsTrackFile.strMode == "fail")
                {
                    MessageBoxEx.Show(clsDB.rm.GetString("msgclsBackend"), clsDB.msgHead, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    proc = progressBarX1.Maximum;
                    closeform = true;
                    this.DialogResult = DialogResult.No;
                    break;
                }
                while (!_isFinish)
                {
                    if (_isValid)
                    {
                        proc += 1;
                        // The record position x is passed to the parser instead of the isFirst
                        // flag used by the 625 variant.
                        track.trackLapFileParse(ti, x);
                        isFirst = false;
                        if (!clsBK.ComSend(trainComm2, 251))
                        {
                            proc = progressBarX1.Maximum;
                            closeform = true;
                            // As in trackDownThread, x is set to totalHeads so that the outer loop
                            // ends and the final OK check fails.
                            x = totalHeads;
                            this.DialogResult = DialogResult.No;
                            break;
                        }
                    }
                    else
                    {
                        if (!clsBK.ComSend(trainComm3, 251))
                        {
                            proc = progressBarX1.Maximum;
                            closeform = true;
                            x = totalHeads;
                            this.DialogResult = DialogResult.No;
                            break;
                        }
                    }

                    _isValid = clsCheckSum.IsValidTrain(out _isFinish);
                }
                // The 505 tables in zenvatogh505 are cleared before each record is saved.
                if (!closeform)
                {
                    clsTrackFile.zenvatogh505.Tables.Clear();

                    NEWclsDB db = new NEWclsDB();
                    db.SaveToFile(x);
                }
            }
            if (x == totalHeads)
                this.DialogResult = DialogResult.OK;
            procFull = true;
            proc = progressBarX1.Maximum;
            closeform = true;
        }

        /// <summary>
        /// Download thread for the 625 model. It uses dtTrackHeadInt1, a different request template
        /// and trackLapFileParse(ti, isFirst). It clears zenvatogh625 after each record.
        /// </summary>
        private void trackDownThread3()
        {
            System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo(clsDB.CultureInfo);
            proc = 1;
            clsBackend clsBK = new clsBackend();
            clsTrackFile track = new clsTrackFile();
            NEWclsDB sb = new NEWclsDB();
            // dtTrackHeadInt1 resets the tables here, where the other download loops call
            // dtTrackHeadInt.
            sb.dtTrackHeadInt1();
            int totalHeads = clsTrackFile.dtTrackHead.Rows.Count;

            // Before the index and checksum are written, the XOR of bytes 1 to 7 is still 0x84,
            // the same as in the other template, because 0x01 has only moved from byte 4 to byte
            // 5.
            byte[] trainComm1 = new byte[] { 0x02, 0x00, 0x05, 0x80, 0x00, 0x01, 0x00, 0x00, 0x84 };
            //idx 4 : 1第0 2第1 3第2
            //FenroRen: Download training data (the latest one)
            byte[] trainComm2 = new byte[] { 0x02, 0x00, 0x01, 0x81, 0x80 };
            //繼續讀取訓練資料(依TI指令及對應的index送出指令)
            byte[] trainComm3 = new byte[] { 0x02, 0x00, 0x01, 0x82, 0x83 };
            //結束讀取訓練資料

            int x;
            for (x = 0; x < totalHeads; x++)
            {
                NEWclsDB.dtTrackHead.Rows.Clear();
                NEWclsDB.dtTrackLapHeads.Clear();
                NEWclsDB.dtTrackPoints.Clear();
                proc += 1;
                int ti = Convert.ToInt32(clsTrackFile.dtTrackHead.Rows[x][0].ToString().Split(',')[2]);
                // isFirst is true only for the first valid packet of each record, so the parser
                // can tell the start of a record from the packets that follow it.
                bool isFirst = true;

                clsSendData.IntToBytesIndex(ti, out trainComm1[6], out trainComm1[7]);
                int tot = 0;
                for (int i = 1; i < (trainComm1.Length - 1); i++)
                    tot = tot ^ trainComm1[i];
                trainComm1[8] = (byte)tot;
                if (!clsBK.ComSend(trainComm1, 251))
                {
                    proc = progressBarX1.Maximum;
                    closeform = true;
                    this.DialogResult = DialogResult.No;
                    break;
                }

                bool _isFinish = false;
                bool _isValid = clsCheckSum.IsValidTrain(out _isFinish);
                if (clsTrackFile.strMode == "fail")
                {
                    MessageBoxEx.Show(clsDB.rm.GetString("msgclsBackend"), clsDB.msgHead, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    proc = progressBarX1.Maximum;
                    closeform = true;
                    this.DialogResult = DialogResult.No;
                    break;
                }
                while (!_isFinish)
                {
                    if (_isValid)
                    {
                        proc += 1;
                        // After the first parse isFirst is set to false and stays false until the
                        // next header row resets it.
                        track.trackLapFileParse(ti, isFirst);
                        isFirst = false;
                        if (!clsBK.ComSend(trainComm2, 251))
                        {
                            proc = progressBarX1.Maximum;
                            closeform = true;
                            // A failed send in the middle of a record ends every record, and
                            // DialogResult stays No.
                            x = totalHeads;
                            this.DialogResult = DialogResult.No;
                            break;
                        }
                    }
                    else
                    {
                        if (!clsBK.ComSend(trainComm3, 251))
                        {
                            proc = progressBarX1.Maximum;
                            closeform = true;
                            x = totalHeads;
                            this.DialogResult = DialogResult.No;
                            break;
                        }
                    }

                    _isValid = clsCheckSum.IsValidTrain(out _isFinish);
                }
                if (!closeform)
                {
                    clsTrackFile.zenvatogh625.Tables.Clear();

                    NEWclsDB db = new NEWclsDB();
                    db.SaveToFile(x);
                }
            }
            if (x == totalHeads)
                this.DialogResult = DialogResult.OK;
            procFull = true;
            proc = progressBarX1.Maximum;
            closeform = true;
        }

        /// <summary>
        /// Download loop for models matched by no other flag: the same protocol as trackDownThread,
        /// with the 625 request template, the index bytes in swapped order and the parser
        /// trackLapFileParse3.
        /// </summary>
        private void trackDownThread4()
        {
            System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo(clsDB.CultureInfo);
            proc = 1;
            clsBackend clsBK = new clsBackend();
            clsTrackFile track = new clsTrackFile();
            NEWclsDB sb = new NEWclsDB();
            sb.dtTrackHeadInt();
            int totalHeads = clsTrackFile.dtTrackHead.Rows.Count;

            byte[] trainComm1 = new byte[] { 0x02, 0x00, 0x05, 0x80, 0x00, 0x01, 0x00, 0x00, 0x84 };
            //idx 4 : 1第0 2第1 3第2
            //FenroRen: Download training data (the latest one)
            byte[] trainComm2 = new byte[] { 0x02, 0x00, 0x01, 0x81, 0x80 };
            //繼續讀取訓練資料(依TI指令及對應的index送出指令)
            byte[] trainComm3 = new byte[] { 0x02, 0x00, 0x01, 0x82, 0x83 };
            //結束讀取訓練資料

            int x;
            for (x = 0; x < totalHeads; x++)
            {
                NEWclsDB.dtTrackHead.Rows.Clear();
                NEWclsDB.dtTrackLapHeads.Clear();
                NEWclsDB.dtTrackPoints.Clear();
                proc += 1;
                int ti = Convert.ToInt32(clsTrackFile.dtTrackHead.Rows[x][0].ToString().Split(',')[2]);
                bool isFirst = true;

                // The out parameters are swapped compared with the other loops, so the two index
                // bytes go into 7 and 6 in reverse order; the checksum is still taken over bytes 1
                // to 7.
                clsSendData.IntToBytesIndex(ti, out trainComm1[7], out trainComm1[6]);
                int tot = 0;
                for (int i = 1; i < (trainComm1.Length - 1); i++)
                    tot = tot ^ trainComm1[i];
                trainComm1[8] = (byte)tot;
                if (!clsBK.ComSend(trainComm1, 251))
                {
                    proc = progressBarX1.Maximum;
                    closeform = true;
                    this.DialogResult = DialogResult.No;
                    break;
                }

                bool _isFinish = false;
                bool _isValid = clsCheckSum.IsValidTrain(out _isFinish);
                if (clsTrackFile.strMode == "fail")
                {
                    MessageBoxEx.Show(clsDB.rm.GetString("msgclsBackend"), clsDB.msgHead, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    proc = progressBarX1.Maximum;
                    closeform = true;
                    this.DialogResult = DialogResult.No;
                    break;
                }
                while (!_isFinish)
                {
                    if (_isValid)
                    {
                        proc += 1;
                        // Each valid packet is parsed with trackLapFileParse3 and the record
                        // position x.
                        track.trackLapFileParse3(ti, x);
                        isFirst = false;
                        if (!clsBK.ComSend(trainComm2, 251))
                        {
                            proc = progressBarX1.Maximum;
                            closeform = true;
                            x = totalHeads;
                            this.DialogResult = DialogResult.No;
                            break;
                        }
                    }
                    else
                    {
                        if (!clsBK.ComSend(trainComm3, 251))
                        {
                            proc = progressBarX1.Maximum;
                            closeform = true;
                            x = totalHeads;
                            this.DialogResult = DialogResult.No;
                            break;
                        }
                    }

                    _isValid = clsCheckSum.IsValidTrain(out _isFinish);
                }
                if (!closeform)
                {
                    // Clears zenvatogh505 before the save, as in the 505 loop.
                    clsTrackFile.zenvatogh505.Tables.Clear();

                    NEWclsDB db = new NEWclsDB();
                    db.SaveToFile(x);
                }
            }
            if (x == totalHeads)
                this.DialogResult = DialogResult.OK;
            procFull = true;
            proc = progressBarX1.Maximum;
            closeform = true;
        }
        #endregion ------------Download training data ------------

        #region ------------ Transfer training data ------------

        /// <summary>
        /// Counts how many packets an upload needs, sets the bar range and starts the upload thread
        /// for the mode. For models other than the 625 it counts lap packets of 56 and point
        /// packets of 73 (63 for 1000/580P/580B), and the bar covers both. For the 625 it counts
        /// activity records in packets of 136. With no points or records to send the window closes
        /// at once.
        /// </summary>
        public void sendTrackFile()
        {
            int totalLap, totalPoint, g, l;
            int maxPointTrans;

            if (!clsDB.divLgnName625)
            {
                totalLap = clsTrackFile.dtTrackLap.Rows.Count;
                totalPoint = clsTrackFile.dtTrackFile.Rows.Count;
                // With no laps this block is skipped, so session0 and lastSession0 keep their
                // field values.
                if (totalLap > 0)
                {
                    g = 1; l = 0;
                    // Worked example: 120 laps give g = 120 / 56 = 2 and l = 120 - 112 = 8, so
                    // there are 3 packets of 56, 56 and 8 laps; 112 laps give 2 full packets and l
                    // = 0.
                    if (totalLap > MAX_COMM_TRAINLAP)
                    {
                        g = totalLap / MAX_COMM_TRAINLAP;
                        l = totalLap - (MAX_COMM_TRAINLAP * g);
                        if (l > 0) g += 1;
                    }
                    progressBarX1.Minimum = 0;
                    progressBarX1.Maximum = g;
                    session0 = g; lastSession0 = l;
                }

                if (totalPoint > 0)
                {
                    g = 1; l = 0;//g = #grabs, l = left
                    // The 63-point packet size here must match the one used by the point loop of
                    // the upload thread.
                    if (clsDB.divLgnName1000 || clsDB.divLgnName580P || clsDB.divLgnName580B)
                        maxPointTrans = 63;
                    else
                        maxPointTrans = MAX_COMM_POINT;
                    // Worked example: 200 points at 73 give g = 2 and l = 54, so g becomes 3; at
                    // 63 they give g = 3, l = 11 and 4 packets.
                    if (totalPoint > maxPointTrans)
                    {
                        g = totalPoint / maxPointTrans;
                        l = totalPoint - (maxPointTrans * g);
                        if (l > 0) g += 1;
                    }
                    progressBarX1.Minimum = 0;
                    // The point packets are added to the lap packets already in Maximum, so that
                    // the bar covers both phases.
                    progressBarX1.Maximum += g;
                    session1 = g; lastSession1 = l;

                    ThreadStart threadStartDelegate;
                    // trackUploadDB uses the 505 thread for the 505 and 625XT and the 580 thread
                    // for all other models; trackUploadAct and the remaining upload modes get
                    // their own threads.
                    if (clsTrackFile.strMode == "trackUploadDB")
                    {
                        if (clsDB.divLgnName505 || clsDB.divLgnName625XT)
                            threadStartDelegate = new ThreadStart(trackupDBThread505);
                        else
                            threadStartDelegate = new ThreadStart(trackupDBThread580);
                    }
                    else if (clsTrackFile.strMode == "trackUploadAct")
                        threadStartDelegate = new ThreadStart(trackupActThread2);
                    else
                        threadStartDelegate = new ThreadStart(trackupThread3);
                    Thread myThread = new Thread(threadStartDelegate);
                    myThread.Start();
                }
                else
                {
                    // With no point rows nothing is uploaded, even when lap rows exist.
                    this.Close();
                }
            }
            else
            {
                // The 625 path counts rows of clsTrackFile.dsActDetails instead of lap and point
                // tables.
                int totalRecords = clsTrackFile.dsActDetails.Rows.Count;
                if (totalRecords > 0)
                {
                    g = 1; l = 0;//g = #grabs, l = left
                    // Worked example: 300 records give g = 2 and l = 300 - 272 = 28, so there are
                    // 3 packets of 136, 136 and 28.
                    if (totalRecords > 136)
                    {
                        g = totalRecords / 136;
                        l = totalRecords - (136 * g);
                        if (l > 0) g += 1;
                    }
                    progressBarX1.Minimum = 0;
                    progressBarX1.Maximum = g;
                    session1 = g; lastSession1 = l;

                    ThreadStart threadStartDelegate;
                    if (clsTrackFile.strMode == "trackUploadDB")
                        threadStartDelegate = new ThreadStart(trackupDBThread625);
                    else if (clsTrackFile.strMode == "trackUploadAct")
                        threadStartDelegate = new ThreadStart(trackupActThread2);
                    else
                        threadStartDelegate = new ThreadStart(trackupThread2);
                    Thread myThread = new Thread(threadStartDelegate);
                    myThread.Start();
                }
                else
                {
                    this.Close();
                }
            }
        }



        /// <summary>
        /// Uploads the activity records of dsActDetails in packets of 136 without a header packet;
        /// each packet is built by trackPointsUpload and sent with ComSend, and the reply is read
        /// from strMode.
        /// </summary>
        private void trackupThread()
        {
            System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo(clsDB.CultureInfo);
            clsBackend clsBK = new clsBackend();
            clsTrackFile track = new clsTrackFile();
            int cntrPoint = clsTrackFile.dsActDetails.Rows.Count;
            // One start time is taken once and passed to every packet builder, so all packets of
            // this upload get the same value.
            DateTime activityStart = DateTime.Now;

            int mx, cntrPointFrom;
            for (int ss = 0; ss < session1; ss++)
            {
                // proc reports the packet about to be sent and is raised to ss + 1 after the
                // packet is sent, so the bar ends at session1.
                proc = ss;
                mx = 136;
                // (session1 - (session1 - ss)) is just ss, so a packet starts at ss * 136; with
                // session1 = 3 and lastSession1 = 28 the ranges are 0–136, 136–272 and 272–300.
                cntrPointFrom = (session1 - (session1 - ss)) * 136;

                // A single packet takes every row; otherwise the last packet ends after
                // lastSession1 rows, and all others end at the next multiple of 136.
                if (session1 == 1)
                    mx = cntrPoint;
                else if (lastSession1 != 0 && session1 == (ss + 1))
                    mx = cntrPointFrom + lastSession1;
                else
                    mx = 136 * (ss + 1);

                if (track.trackPointsUpload(cntrPointFrom, mx, activityStart))
                {
                    // The second argument of ComSend is 27 for every upload packet and 251 for
                    // every download request.
                    if (!clsBK.ComSend(clsTrackFile.dataBytes, 27))
                    {
                        proc = progressBarX1.Maximum;
                        closeform = true;
                        break;
                    }
                    // The reply can set strMode to "full", which stops the upload without setting
                    // procFull.
                    if (clsTrackFile.strMode == "full")
                    {
                        proc = progressBarX1.Maximum;
                        closeform = true;
                        break;
                    }
                    // "end" means the receiver ended the transfer; the user is told and the loop
                    // stops with procFull set.
                    if (clsTrackFile.strMode == "end")
                    {
                        proc = progressBarX1.Maximum;
                        procFull = true;
                        MessageBoxEx.Show(clsDB.rm.GetString("msgProcSendTrackFile"), clsDB.msgHead, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        closeform = true;
                        break;
                    }                   
                }
                else
                {
                    proc = progressBarX1.Maximum;
                    closeform = true;
                    break;
                }
                proc = ss + 1;
            }
            // These flags are set on every exit from the loop, so timProc always closes the
            // window.
            procFull = true;
            proc = progressBarX1.Maximum;
            closeform = true;
        }

        /// <summary>
        /// Same 136-record packet loop as trackupThread, but each packet is built with
        /// trackPointsUploadDB; proc is set to ss only after a packet was sent.
        /// </summary>
        private void trackupDBThread()
        {
            System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo(clsDB.CultureInfo);
            clsBackend clsBK = new clsBackend();
            clsTrackFile track = new clsTrackFile();
            int cntrPoint = clsTrackFile.dsActDetails.Rows.Count;
            DateTime activityStart = DateTime.Now;

            int mx, cntrPointFrom;
            for (int ss = 0; ss < session1; ss++)
            {
                mx = 136;
                cntrPointFrom = (session1 - (session1 - ss)) * 136;

                if (session1 == 1)
                    mx = cntrPoint;
                else if (lastSession1 != 0 && session1 == (ss + 1))
                    mx = cntrPointFrom + lastSession1;
                else
                    mx = 136 * (ss + 1);

                // If the builder returns false, nothing is sent and the window closes on timProc's
                // next tick.
                if (track.trackPointsUploadDB(cntrPointFrom, mx, activityStart))
                {
                    if (!clsBK.ComSend(clsTrackFile.dataBytes, 27))
                    {
                        proc = progressBarX1.Maximum;
                        closeform = true;
                        break;
                    }
                    if (clsTrackFile.strMode == "full")
                    {
                        proc = progressBarX1.Maximum;
                        closeform = true;
                        break;
                    }
                    if (clsTrackFile.strMode == "end")
                    {
                        proc = progressBarX1.Maximum;
                        procFull = true;
                        MessageBoxEx.Show(clsDB.rm.GetString("msgProcSendTrackFile"), clsDB.msgHead, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        closeform = true;
                        break;
                    }
                }
                else
                {
                    proc = progressBarX1.Maximum;
                    closeform = true;
                    break;
                }
                proc = ss;
            }
            proc = progressBarX1.Maximum;
            procFull = true;
            closeform = true;
        }

        /// <summary>
        /// Same 136-record packet loop as trackupDBThread, with packets built by
        /// trackPointsUploadAct.
        /// </summary>
        private void trackupActThread()
        {
            System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo(clsDB.CultureInfo);
            clsBackend clsBK = new clsBackend();
            clsTrackFile track = new clsTrackFile();
            int cntrPoint = clsTrackFile.dsActDetails.Rows.Count;
            DateTime activityStart = DateTime.Now;

            int mx, cntrPointFrom;
            for (int ss = 0; ss < session1; ss++)
            {
                mx = 136;
                cntrPointFrom = (session1 - (session1 - ss)) * 136;

                if (session1 == 1)
                    mx = cntrPoint;
                else if (lastSession1 != 0 && session1 == (ss + 1))
                    mx = cntrPointFrom + lastSession1;
                else
                    mx = 136 * (ss + 1);

                // The packet range follows the same rules: ss * 136 up to the next multiple of
                // 136, or up to the remainder for the last packet.
                if (track.trackPointsUploadAct(cntrPointFrom, mx, activityStart))
                {
                    if (!clsBK.ComSend(clsTrackFile.dataBytes, 27))
                    {
                        proc = progressBarX1.Maximum;
                        closeform = true;
                        break;
                    }
                    if (clsTrackFile.strMode == "full")
                    {
                        proc = progressBarX1.Maximum;
                        closeform = true;
                        break;
                    }
                    if (clsTrackFile.strMode == "end")
                    {
                        proc = progressBarX1.Maximum;
                        procFull = true;
                        MessageBoxEx.Show(clsDB.rm.GetString("msgProcSendTrackFile"), clsDB.msgHead, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        closeform = true;
                        break;
                    }
                }
                else
                {
                    proc = progressBarX1.Maximum;
                    closeform = true;
                    break;
                }
                proc = ss;
            }
            proc = progressBarX1.Maximum;
            procFull = true;
            closeform = true;
        }

        /// <summary>
        /// 625 upload for the default upload mode: it sends one packet from trackPointsUpload2Lap
        /// first and then the activity records in packets of 136 built by trackPointsUpload2.
        /// </summary>
        private void trackupThread2()
        {
            System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo(clsDB.CultureInfo);
            clsBackend clsBK = new clsBackend();
            clsTrackFile track = new clsTrackFile();
            int cntrPoint = clsTrackFile.dsActDetails.Rows.Count;
            DateTime activityStart = DateTime.Now;

            // If the lap packet cannot be built, the method goes straight on to the record
            // packets; only a failed send or a "full" or "end" reply returns early.
            if (track.trackPointsUpload2Lap(activityStart))
            {
                if (!clsBK.ComSend(clsTrackFile.dataBytes, 27))
                {
                    proc = progressBarX1.Maximum;
                    closeform = true;
                    // return is used instead of break here because the method has not yet reached
                    // the record loop, and the end flags below would then not be set; closeform
                    // alone is enough for timProc to close the window.
                    return;
                }
                if (clsTrackFile.strMode == "full")
                {
                    proc = progressBarX1.Maximum;
                    closeform = true;
                    return;
                }
                if (clsTrackFile.strMode == "end")
                {
                    proc = progressBarX1.Maximum;
                    procFull = true;
                    MessageBoxEx.Show(clsDB.rm.GetString("msgProcSendTrackFile"), clsDB.msgHead, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    closeform = true;
                    return;
                }
            }

            int mx, cntrPointFrom;
            for (int ss = 0; ss < session1; ss++)
            {
                mx = 136;
                // Record ranges run from ss * 136, as set up by sendTrackFile's 625 branch.
                cntrPointFrom = (session1 - (session1 - ss)) * 136;

                if (session1 == 1)
                    mx = cntrPoint;
                else if (lastSession1 != 0 && session1 == (ss + 1))
                    mx = cntrPointFrom + lastSession1;
                else
                    mx = 136 * (ss + 1);

                // A failure of trackPointsUpload2 stops the loop without a message; the final
                // flags still close the window.
                if (track.trackPointsUpload2(cntrPointFrom, mx, activityStart))
                {
                    if (!clsBK.ComSend(clsTrackFile.dataBytes, 27))
                    {
                        proc = progressBarX1.Maximum;
                        closeform = true;
                        break;
                    }
                    if (clsTrackFile.strMode == "full")
                    {
                        proc = progressBarX1.Maximum;
                        closeform = true;
                        break;
                    }
                    if (clsTrackFile.strMode == "end")
                    {
                        proc = progressBarX1.Maximum;
                        procFull = true;
                        MessageBoxEx.Show(clsDB.rm.GetString("msgProcSendTrackFile"), clsDB.msgHead, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        closeform = true;
                        break;
                    }
                }
                else
                {
                    proc = progressBarX1.Maximum;
                    closeform = true;
                    break;
                }
                proc = ss;
            }
            proc = progressBarX1.Maximum;
            procFull = true;
            closeform = true;
        }


        /// <summary>
        /// Sends the header, then the lap chunks (session0 × 56), then the point chunks (session1 ×
        /// 73, or 63 for the 1000/580P/580B). A header that fails to build closes the form without
        /// sending anything.
        /// </summary>
        private void trackupThread3()
        {
            System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo(clsDB.CultureInfo);
            clsBackend clsBK = new clsBackend();
            clsTrackFile track = new clsTrackFile();
            int totalLap = clsTrackFile.dtTrackLap.Rows.Count;
            int totalPoint = clsTrackFile.dtTrackFile.Rows.Count;
            DateTime activityStart = DateTime.Now;
            int mx, cntrPointFrom;

            // The header is built from the lap and point tables together with the shared start
            // time; only if it is sent and the reply is neither "full" nor "end" does the method
            // go on to the lap packets.
            if (track.trackPointsUploadDB2Hdr(activityStart))
            {
                if (!clsBK.ComSend(clsTrackFile.dataBytes, 27))
                {
                    proc = progressBarX1.Maximum;
                    closeform = true;
                    return;
                }
                if (clsTrackFile.strMode == "full")
                {
                    proc = progressBarX1.Maximum;
                    closeform = true;
                    return;
                }
                if (clsTrackFile.strMode == "end")
                {
                    proc = progressBarX1.Maximum;
                    procFull = true;
                    // Here a receiver "end" is treated as success with DialogResult OK and no
                    // message box, unlike the 136-record loops.
                    this.DialogResult = DialogResult.OK;
                    closeform = true;
                    return;
                }
            }
            else
            {
                closeform = true;
                return;
            }

            // Lap packets follow the same range rules with 56 rows; a packet that cannot be built
            // is skipped and the next one is tried. Failures here use return, so procFull is not
            // set.
            for (int ss = 0; ss < session0; ss++)
            {
                mx = MAX_COMM_TRAINLAP;
                // Worked example: 120 laps give ranges 0–56, 56–112 and 112–120, the last one from
                // lastSession0 = 8.
                cntrPointFrom = (session0 - (session0 - ss)) * MAX_COMM_TRAINLAP;

                if (session0 == 1)
                    mx = totalLap;
                else if (lastSession0 != 0 && session0 == (ss + 1))
                    mx = cntrPointFrom + lastSession0;
                else
                    mx = MAX_COMM_TRAINLAP * (ss + 1);

                if (track.trackPointsUploadDB2Lap(cntrPointFrom, mx))
                {
                    if (!clsBK.ComSend(clsTrackFile.dataBytes, 27))
                    {
                        proc = progressBarX1.Maximum;
                        closeform = true;
                        return;
                    }
                    // A "full" reply during the lap phase closes the window without setting
                    // DialogResult.
                    if (clsTrackFile.strMode == "full")
                    {
                        proc = progressBarX1.Maximum;
                        closeform = true;
                        return;
                    }
                    if (clsTrackFile.strMode == "end")
                    {
                        proc = progressBarX1.Maximum;
                        procFull = true;
                        this.DialogResult = DialogResult.OK;
                        closeform = true;
                        return;
                    }
                }
            }
            // Points are sliced as sendTrackFile counted them: 63 a chunk for the 1000/580P/580B.
            int maxPointTrans = (clsDB.divLgnName1000 || clsDB.divLgnName580P || clsDB.divLgnName580B) ? 63 : MAX_COMM_POINT;
            for (int ss = 0; ss < session1; ss++)
            {
                mx = maxPointTrans;
                // This simplifies to ss * maxPointTrans. For example, with 200 points and 73 a
                // chunk the last chunk is 146 to 146 + 54 = 200.
                cntrPointFrom = (session1 - (session1 - ss)) * maxPointTrans;

                // With a single point packet the end is the full point count, not maxPointTrans.
                if (session1 == 1)
                    mx = totalPoint;
                else if (lastSession1 != 0 && session1 == (ss + 1))
                    mx = cntrPointFrom + lastSession1;
                else
                    mx = maxPointTrans * (ss + 1);

                if (track.trackPointsUploadDB2(cntrPointFrom, mx, activityStart))
                {
                    if (!clsBK.ComSend(clsTrackFile.dataBytes, 27))
                    {
                        proc = progressBarX1.Maximum;
                        closeform = true;
                        break;
                    }
                    if (clsTrackFile.strMode == "full")
                    {
                        proc = progressBarX1.Maximum;
                        closeform = true;
                        break;
                    }
                    if (clsTrackFile.strMode == "end")
                    {
                        proc = progressBarX1.Maximum;
                        procFull = true;
                        this.DialogResult = DialogResult.OK;
                        closeform = true;
                        break;
                    }
                }
                else
                {
                    // A point packet that cannot be built ends the upload with DialogResult No,
                    // unlike the lap loop, which skips such a packet.
                    this.DialogResult = DialogResult.No;
                    proc = progressBarX1.Maximum;
                    closeform = true;
                    break;
                }
                // proc counts only point packets, while the bar's Maximum also includes the lap
                // packets, so the bar fills only part of the way before the final jump to Maximum.
                proc = ss;
            }
            proc = progressBarX1.Maximum;
            procFull = true;
            closeform = true;
        }


        /// <summary>
        /// Database upload used by sendTrackFile for the 505 and 625XT: header, lap packets of 56
        /// and point packets of 73, with "end" treated as success.
        /// </summary>
        private void trackupDBThread505()
        {
            System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo(clsDB.CultureInfo);
            clsBackend clsBK = new clsBackend();
            clsTrackFile track = new clsTrackFile();
            int totalLap = clsTrackFile.dtTrackLap.Rows.Count;
            int totalPoint = clsTrackFile.dtTrackFile.Rows.Count;
            DateTime activityStart = DateTime.Now;
            int mx, cntrPointFrom;

            // The same header builder as trackupThread3; a false result closes the window without
            // sending and without setting DialogResult.
            if (track.trackPointsUploadDB2Hdr(activityStart))
            {
                if (!clsBK.ComSend(clsTrackFile.dataBytes, 27))
                {
                    proc = progressBarX1.Maximum;
                    closeform = true;
                    return;
                }
                if (clsTrackFile.strMode == "full")
                {
                    proc = progressBarX1.Maximum;
                    closeform = true;
                    return;
                }
                if (clsTrackFile.strMode == "end")
                {
                    proc = progressBarX1.Maximum;
                    procFull = true;
                    this.DialogResult = DialogResult.OK;
                    closeform = true;
                    return;
                }
            }
            else
            {
                closeform = true;
                return;
            }

            // Lap packets that fail to build are skipped; send failures and "full" or "end"
            // replies return at once.
            for (int ss = 0; ss < session0; ss++)
            {
                mx = MAX_COMM_TRAINLAP;
                cntrPointFrom = (session0 - (session0 - ss)) * MAX_COMM_TRAINLAP;

                if (session0 == 1)
                    mx = totalLap;
                else if (lastSession0 != 0 && session0 == (ss + 1))
                    mx = cntrPointFrom + lastSession0;
                else
                    mx = MAX_COMM_TRAINLAP * (ss + 1);

                if (track.trackPointsUploadDB2Lap(cntrPointFrom, mx))
                {
                    if (!clsBK.ComSend(clsTrackFile.dataBytes, 27))
                    {
                        proc = progressBarX1.Maximum;
                        closeform = true;
                        return;
                    }
                    if (clsTrackFile.strMode == "full")
                    {
                        proc = progressBarX1.Maximum;
                        closeform = true;
                        return;
                    }
                    if (clsTrackFile.strMode == "end")
                    {
                        proc = progressBarX1.Maximum;
                        procFull = true;
                        this.DialogResult = DialogResult.OK;
                        closeform = true;
                        return;
                    }
                }
            }
            // Points are always sliced in 73-row packets here; sendTrackFile uses the same size
            // unless a 1000/580P/580B flag is set.
            for (int ss = 0; ss < session1; ss++)
            {
                mx = MAX_COMM_POINT;
                // Worked example: 200 points give ranges 0–73, 73–146 and 146–200, the last from
                // lastSession1 = 54.
                cntrPointFrom = (session1 - (session1 - ss)) * MAX_COMM_POINT;

                if (session1 == 1)
                    mx = totalPoint;
                else if (lastSession1 != 0 && session1 == (ss + 1))
                    mx = cntrPointFrom + lastSession1;
                else
                    mx = MAX_COMM_POINT * (ss + 1);

                if (track.trackPointsUploadDB2(cntrPointFrom, mx, activityStart))
                {
                    if (!clsBK.ComSend(clsTrackFile.dataBytes, 27))
                    {
                        proc = progressBarX1.Maximum;
                        closeform = true;
                        break;
                    }
                    if (clsTrackFile.strMode == "full")
                    {
                        proc = progressBarX1.Maximum;
                        closeform = true;
                        break;
                    }
                    if (clsTrackFile.strMode == "end")
                    {
                        proc = progressBarX1.Maximum;
                        procFull = true;
                        this.DialogResult = DialogResult.OK;
                        closeform = true;
                        break;
                    }
                }
                else
                {
                    // A point packet that cannot be built gives DialogResult No.
                    this.DialogResult = DialogResult.No;
                    proc = progressBarX1.Maximum;
                    closeform = true;
                    break;
                }
                proc = ss;
            }
            proc = progressBarX1.Maximum;
            procFull = true;
            closeform = true;
        }

        /// <summary>
        /// Database upload used by sendTrackFile in trackUploadDB mode for models other than the
        /// 505 and 625XT: it uses the Hdr2, Lap2 and DB3 builders and slices points by 63.
        /// </summary>
        private void trackupDBThread580()
        {
            System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo(clsDB.CultureInfo);
            clsBackend clsBK = new clsBackend();
            clsTrackFile track = new clsTrackFile();
            int totalLap = clsTrackFile.dtTrackLap.Rows.Count;
            int totalPoint = clsTrackFile.dtTrackFile.Rows.Count;
            DateTime activityStart = DateTime.Now;
            int mx, cntrPointFrom;

            // This header builder differs from the one in the 505 variant; the reply handling is
            // the same.
            if (track.trackPointsUploadDB2Hdr2(activityStart))
            {
                if (!clsBK.ComSend(clsTrackFile.dataBytes, 27))
                {
                    proc = progressBarX1.Maximum;
                    closeform = true;
                    return;
                }
                if (clsTrackFile.strMode == "full")
                {
                    proc = progressBarX1.Maximum;
                    closeform = true;
                    return;
                }
                if (clsTrackFile.strMode == "end")
                {
                    proc = progressBarX1.Maximum;
                    procFull = true;
                    this.DialogResult = DialogResult.OK;
                    closeform = true;
                    return;
                }
            }
            else
            {
                closeform = true;
                return;
            }

            for (int ss = 0; ss < session0; ss++)
            {
                mx = MAX_COMM_TRAINLAP;
                cntrPointFrom = (session0 - (session0 - ss)) * MAX_COMM_TRAINLAP;

                if (session0 == 1)
                    mx = totalLap;
                else if (lastSession0 != 0 && session0 == (ss + 1))
                    mx = cntrPointFrom + lastSession0;
                else
                    mx = MAX_COMM_TRAINLAP * (ss + 1);

                // Lap packets use trackPointsUploadDB2Lap2, in ranges of 56.
                if (track.trackPointsUploadDB2Lap2(cntrPointFrom, mx))
                {
                    if (!clsBK.ComSend(clsTrackFile.dataBytes, 27))
                    {
                        proc = progressBarX1.Maximum;
                        closeform = true;
                        return;
                    }
                    if (clsTrackFile.strMode == "full")
                    {
                        proc = progressBarX1.Maximum;
                        closeform = true;
                        return;
                    }
                    if (clsTrackFile.strMode == "end")
                    {
                        proc = progressBarX1.Maximum;
                        procFull = true;
                        this.DialogResult = DialogResult.OK;
                        closeform = true;
                        return;
                    }
                }
            }
            for (int ss = 0; ss < session1; ss++)
            {
                // 63 is the point packet size sendTrackFile uses for 1000/580P/580B; with 200
                // points the ranges are 0–63, 63–126, 126–189 and 189–200.
                mx = 63;
                cntrPointFrom = (session1 - (session1 - ss)) * 63;

                if (session1 == 1)
                    mx = totalPoint;
                else if (lastSession1 != 0 && session1 == (ss + 1))
                    mx = cntrPointFrom + lastSession1;
                else
                    mx = 63 * (ss + 1);

                // Each point packet is built by trackPointsUploadDB3 with the shared start time.
                if (track.trackPointsUploadDB3(cntrPointFrom, mx, activityStart))
                {
                    if (!clsBK.ComSend(clsTrackFile.dataBytes, 27))
                    {
                        proc = progressBarX1.Maximum;
                        closeform = true;
                        break;
                    }
                    if (clsTrackFile.strMode == "full")
                    {
                        proc = progressBarX1.Maximum;
                        closeform = true;
                        break;
                    }
                    if (clsTrackFile.strMode == "end")
                    {
                        proc = progressBarX1.Maximum;
                        procFull = true;
                        this.DialogResult = DialogResult.OK;
                        closeform = true;
                        break;
                    }
                }
                else
                {
                    this.DialogResult = DialogResult.No;
                    proc = progressBarX1.Maximum;
                    closeform = true;
                    break;
                }
                proc = ss;
            }
            proc = progressBarX1.Maximum;
            procFull = true;
            closeform = true;
        }


        /// <summary>
        /// 625 database upload: a lap packet from the one-argument trackPointsUploadDB2Lap, then
        /// the records of dsActDetails in packets of 136 built by trackPointsUploadDB625.
        /// </summary>
        private void trackupDBThread625()
        {
            System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo(clsDB.CultureInfo);
            clsBackend clsBK = new clsBackend();
            clsTrackFile track = new clsTrackFile();
            int cntrPoint = clsTrackFile.dsActDetails.Rows.Count;
            DateTime activityStart = DateTime.Now;

            // A lap packet that cannot be built is not sent, and the record packets follow anyway.
            if (track.trackPointsUploadDB2Lap(activityStart))
            {
                if (!clsBK.ComSend(clsTrackFile.dataBytes, 27))
                {
                    proc = progressBarX1.Maximum;
                    closeform = true;
                    return;
                }
                if (clsTrackFile.strMode == "full")
                {
                    proc = progressBarX1.Maximum;
                    closeform = true;
                    return;
                }
                if (clsTrackFile.strMode == "end")
                {
                    proc = progressBarX1.Maximum;
                    procFull = true;
                    // In this mode a receiver "end" is reported to the user in a message box, and
                    // DialogResult is not set.
                    MessageBoxEx.Show(clsDB.rm.GetString("msgProcSendTrackFile"), clsDB.msgHead, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    closeform = true;
                    return;
                }
            }
            int mx, cntrPointFrom;
            for (int ss = 0; ss < session1; ss++)
            {                
                mx = 136;
                // Record packets start at ss * 136 and end at the next multiple of 136 or, for the
                // last one, after lastSession1 rows.
                cntrPointFrom = (session1 - (session1 - ss)) * 136;

                if (session1 == 1)
                    mx = cntrPoint;
                else if (lastSession1 != 0 && session1 == (ss + 1))
                    mx = cntrPointFrom + lastSession1;
                else
                    mx = 136 * (ss + 1);

                if (track.trackPointsUploadDB625(cntrPointFrom, mx, activityStart))
                {
                    if (!clsBK.ComSend(clsTrackFile.dataBytes, 27))
                    {
                        proc = progressBarX1.Maximum;
                        closeform = true;
                        break;
                    }
                    if (clsTrackFile.strMode == "full")
                    {
                        proc = progressBarX1.Maximum;
                        closeform = true;
                        break;
                    }
                    if (clsTrackFile.strMode == "end")
                    {
                        proc = progressBarX1.Maximum;
                        procFull = true;
                        MessageBoxEx.Show(clsDB.rm.GetString("msgProcSendTrackFile"), clsDB.msgHead, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        closeform = true;
                        break;
                    }
                }
                else
                {
                    proc = progressBarX1.Maximum;
                    closeform = true;
                    break;
                }
                proc = ss;
            }
            proc = progressBarX1.Maximum;
            procFull = true;
            closeform = true;
        }

        /// <summary>
        /// Activity upload started for trackUploadAct on every model: one packet from
        /// trackPointsUploadAct2Lap, then dsActDetails records in packets of 136 through
        /// trackPointsUploadAct2, using session1 and lastSession1 as sendTrackFile set them.
        /// </summary>
        private void trackupActThread2()
        {
            System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo(clsDB.CultureInfo);
            clsBackend clsBK = new clsBackend();
            clsTrackFile track = new clsTrackFile();
            int cntrPoint = clsTrackFile.dsActDetails.Rows.Count;
            DateTime activityStart = DateTime.Now;

            // A lap packet that cannot be built is skipped; send failures and "full" or "end"
            // replies end the thread before the record loop.
            if (track.trackPointsUploadAct2Lap(activityStart))
            {
                if (!clsBK.ComSend(clsTrackFile.dataBytes, 27))
                {
                    proc = progressBarX1.Maximum;
                    closeform = true;
                    return;
                }
                if (clsTrackFile.strMode == "full")
                {
                    proc = progressBarX1.Maximum;
                    closeform = true;
                    return;
                }
                if (clsTrackFile.strMode == "end")
                {
                    proc = progressBarX1.Maximum;
                    procFull = true;
                    MessageBoxEx.Show(clsDB.rm.GetString("msgProcSendTrackFile"), clsDB.msgHead, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    closeform = true;
                    return;
                }
            }
            int mx, cntrPointFrom;
            for (int ss = 0; ss < session1; ss++)
            {
                mx = 136;
                cntrPointFrom = (session1 - (session1 - ss)) * 136;

                if (session1 == 1)
                    mx = cntrPoint;
                else if (lastSession1 != 0 && session1 == (ss + 1))
                    mx = cntrPointFrom + lastSession1;
                else
                    mx = 136 * (ss + 1);

                // A record packet that cannot be built stops the loop; proc then jumps to Maximum
                // and the window closes.
                if (track.trackPointsUploadAct2(cntrPointFrom, mx, activityStart))
                {
                    if (!clsBK.ComSend(clsTrackFile.dataBytes, 27))
                    {
                        proc = progressBarX1.Maximum;
                        closeform = true;
                        break;
                    }
                    if (clsTrackFile.strMode == "full")
                    {
                        proc = progressBarX1.Maximum;
                        closeform = true;
                        break;
                    }
                    if (clsTrackFile.strMode == "end")
                    {
                        proc = progressBarX1.Maximum;
                        procFull = true;
                        MessageBoxEx.Show(clsDB.rm.GetString("msgProcSendTrackFile"), clsDB.msgHead, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        closeform = true;
                        break;
                    }
                }
                else
                {
                    proc = progressBarX1.Maximum;
                    closeform = true;
                    break;
                }
                proc = ss;
            }
            proc = progressBarX1.Maximum;
            procFull = true;
            closeform = true;
        }

        #endregion ------------ Transfer training data ------------

        /// <summary>
        /// Time-driven progress for modes that have no worker thread: each tick adds 2 to the bar,
        /// and the window closes when Value reaches Maximum. The percentage uses integer division,
        /// so Value 3 of 7 shows 300 / 7 = 42%.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            // procFull skips the rest of the animation, except in the two saveTrackInDB modes.
            if (procFull && clsTrackFile.strMode != "saveTrackInDB" && clsTrackFile.strMode != "saveTrackInDBDone")
            {
                progressBarX1.Value = progressBarX1.Maximum;
                progressBarX1.Text = "100%";
            }
            if (progressBarX1.Value == progressBarX1.Maximum)
            {
                // The timer is stopped before Close so that no further tick runs while the window
                // is closing.
                timer1.Enabled = false;
                proclbl.Text = clsDB.rm.GetString("msgProclblTimer1");//close window
                this.Close();
            }
            else
            {
                progressBarX1.Increment(2);
                progressBarX1.Text = ((progressBarX1.Value * 100) / progressBarX1.Maximum).ToString() + "%";
            }
        }

        #region ------------ Check Rx Port ------------
        /// <summary>
        /// Finds the receiver's serial port. It lists port names from the registry enumeration key
        /// for the model's USB device, or all serial ports when that key is missing or reading it
        /// fails, and tries each name with clsBackend.testPort. The first port that answers is
        /// shown and strMode becomes AutoCheckOK. When none answers, the label asks the user to
        /// check the receiver.
        /// </summary>
        public void autoDetect()
        {
            int i;
            RegistryKey rk;
            string[] subkeys;
            string[] str = new string[0];

            try
            {
                // The 625 and 625XT share one enumeration key, the 1000 has its own, and all other
                // models use a third.
                if (clsDB.divLgnName625 || clsDB.divLgnName625XT)
                    rk = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Enum\USB\Vid_067b&Pid_2303");
                else if (clsDB.divLgnName1000)
                    rk = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Enum\USB\Vid_0451&Pid_16aa");
                else
                    rk = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Enum\USB\Vid_0483&Pid_5740");
                if (rk != null)
                {
                    subkeys = rk.GetSubKeyNames();
                    rk.Close();
                    // A device key with no instance subkeys returns at once, leaving the label
                    // unchanged; Shown then fills the bar and shows the Close button.
                    if (subkeys.Length == 0)
                        return;
                    str = new string[subkeys.Length];
                    for (i = 0; i < subkeys.Length; i++)
                    {
                        if (clsDB.divLgnName625 || clsDB.divLgnName625XT)
                            rk = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Enum\USB\Vid_067b&Pid_2303\" + subkeys[i] + @"\Device Parameters");
                        else if (clsDB.divLgnName1000)
                            rk = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Enum\USB\Vid_0451&Pid_16aa\" + subkeys[i] + @"\Device Parameters");
                        else
                            rk = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Enum\USB\Vid_0483&Pid_5740\" + subkeys[i] + @"\Device Parameters");
                        // If an instance has no Device Parameters key or no PortName value, the
                        // call throws and the catch below falls back to every serial port name.
                        str[i] = rk.GetValue("PortName").ToString();
                        rk.Close();
                    }
                }
                else
                    str = SerialPort.GetPortNames();
            }
            catch
            {
                str = SerialPort.GetPortNames();
            }
            clsBackend clsK = new clsBackend();
            i = 0;
            // autoDetect is called from Shown on the UI thread, so Invoke runs the bar setup right
            // away; an empty list gives a Maximum of 0 and skips the loop.
            this.Invoke(new ThreadStart(delegate()
            {
                progressBarX1.Minimum = 0;
                progressBarX1.Maximum = str.Length;
            }));
            int br;
            // br is 57600 only for the 625 and 115200 for all other models, the 625XT included,
            // even though the 625XT shares the 625's registry key.
            if (clsDB.divLgnName625)
                br = 57600;
            else            
                br = 115200;

            for (i = 0; i < str.Length; i++)
            {
                // The bar moves one step for each port tried; with 4 ports, the second try shows 2
                // * 100 / 4 = 50%.
                progressBarX1.Value = i + 1;
                progressBarX1.Text = ((progressBarX1.Value * 100) / progressBarX1.Maximum).ToString() + "%";
                if (clsK.testPort(str[i], br))
                {
                    proclbl.Text = clsDB.rm.GetString("msgProclblAuto") + " " + (str[i].ToUpper());//reader port name: 
                    // AutoCheckOK in strMode is how the result is reported; the port name appears
                    // only in the label text.
                    clsTrackFile.strMode = "AutoCheckOK";
                    return;
                }
            }
            // No port answered: procFull and the visible Close button leave the user to close the
            // window.
            procFull = true;
            proclbl.Text = clsDB.rm.GetString("msgProclblAuto1");//Please Check Receiver Setting!
            btnClose.Visible = true;
        }

        #endregion ------------ Check Rx Port ------------

        #region ------------ Upload WayPoint ------------

        /// <summary>
        /// Sets the bar to one step per waypoint row and sends the waypoints on a worker thread;
        /// timProc, enabled in Shown before this call, follows proc.
        /// </summary>
        public void wayUpload()
        {
            progressBarX1.Minimum = 0;
            progressBarX1.Maximum = clsSendData.dtWayPoints.Rows.Count;
            progressBarX1.Value = 1;
            ThreadStart threadStartDelegate = new ThreadStart(wayUpThread);
            Thread myThread = new Thread(threadStartDelegate);
            myThread.Start();
        }

        /// <summary>
        /// Sends the waypoints one at a time in table order; proc is i + 1 for the point being
        /// sent, so the bar shows how many have started.
        /// </summary>
        private void wayUpThread()
        {
            System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo(clsDB.CultureInfo);
            clsSendData clsSD = new clsSendData();

            for (int i = 0; i < clsSendData.dtWayPoints.Rows.Count; i++)
            {
                proc = i + 1;
                // The first waypoint that fails stops the upload: the user is told, DialogResult
                // is set to None and closeform lets timProc close the window.
                if (!clsSD.wayPointsUpload(i))
                {
                    MessageBoxEx.Show(clsDB.rm.GetString("msgProcWayUp"), clsDB.msgHead, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    this.DialogResult = System.Windows.Forms.DialogResult.None;
                    closeform = true;
                    return;
                }
            }
            proc = progressBarX1.Maximum;
            procFull = true;
            // The 500 ms pause gives timProc, which ticks every 200 ms, time to draw the full bar
            // before the result is set.
            Thread.Sleep(500);
            this.DialogResult = DialogResult.OK;
            closeform = true;
        }
        #endregion ------------ Upload WayPoint ------------

        #region ------------ Upload Route ------------

        /// <summary>
        /// Sets the bar to one step per route row and starts routeUpThread; unlike waypoints, the
        /// whole route is sent in one call.
        /// </summary>
        public void routeUpload()
        {
            progressBarX1.Minimum = 0;
            progressBarX1.Maximum = clsTrackFile.dtRoute.Rows.Count;
            progressBarX1.Value = 1;
            ThreadStart threadStartDelegate = new ThreadStart(routeUpThread);
            Thread myThread = new Thread(threadStartDelegate);
            myThread.Start();
        }

        private void routeUpThread()
        {
            System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo(clsDB.CultureInfo);
            clsTrackFile track = new clsTrackFile();
            proc = 1;
            int totalPoints = clsTrackFile.dtRoute.Rows.Count;
            // The route name comes from column 3 of the first row, so dtRoute needs at least one
            // row; an empty name falls back to MDIParent1.routeName.
            string routeName = clsTrackFile.dtRoute.Rows[0][3].ToString();
            if (routeName == "")
                routeName = MDIParent1.routeName;

            // RouteUpload gets the total row count and the name and reports success or failure
            // with a single bool.
            if (!track.RouteUpload(totalPoints, routeName))
            {
                MessageBoxEx.Show(clsDB.rm.GetString("msgProcRouteUp"), clsDB.msgHead, MessageBoxButtons.OK, MessageBoxIcon.Information);
                this.DialogResult = System.Windows.Forms.DialogResult.None;
                closeform = true;
            }
            else
            {                
                // On success the bar is set full and the same 500 ms pause as for waypoints comes
                // before DialogResult OK.
                proc = progressBarX1.Maximum;
                procFull = true;
                Thread.Sleep(500);
                this.DialogResult = DialogResult.OK;
                closeform = true;
            }
        }
        #endregion ------------ Upload Route ------------

        #region ------------ Save Track in DB ------------
        /// <summary>
        /// Turns the result code of saveTrackData into the window result: 1 gives OK, 2 gives No
        /// and any other value gives None; the window closes in every case.
        /// </summary>
        private void saveTrackInDB()
        {
            int result = saveTrackData();
            if (result == 1)
            {
                this.DialogResult = DialogResult.OK;
            }
            else if (result == 2)
            {
                this.DialogResult = DialogResult.No;
            }
            else
                this.DialogResult = DialogResult.None;
            this.Close();
        }

        /// <summary>
        /// Gets a new track id, writes the master record, copies the activity rows of
        /// clsTrackFile.dsActivity into a trackMaster table and hands that table to
        /// clsDB.saveTrackData2 on a new thread. It returns 2 when the id or the master record
        /// fails and 1 when the background save has been started, so 1 does not mean the rows are
        /// already stored.
        /// </summary>
        public int saveTrackData()
        {
            System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo(clsDB.CultureInfo);
            clsDB db = new clsDB();
            int id = db.genAutoId(2);
            // genAutoId returns -1 when no id can be made; saveTrackData returning 2 means the
            // master record could not be written.
            if (id == -1)
                return 2;
            else if (db.saveTrackData(id, 1, 0) == 2)
                return 2;
            int i = 0;
            // Column order matters: the loop below fills the columns by position, from
            // TrackMasterID at 0 to Status at 8.
            DataTable dt = new DataTable("trackMaster");
            dt.Columns.Add("TrackMasterID", System.Type.GetType("System.Int32"));
            dt.Columns.Add("SlNo", System.Type.GetType("System.Int32"));
            dt.Columns.Add("Latitude");
            dt.Columns.Add("Longitude");
            dt.Columns.Add("Altitude");
            dt.Columns.Add("Speed");
            dt.Columns.Add("HeartRate");
            dt.Columns.Add("IntervalTime");
            dt.Columns.Add("Status", System.Type.GetType("System.Int16"));


            DataTable dtTrackMaster = clsTrackFile.dsActivity;
            // Invoke runs the bar setup on the window's UI thread; the bar runs from 1 to the row
            // count.
            this.Invoke(new ThreadStart(delegate()
            {
                progressBarX1.Minimum = 1;
                progressBarX1.Maximum = dtTrackMaster.Rows.Count;
                progressBarX1.Value = 1;
                progressBarX1.Text = "1%";
            }));
            for (i = 0; i < dtTrackMaster.Rows.Count; i++)
            {
                // The bar shows rows copied so far; with 4 rows, the second row shows 2 * 100 / 4
                // = 50%.
                progressBarX1.Value = i + 1;
                progressBarX1.Text = ((progressBarX1.Value * 100) / progressBarX1.Maximum).ToString() + "%";
                DataRow dr = dt.NewRow();
                dr[0] = id;
                // SlNo is 1-based, while source columns 1 to 6 go to Latitude through
                // IntervalTime; source column 0 is not copied.
                dr[1] = i + 1;
                dr[2] = dtTrackMaster.Rows[i][1].ToString();
                dr[3] = dtTrackMaster.Rows[i][2].ToString();
                dr[4] = dtTrackMaster.Rows[i][3].ToString();
                dr[5] = dtTrackMaster.Rows[i][4].ToString();
                dr[6] = dtTrackMaster.Rows[i][5].ToString();
                dr[7] = dtTrackMaster.Rows[i][6].ToString();
                // Every copied row gets Status 1.
                dr[8] = 1;
                dt.Rows.Add(dr);
            }

            // The table is passed through the static clsDB.TrackSave, which saveTrackData2 reads;
            // it must be set before the thread starts.
            clsDB.TrackSave = dt;
            ThreadStart threadStartDelegate = new ThreadStart(clsDB.saveTrackData2);
            Thread myThread = new Thread(threadStartDelegate);
            myThread.Start();

            return 1;
        }
        #endregion ------------ Save Track in DB ------------

        /// <summary>
        /// Same animation as timer1_Tick: it raises the bar by 2 each tick and closes at Maximum,
        /// but leaves itself enabled until FormClosed stops it.
        /// </summary>
        private void timer2_Tick(object sender, EventArgs e)
        {
            if (procFull && clsTrackFile.strMode != "saveTrackInDB" && clsTrackFile.strMode != "saveTrackInDBDone")
            {
                progressBarX1.Value = progressBarX1.Maximum;
                progressBarX1.Text = "100%";
            }
            if (progressBarX1.Value == progressBarX1.Maximum)
            {
                this.Close();
            }
            else
            {
                progressBarX1.Increment(2);
                progressBarX1.Text = ((progressBarX1.Value * 100) / progressBarX1.Maximum).ToString() + "%";
            }
        }

        /// <summary>
        /// Follows the worker threads: when closeform is set it stops and closes the window,
        /// otherwise it shows proc as the bar value. Worked example: Maximum 5 and proc 2 show 40%.
        /// </summary>
        private void timProc_Tick(object sender, EventArgs e)
        {
            if (procFull && clsTrackFile.strMode != "saveTrackInDB" && clsTrackFile.strMode != "saveTrackInDBDone")
            {
                progressBarX1.Value = progressBarX1.Maximum;
                progressBarX1.Text = "100%";
            }
            if (closeform)
            {
                timProc.Enabled = false;
                this.Close();
            }
            else
            {
                // The >= test keeps Value from being set above Maximum; once proc reaches Maximum,
                // procFull is set and the next tick draws 100%.
                if (proc >= progressBarX1.Maximum)
                {
                    procFull = true;
                }
                else
                {
                    progressBarX1.Value = proc;
                    progressBarX1.Text = ((progressBarX1.Value * 100) / progressBarX1.Maximum).ToString() + "%";
                }
            }
        }

        /// <summary>
        /// Stops timProc, timer1 and timer2 so that no handler runs on a closed window, and resets
        /// the shared counter and close flag.
        /// </summary>
        private void frmProccess_FormClosed(object sender, FormClosedEventArgs e)
        {
            timProc.Enabled = false;
            timer1.Enabled = false;
            timer2.Enabled = false;
            proc = 0;
            closeform = false;
        }

        /// <summary>
        /// The Close button, visible only after AutoCheck, ends the dialog with DialogResult
        /// Cancel.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Waits in the marquee modes for another part of the program to set strMode to
        /// saveTrackInDBDone, searchDataDone or end. A safety limit closes the window after 240
        /// ticks of 500 ms, about two minutes, except in saveTrackInDBAct, which waits without a
        /// limit.
        /// </summary>
        private void timer3_Tick(object sender, EventArgs e)
        {
            // saveDataDone is exempt here as well as the two saveTrackInDB modes, so the bar is
            // not forced to 100% in those modes.
            if (procFull && clsTrackFile.strMode != "saveTrackInDB" && clsTrackFile.strMode != "saveTrackInDBDone"
                && clsTrackFile.strMode != "saveDataDone")
            {
                progressBarX1.Value = progressBarX1.Maximum;
                progressBarX1.Text = "100%";
            }
            if (clsTrackFile.strMode == "saveTrackInDBDone" || clsTrackFile.strMode == "searchDataDone"
                || clsTrackFile.strMode == "end")
            {
                timer3.Enabled = false;
                this.Close();
            }
            // tempCount keeps counting after the limit is reached, and the test uses >=, so the
            // limit holds on every later tick.
            if (tempCount >= 240 && clsTrackFile.strMode != "saveTrackInDBAct")
            {
                timer3.Enabled = false;
                this.Close();
            }
            tempCount++;
        }

        /// <summary>
        /// Sets closeform only; the window then closes on the next timProc tick while timProc is
        /// enabled.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            closeform = true;
        }

        /// <summary>
        /// Disposes the designer container, which owns the four timers, before the base form
        /// disposes its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: a panel holding a group with the progress bar, the status label and the
        /// Close button, which is hidden at first. It sets the timer intervals to 50, default, 200
        /// and 500 ms and wires Load, Shown and FormClosed. ControlBox is false, so the window has
        /// no title-bar close and closes only by code or through the Close button.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmProccess));
            this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.procGp = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.btnClose = new DevComponents.DotNetBar.ButtonX();
            this.proclbl = new DevComponents.DotNetBar.LabelX();
            this.progressBarX1 = new DevComponents.DotNetBar.Controls.ProgressBarX();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.timer2 = new System.Windows.Forms.Timer(this.components);
            this.timProc = new System.Windows.Forms.Timer(this.components);
            this.timer3 = new System.Windows.Forms.Timer(this.components);
            this.panelEx1.SuspendLayout();
            this.procGp.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelEx1
            // 
            this.panelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.panelEx1.Controls.Add(this.procGp);
            this.panelEx1.Location = new System.Drawing.Point(1, 1);
            this.panelEx1.Name = "panelEx1";
            this.panelEx1.Size = new System.Drawing.Size(403, 110);
            this.panelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.panelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.panelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.panelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.panelEx1.Style.GradientAngle = 90;
            this.panelEx1.TabIndex = 33;
            // 
            // procGp
            // 
            this.procGp.CanvasColor = System.Drawing.SystemColors.Control;
            this.procGp.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.procGp.Controls.Add(this.btnClose);
            this.procGp.Controls.Add(this.proclbl);
            this.procGp.Controls.Add(this.progressBarX1);
            this.procGp.Location = new System.Drawing.Point(5, 5);
            this.procGp.Name = "procGp";
            this.procGp.Size = new System.Drawing.Size(383, 93);
            this.procGp.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.procGp.Style.BackColorGradientAngle = 90;
            this.procGp.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.procGp.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.procGp.Style.BorderBottomWidth = 1;
            this.procGp.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.procGp.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.procGp.Style.BorderLeftWidth = 1;
            this.procGp.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.procGp.Style.BorderRightWidth = 1;
            this.procGp.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.procGp.Style.BorderTopWidth = 1;
            this.procGp.Style.CornerDiameter = 4;
            this.procGp.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.procGp.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.procGp.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.procGp.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.procGp.TabIndex = 43;
            this.procGp.Text = "Please Wait.....";
            // 
            // btnClose
            // 
            this.btnClose.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnClose.Location = new System.Drawing.Point(308, 61);
            this.btnClose.Name = "procbtnClose";
            this.btnClose.Size = new System.Drawing.Size(61, 25);
            this.btnClose.TabIndex = 48;
            this.btnClose.Text = "&Close";
            this.btnClose.Visible = false;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // proclbl
            // 
            this.proclbl.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.proclbl.Location = new System.Drawing.Point(4, 29);
            this.proclbl.Name = "proclbl";
            this.proclbl.Size = new System.Drawing.Size(351, 50);
            this.proclbl.TabIndex = 47;
            this.proclbl.WordWrap = true;
            // 
            // progressBarX1
            // 
            this.progressBarX1.Location = new System.Drawing.Point(4, 8);
            this.progressBarX1.Name = "progressBarX1";
            this.progressBarX1.Size = new System.Drawing.Size(367, 19);
            this.progressBarX1.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2003;
            this.progressBarX1.TabIndex = 46;
            this.progressBarX1.TextVisible = true;
            // 
            // timer1
            // 
            this.timer1.Interval = 50;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // timer2
            // 
            this.timer2.Tick += new System.EventHandler(this.timer2_Tick);
            // 
            // timProc
            // 
            this.timProc.Interval = 200;
            this.timProc.Tick += new System.EventHandler(this.timProc_Tick);
            // 
            // timer3
            // 
            this.timer3.Interval = 500;
            this.timer3.Tick += new System.EventHandler(this.timer3_Tick);
            // 
            // frmProccess
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(392, 102);
            this.ControlBox = false;
            this.Controls.Add(this.panelEx1);
            this.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmProccess";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "g-Sports PC Utility Status";
            this.Load += new System.EventHandler(this.frmProccess_Load);
            this.Shown += new System.EventHandler(this.frmProccess_Shown);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmProccess_FormClosed);
            this.panelEx1.ResumeLayout(false);
            this.procGp.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
