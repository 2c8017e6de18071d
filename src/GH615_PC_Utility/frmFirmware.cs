/*
 * Lets the user pick a firmware image, checks it against the device type flagged in clsDB, and
 * uploads it block by block on a worker thread. btnUpgrade_Click reads the file into data,
 * validates its size and an embedded name, switches the UI to progress mode, starts timer1 and
 * then launches one of three upload methods. The worker writes its current block number, or a
 * result code, into progress. timer1_Tick polls that value each second on the UI thread and fills
 * the bar. Once progress reaches FWcount, the tick ends the run and reports success or failure.
 * data must be filled before the thread starts, because the workers index into it.
 */
using System;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using System.Resources;
using System.IO;
using System.Text;
using System.Globalization;

using Microsoft.Win32;
using Dynastream.Utility;
using DevComponents.DotNetBar;

namespace GH615_PC_Utility
{
    public class frmFirmware : Office2007Form
    {
        private DevComponents.DotNetBar.PanelEx panelEx1;
        private DevComponents.DotNetBar.Controls.GroupPanel firmGp;
        private DevComponents.DotNetBar.ButtonX firmbtnUpgrade;
        private DevComponents.DotNetBar.LabelX firmlbl;
        private System.Windows.Forms.TextBox txtPath;
        /// <summary>
        /// These names are compared with text read from fixed offsets in the image. Each is one
        /// character longer than its end offset minus its start offset: 27 characters for a span of
        /// 0x1a, and 28 for the GB-1000 span of 0x1b.
        /// </summary>
        private const string FWfileName1 = "GH-505 firmware update file";   
        private const string FWfileName2 = "GB-580 firmware update file";
        private const string FWfileName3 = "GB-1000 firmware update file";
        private const string FWfileNameXT = "GH-625XT firmware update fi";
        //GH-505, GB580P/B
        private const int fwIDstr = 0x7d000;   
        /// <summary>
        /// Name offsets for the non-1000, non-625 images. The size check requires at least fwIDend
        /// + 6 = 0x7d020 bytes.
        /// </summary>
        private const int fwIDend = 0x7d01a;   
        /// <summary>
        /// One past the last block number of the matching upload, so it is the success code: 257
        /// for the 625 (256 blocks), 3777 for the 1000 (3776 frames) and 501 otherwise (500
        /// blocks). Every failure code the workers set is larger, so any result stops the timer. It
        /// is evaluated once, when the form is built, from the clsDB flags at that time.
        /// </summary>
        private int FWcount = clsDB.divLgnName625 ? 257 : clsDB.divLgnName1000 ? 3777 : 501;

        //GB-1000
        private const int fw1000IDstr = 0x3b000;   
        /// <summary>
        /// GB-1000 name offsets. The check requires at least fw1000IDend + 5 = 0x3b020 bytes.
        /// </summary>
        private const int fw1000IDend = 0x3b01b;
        private DevComponents.DotNetBar.Controls.ProgressBarX progressBarX1;
        /// <summary>
        /// Written by the worker thread and read by timer1_Tick. It holds a block number during a
        /// run and a result code at the end, and is reset to 0 between runs.
        /// </summary>
        private int progress = 0;
        
        private System.Windows.Forms.Timer timer1;
        private DevComponents.DotNetBar.ButtonX firmbtnBrowse;
        private DevComponents.DotNetBar.ButtonX firmbtnCancel;
        /// <summary>
        /// Holds the whole image file. Set by btnUpgrade_Click before any worker starts, and read
        /// by index in each upload loop.
        /// </summary>
        private byte[] data;

        #region Windows Form Disposer   
        /// <summary>
        /// Disposing components also disposes timer1, which was created with that container.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Windows Form Designer generated code
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmFirmware));
            this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.firmGp = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.firmbtnUpgrade = new DevComponents.DotNetBar.ButtonX();
            this.firmbtnBrowse = new DevComponents.DotNetBar.ButtonX();
            this.txtPath = new System.Windows.Forms.TextBox();
            this.firmlbl = new DevComponents.DotNetBar.LabelX();
            this.firmbtnCancel = new DevComponents.DotNetBar.ButtonX();
            this.progressBarX1 = new DevComponents.DotNetBar.Controls.ProgressBarX();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.panelEx1.SuspendLayout();
            this.firmGp.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelEx1
            // 
            this.panelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.panelEx1.Controls.Add(this.firmGp);
            this.panelEx1.Location = new System.Drawing.Point(0, 0);
            this.panelEx1.Name = "panelEx1";
            this.panelEx1.Size = new System.Drawing.Size(411, 119);
            // 
            // 
            // 
            this.panelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.panelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.panelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.panelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.panelEx1.Style.GradientAngle = 90;
            this.panelEx1.TabIndex = 32;
            // 
            // firmGp
            // 
            this.firmGp.CanvasColor = System.Drawing.SystemColors.Control;
            this.firmGp.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.firmGp.Controls.Add(this.firmbtnUpgrade);
            this.firmGp.Controls.Add(this.firmbtnBrowse);
            this.firmGp.Controls.Add(this.txtPath);
            this.firmGp.Controls.Add(this.firmlbl);
            this.firmGp.Controls.Add(this.firmbtnCancel);
            this.firmGp.Controls.Add(this.progressBarX1);
            this.firmGp.Location = new System.Drawing.Point(6, 5);
            this.firmGp.Name = "firmGp";
            this.firmGp.Size = new System.Drawing.Size(396, 107);
            // 
            // 
            // 
            this.firmGp.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.firmGp.Style.BackColorGradientAngle = 90;
            this.firmGp.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.firmGp.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.firmGp.Style.BorderBottomWidth = 1;
            this.firmGp.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.firmGp.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.firmGp.Style.BorderLeftWidth = 1;
            this.firmGp.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.firmGp.Style.BorderRightWidth = 1;
            this.firmGp.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.firmGp.Style.BorderTopWidth = 1;
            this.firmGp.Style.CornerDiameter = 4;
            this.firmGp.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.firmGp.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.firmGp.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.firmGp.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.firmGp.TabIndex = 43;
            this.firmGp.Text = "Firmware Upgrade";
            // 
            // firmbtnUpgrade
            // 
            this.firmbtnUpgrade.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.firmbtnUpgrade.Location = new System.Drawing.Point(227, 48);
            this.firmbtnUpgrade.Name = "firmbtnUpgrade";
            this.firmbtnUpgrade.Size = new System.Drawing.Size(73, 25);
            this.firmbtnUpgrade.TabIndex = 43;
            this.firmbtnUpgrade.Text = "&Upgrade";
            this.firmbtnUpgrade.Click += new System.EventHandler(this.btnUpgrade_Click);
            // 
            // firmbtnBrowse
            // 
            this.firmbtnBrowse.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.firmbtnBrowse.Location = new System.Drawing.Point(306, 13);
            this.firmbtnBrowse.Name = "firmbtnBrowse";
            this.firmbtnBrowse.Size = new System.Drawing.Size(80, 25);
            this.firmbtnBrowse.TabIndex = 49;
            this.firmbtnBrowse.Text = "&Browse";
            this.firmbtnBrowse.Click += new System.EventHandler(this.firmbtnBrowse_Click);
            // 
            // txtPath
            // 
            this.txtPath.BackColor = System.Drawing.Color.White;
            this.txtPath.Font = new System.Drawing.Font("Arial", 8.25F);
            this.txtPath.Location = new System.Drawing.Point(91, 15);
            this.txtPath.Name = "txtPath";
            this.txtPath.ReadOnly = true;
            this.txtPath.Size = new System.Drawing.Size(209, 20);
            this.txtPath.TabIndex = 44;
            // 
            // firmlbl
            // 
            this.firmlbl.Location = new System.Drawing.Point(3, 6);
            this.firmlbl.Name = "firmlbl";
            this.firmlbl.Size = new System.Drawing.Size(82, 40);
            this.firmlbl.TabIndex = 42;
            this.firmlbl.Text = "Fireware File";
            this.firmlbl.WordWrap = true;
            // 
            // firmbtnCancel
            // 
            this.firmbtnCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.firmbtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.firmbtnCancel.Location = new System.Drawing.Point(306, 48);
            this.firmbtnCancel.Name = "firmbtnCancel";
            this.firmbtnCancel.Size = new System.Drawing.Size(68, 25);
            this.firmbtnCancel.TabIndex = 48;
            this.firmbtnCancel.Text = "&Cancel";
            this.firmbtnCancel.Click += new System.EventHandler(this.firmbtnCancel_Click);
            // 
            // progressBarX1
            // 
            this.progressBarX1.Location = new System.Drawing.Point(3, 51);
            this.progressBarX1.Maximum = 500;
            this.progressBarX1.Name = "progressBarX1";
            this.progressBarX1.Size = new System.Drawing.Size(383, 19);
            this.progressBarX1.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2003;
            this.progressBarX1.TabIndex = 47;
            this.progressBarX1.TextVisible = true;
            this.progressBarX1.Visible = false;
            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // frmFirmware
            //      
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(407, 114);
            this.ControlBox = false;
            this.Controls.Add(this.panelEx1);
            this.Font = new System.Drawing.Font("Arial", 8.25F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmFirmware";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Firmware Upgrade";
            this.panelEx1.ResumeLayout(false);
            this.firmGp.ResumeLayout(false);
            this.firmGp.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// The designer sets the bar maximum to 500, which suits the 500-block upload. The maximum
        /// is raised or lowered here to the block count of the other devices, so that a full run
        /// shows 100%.
        /// </summary>
        public frmFirmware()
        {
            InitializeComponent();

            SetUICulture();

            if (clsDB.divLgnName1000)
                progressBarX1.Maximum = 3776;
            else if (clsDB.divLgnName625)
                progressBarX1.Maximum = 256;
        }
        //設置語言文件
        public void SetUICulture()
        {
            // Any exception from a lookup jumps to the catch. Texts assigned before the failure
            // keep their new values. The form title and the group panel both use the
            // "btnUpgrade.Text" string.
            try
            {
                //窗體
                this.Text = clsDB.rm.GetString("btnUpgrade.Text");
                //按鈕
                this.firmbtnBrowse.Text = clsDB.rm.GetString("firmbtnBrowse.Text");
                this.firmbtnCancel.Text = clsDB.rm.GetString("btnCancel.Text");
                this.firmbtnUpgrade.Text = clsDB.rm.GetString("firmbtnUpgrade.Text");
                this.firmGp.Text = clsDB.rm.GetString("btnUpgrade.Text");
                //標簽
                this.firmlbl.Text = clsDB.rm.GetString("firmlbl.Text");
                //臺灣

                if (clsDB.CultureInfo == "zh-CHT")
                {
                    // For "zh-CHT", the five captioned controls get 9.25pt Arial instead of the
                    // 8.25pt font the designer set.
                    Font Size9_25 = new Font("Arial", 9.25f);

                    this.firmbtnBrowse.Font = Size9_25;
                    this.firmbtnCancel.Font = Size9_25;
                    this.firmbtnUpgrade.Font = Size9_25;
                    this.firmGp.Font = Size9_25;
                    this.firmlbl.Font = Size9_25;

                }
            }
            catch
            {
                // The "+" in the message text is replaced with the culture name.
                MessageBoxEx.Show(clsDB.rm.GetString("msgSetUICulture").Replace("+", clsDB.CultureInfo), clsDB.msgHead, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        //Browse
        private void firmbtnBrowse_Click(object sender, System.EventArgs e)
        {
            OpenFileDialog openFileDialog1 = new OpenFileDialog();
            openFileDialog1.FileName = "";

            // The filter is chosen by the first flag that matches. The GH-625 filter is used when
            // none of the listed flags is set.
            if (clsDB.divLgnName505)
            {
                openFileDialog1.Filter = "GH-505 Firmware Files[*.ghx]|*.ghx";
            }
            else if (clsDB.divLgnName1000)
            {
                openFileDialog1.Filter = "GB-1000 Firmware Files[*.ghx]|*.ghx";
            }
            else if (clsDB.divLgnName580P || clsDB.divLgnName580B)
            {
                openFileDialog1.Filter = "GB-580 Firmware Files[*.ghx]|*.ghx";
            }
            else if (clsDB.divLgnName625XT)
            {
                openFileDialog1.Filter = "GH-625XT Firmware Files[*.ghx]|*.ghx";
            }
            else
                openFileDialog1.Filter = "GH-625 Firmware Files[*.ghx]|*.ghx";

            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                // The comparison is case-insensitive through ToLower, and it accepts .bin as well
                // as .ghx. A rejected name clears the path, so Upgrade will later ask for a file.
                if (!((openFileDialog1.FileName.ToLower().EndsWith(".ghx")) || (openFileDialog1.FileName.ToLower().EndsWith(".bin"))))
                {
                    MessageBoxEx.Show(clsDB.rm.GetString("msgFirmbtnUpgrade2"), clsDB.msgHead, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    this.txtPath.Text = "";
                    return;
                }
                // txtPath is read-only, so this is the only place the path is set.
                this.txtPath.Text = openFileDialog1.FileName;
            }
        }
        //Cancel
        private void firmbtnCancel_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }
        //Upgrade
        private void btnUpgrade_Click(object sender, System.EventArgs e)
        {
            // timer1 is enabled only while an upload runs, so a second click during a run does
            // nothing.
            if (timer1.Enabled)
            {
                return;
            }

            #region 驗證
            if (this.txtPath.Text == "")
            {
                MessageBoxEx.Show(clsDB.rm.GetString("msgFirmbtnUpgrade"), clsDB.msgHead, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }


            // Any answer other than OK stops here, before the file is read.
            if (!(MessageBoxEx.Show(clsDB.rm.GetString("msgFirmbtnUpgrade1"), clsDB.msgHead, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.OK))
            {
                return;
            }
            #endregion

            #region clsDB.divLgnName505 ||clsDB.divLgnName580)
            // FileInfo.Length sizes one ReadBytes call, so the whole file lands in data before any
            // check runs.
            FileInfo fi = new FileInfo(this.txtPath.Text);
            long FileLength = fi.Length;
            FileStream filestream = new FileStream(this.txtPath.Text, FileMode.Open, System.IO.FileAccess.Read);
            BinaryReader br = new BinaryReader(filestream);
            data = br.ReadBytes((int)FileLength);
            br.Close();
            filestream.Close();


            if (clsDB.divLgnName1000)
            {
                #region clsDB.divLgnName1000)
                clsBackend ftpbackend = new clsBackend();

                // The lower bound keeps the name offsets inside data. Files of 0x7D000 bytes or
                // more are rejected.
                if ((data.Length < (fw1000IDend + 0x5)) || (data.Length >= 0x7D000))
                {
                    MessageBoxEx.Show(clsDB.rm.GetString("msgFirmbtnUpgrade2"), clsDB.msgHead, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                string strFWname1000 = ftpbackend.ByteArrayToValue(data, fw1000IDstr, fw1000IDend);

                if (strFWname1000 != FWfileName3)
                {
                    MessageBoxEx.Show(clsDB.rm.GetString("msgFirmbtnUpgrade2"), clsDB.msgHead, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                #region Files

                // Buttons are hidden before the thread starts, and the timer is enabled first.
                // Ticks begin at progress 0, and the Cancel button cannot close the form mid-run.
                progressBarX1.Visible = true;
                firmbtnUpgrade.Visible = false;
                firmbtnCancel.Visible = false;
                firmbtnBrowse.Enabled = false;
                this.timer1.Enabled = true;

                // The thread is started and never joined; the UI learns the outcome only through
                // progress.
                Thread upgradeThread = new Thread(new ThreadStart(FirmwareUpgrade1000));
                upgradeThread.Start();

                #endregion
                #endregion
            }
            else if (!clsDB.divLgnName625)
            {

                #region !clsDB.divLgnName625)
                clsBackend ftpbackend = new clsBackend();
                // 0x7d020 bytes covers both the name offsets and the 500 × 0x400 = 0x7D000 bytes
                // that FirmwareUpgrade reads.
                if (data.Length < (fwIDend + 0x6))
                {
                    MessageBoxEx.Show(clsDB.rm.GetString("msgFirmbtnUpgrade2"), clsDB.msgHead, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                string strFWname = ftpbackend.ByteArrayToValue(data, fwIDstr, fwIDend);

                // The image is accepted only if its embedded name matches the connected device.
                // 580P and 580B share one name.
                if (!((clsDB.divLgnName505 && (strFWname == FWfileName1))
                    || (clsDB.divLgnName1000 && (strFWname == FWfileName3))
                    || (clsDB.divLgnName580P && (strFWname == FWfileName2))
                    || (clsDB.divLgnName580B && (strFWname == FWfileName2))
                    || (clsDB.divLgnName625XT && (strFWname == FWfileNameXT))
                    ))
                {
                    MessageBoxEx.Show(clsDB.rm.GetString("msgFirmbtnUpgrade2"), clsDB.msgHead, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                #region Files

                progressBarX1.Visible = true;
                firmbtnUpgrade.Visible = false;
                firmbtnCancel.Visible = false;
                firmbtnBrowse.Enabled = false;
                this.timer1.Enabled = true;

                Thread upgradeThread = new Thread(new ThreadStart(FirmwareUpgrade));
                upgradeThread.Start();


                #endregion
                #endregion
            }
            else
            {
                #region else
                // The 625 image needs at least 0x40000 bytes, which is exactly 256 × 0x400, the
                // amount FirmwareUpgrade1 reads. It has no name check.
                if ((data.Length < 0x40000) || (data.Length >= 0x7d000))
                {
                    MessageBoxEx.Show(clsDB.rm.GetString("msgFirmbtnUpgrade2"), clsDB.msgHead, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                #region Files

                progressBarX1.Visible = true;
                firmbtnUpgrade.Visible = false;
                firmbtnCancel.Visible = false;
                firmbtnBrowse.Enabled = false;
                this.timer1.Enabled = true;

                Thread upgradeThread = new Thread(new ThreadStart(FirmwareUpgrade1));
                upgradeThread.Start();

                #endregion
                #endregion
            }

            #endregion
        }

        /// <summary>
        /// Sends a 6-byte opening command, then 500 frames of 0x406 bytes. Each frame holds a
        /// 3-byte header, a 2-byte block number, 0x400 data bytes and a checksum. Block i carries
        /// data[(i-1)*0x400] through data[i*0x400-1].
        /// </summary>
        protected void FirmwareUpgrade()
        {
            System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo(clsDB.CultureInfo);

            clsBackend LinkUSB = new clsBackend();

            byte[] s1 = new byte[] { 0x11, 0x02, 0x00, 0x00, 0x00, 0x02 };
            if (!LinkUSB.ComSend(s1, 0x32))
            {
                // 777 is above FWcount (501), so the timer stops and shows the failure message.
                progress = 777;
                return;
            }
            s1 = new byte[0x406];
            s1[0] = 0x11;
            s1[1] = 0x02;
            s1[2] = 0x04;
            int ptr = 0;

            int i = 1;
            for (i = 1; i <= 0x1f4; i++)
            {
                progress = i;
                // The block number is stored low byte first. For example, i = 0x1F4 gives s1[3] =
                // 0xF4 and s1[4] = 0x01.
                s1[4] = System.Convert.ToByte((i >> 8) & 0xff);
                s1[3] = System.Convert.ToByte(i & 0xff);
                for (int j = 0; j < 0x400; j++, ptr++)
                    s1[j + 5] = data[ptr];
                // The buffer is reused for every frame. The checksum is computed from the filled
                // buffer and stored in its last byte.
                s1[0x405] = (byte)clsCheckSum.getCheckSum(s1);
                // The first failed send ends the loop, and the remaining blocks are not sent.
                if (!LinkUSB.ComSend(s1, 0x33))
                    break;
            }

            // i reaches 501 only when all 500 sends succeed. A break leaves i at 500 or less,
            // which gives failure code 600.
            if (i == 501)
                progress = 501;
            else
                progress = 600;
        }

        /// <summary>
        /// Uses the same frame size as FirmwareUpgrade, but with 256 blocks, a different header,
        /// and the block number stored high byte first in s1[3] and s1[4].
        /// </summary>
        protected void FirmwareUpgrade1()
        {
            System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo(clsDB.CultureInfo);

            clsBackend LinkUSB = new clsBackend();
            byte[] s1 = new byte[] { 0x11, 0, 2, 0, 0, 2 };
            if (!LinkUSB.ComSend(s1, 0x32))
            {
                // Result code 555 is above FWcount (257), so it stops the timer, which shows the
                // failure message.
                progress = 555;
                return;
            }
            s1 = new byte[0x406];
            s1[0] = 0x11;
            s1[1] = 0x04;
            s1[2] = 0x02;
            s1[3] = 0x00;
            int ptr = 0;

            int i = 1;
            for (i = 1; i <= 0x100; i++)
            {
                progress = i;
                // s1[3] stays 0 from before the loop until the last block. So i = 0x2A sends 00
                // 2A, and i = 0x100 sends 01 00.
                if (i == 0x100)
                {
                    s1[3] = 0x01;
                    s1[4] = 0x00;
                }
                else
                    s1[4] = (byte)i;

                for (int j = 0; j < 0x400; j++, ptr++)
                    s1[j + 5] = data[ptr];
                s1[0x405] = (byte)clsCheckSum.getCheckSum(s1);
                if (!LinkUSB.ComSend(s1, 0x33))
                    break;
            }

            // 257 is set only after all 256 blocks succeed; any break gives 444.
            if (i == 257)
                progress = 257;
            else
                progress = 444;
        }

        /// <summary>
        /// Sends a 5-byte opening command, then 0xEC0 = 3776 frames of 0x47 bytes, then a closing
        /// command. Each frame holds a 4-byte header, a 2-byte address, 0x40 data bytes and a
        /// checksum, for 3776 × 64 = 0x3B000 data bytes in all.
        /// </summary>
        protected void FirmwareUpgrade1000()
        {
            System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo(clsDB.CultureInfo);

            clsBackend ftpbackend = new clsBackend();

            byte[] s1 = new byte[] { 0xFE, 0x00, 0x4D, 0x04, 0x49 };
            if (!ftpbackend.ComSend(s1, 0x34))
            {
                // Result code 7770 stops the timer, which shows the failure message.
                progress = 7770;
                return;
            }

            s1 = new byte[0x47];
            s1[0] = 0xFE;
            s1[1] = 0x42;
            s1[2] = 0x4D;
            s1[3] = 0x01;
            int ptr = 0;

            int i = 1;
            for (i = 1; i <= 0xEC0; i++)
            {
                progress = i;
                // The address is (i-1) × 0x10, stored low byte first. For example, i = 2 gives 10
                // 00, and i = 0xEC0 gives 0xEBF0, sent as F0 EB.
                s1[4] = System.Convert.ToByte(((i - 1) * 0x10) & 0xff);
                s1[5] = System.Convert.ToByte((((i - 1) * 0x10) >> 8) & 0xff);
                for (int j = 0; j < 0x40; j++, ptr++)
                {
                    // Positions past the end of data are sent as 0xFF.
                    if (ptr < data.Length)
                        s1[j + 6] = data[ptr];
                    else
                        s1[j + 6] = 0xff;
                }
                s1[0x46] = (byte)clsCheckSum.getCheckSum(s1);
                if (!ftpbackend.ComSend(s1, 0x34))
                    break;
            }
            // progress becomes 0xEC1 = 3777, the GB-1000 FWcount, only when every frame and the
            // closing command succeed.
            if (i == 0xEC1)
            {
                s1 = new byte[] { 0xFE, 0x00, 0x4D, 0x03, 0x4E };
                if (ftpbackend.ComSend(s1, 0x34))
                    progress = 0xEc1;
                else
                    progress = 0x1E61;
            }
            else
                progress = 6000;
        }

        /// <summary>
        /// Runs every 1000 ms on the UI thread, so the worker's progress writes show up with up to
        /// a second of delay.
        /// </summary>
        private void timer1_Tick(object sender, System.EventArgs e)
        {
            if (progress < FWcount)
            {
                progressBarX1.Value = progress;
                // Integer percentage of the maximum. For example, 128 of 256 gives 50%.
                progressBarX1.Text = (progressBarX1.Value * 100 / progressBarX1.Maximum).ToString() + "%";
            }
            else
            {
                timer1.Enabled = false;
                progressBarX1.Visible = false;
                firmbtnUpgrade.Visible = true;
                firmbtnCancel.Visible = true;
                firmbtnBrowse.Enabled = true;

                // The flags are tested in the same order as in btnUpgrade_Click, so each branch
                // checks the codes of the worker that was started.
                if (clsDB.divLgnName1000)
                {
                    // 7770 (opening command), 6000 (a block) and 7777 (0x1E61, closing command)
                    // are the worker's failures.
                    if (progress == 7770 || progress == 7777 || progress == 6000)
                        MessageBoxEx.Show(clsDB.rm.GetString("msgFirmTimer"), clsDB.msgHead, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    // Success shows the done message and closes the form. A failure leaves the
                    // form open so the user can try again.
                    if (progress == FWcount)
                    {
                        MessageBoxEx.Show(clsDB.rm.GetString("msgFirmTimer1"), clsDB.msgHead, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        this.Close();
                    }
                }
                else if (!clsDB.divLgnName625)
                {
                    if (progress == 777 || progress == 600)
                        MessageBoxEx.Show(clsDB.rm.GetString("msgFirmTimer"), clsDB.msgHead, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    if (progress == FWcount)
                    {
                        MessageBoxEx.Show(clsDB.rm.GetString("msgFirmTimer1"), clsDB.msgHead, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        this.Close();
                    }
                }
                else if (clsDB.divLgnName625)
                {
                    if (progress == 555 || progress == 444)
                        MessageBoxEx.Show(clsDB.rm.GetString("msgFirmTimer"), clsDB.msgHead, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    if (progress == FWcount)
                    {
                        MessageBoxEx.Show(clsDB.rm.GetString("msgFirmTimer1"), clsDB.msgHead, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        this.Close();
                    }
                }

                // Both values are reset so the next run starts the bar and the polling from 0.
                progress = progressBarX1.Value = 0;
            }
        }
    }

}
