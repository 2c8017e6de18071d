/*
 * Dialog for choosing the serial port the program uses. On load it reads the system's port names,
 * reduces each to its number, sorts the numbers and binds them to the drop-down as COM names, then
 * preselects the entry equal to clsBackend.poName. OK saves the chosen port at a fixed 115200 baud
 * through clsBackend.writePortFile. Scan closes with DialogResult.No and Cancel closes with
 * DialogResult.Cancel, so the caller decides what follows. The form's texts come from clsDB.rm
 * when it is constructed.
 */
using System;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using DevComponents.DotNetBar.Rendering;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.IO.Ports;
using System.Data;
using Microsoft.Win32;
using System.Globalization;
using System.Resources;
using System.Text;

namespace GH615_PC_Utility
{
    public class FrmConfiguration : Office2007Form
    {
        private PanelEx panelEx1;
        private GroupPanel manConfgp;
        private ComboBox cboPortName;
        private ButtonX manConCancel;
        private ButtonX manConbtnScan;
        private LabelX manConlblBaud;
        private LabelX manConlblCom;
        private ButtonX manConOk;
        private IContainer components = null;

        #region Default
        public FrmConfiguration()
        {
            InitializeComponent();
            // SetUICulture has to run after InitializeComponent, because it writes to controls
            // that exist only once InitializeComponent has created them.
            SetUICulture();
        }
        /// <summary>
        /// Set text of Form UI by selected Culture system
        /// </summary>
        public void SetUICulture()
        {
            try
            {
                manConbtnScan.Text = clsDB.rm.GetString("manConbtnScan.Text");
                manConCancel.Text=clsDB.rm.GetString("btnCancel.Text");
                manConOk.Text = clsDB.rm.GetString("ActbtnOk.Text");
                manConfgp.Text = clsDB.rm.GetString("manConfgp.Text");
                manConlblBaud.Text = clsDB.rm.GetString("manConlblBaud.Text");
                manConlblCom.Text = clsDB.rm.GetString("manConlblCom.Text");
                this.Text = clsDB.rm.GetString("manthis.Text"); //Manual Configuration
                // For zh-CHT, the buttons, group panel and labels get a 9.25 pt Arial in place of
                // the 8 pt Arial the designer gives the group panel.
                if (clsDB.CultureInfo == "zh-CHT")
                {
                    Font lbf = new Font("Arial", 9.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
                    manConbtnScan.Font = lbf;
                    manConbtnScan.Font = lbf;
                    manConCancel.Font = lbf;
                    manConOk.Font = lbf;
                    manConfgp.Font = lbf;
                    manConlblBaud.Font = lbf;
                    manConlblCom.Font = lbf;
                }
            }
            catch
            {
                // If any lookup fails, the "+" in the message is replaced by the culture name.
                // Texts assigned before the failure stay as they are.
                MessageBoxEx.Show(clsDB.rm.GetString("msgSetUICulture").Replace("+", clsDB.CultureInfo), clsDB.msgHead, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
        #endregion
        /// <summary>
        /// Sort port names by their number
        /// </summary>
        private void ShortPortName()
        {
            string[] portNameArr = SerialPort.GetPortNames();
            int[] icomport = new int[portNameArr.Length];
            for (int i = 0; i < portNameArr.Length; i++)
            {
                try
                {
                    // This is the usual case: for a name like "COM12", dropping the first three
                    // characters leaves "12".
                    icomport[i] = Convert.ToInt32(portNameArr[i].Remove(0, 3));
                }
                catch (Exception)
                {
                    // Every non-digit character becomes a space so that only the numbers remain;
                    // the last of them is the port number, e.g. "/dev/ttyS1a2" gives 2.
                    for (int k = 0; k < portNameArr[i].Length; k++)
                    {
                        int ascii = portNameArr[i][k];
                        if (ascii < '0' || ascii > '9')
                        {
                            portNameArr[i] =
                                portNameArr[i].Replace(Convert.ToChar(ascii),
                                                       ' ');
                        }
                    }
                    string[] numbers = portNameArr[i].Trim().Split(' ');
                    icomport[i] = Convert.ToInt32(numbers[numbers.Length - 1]);
                }
            }
            // Sorting as integers puts COM2 before COM10, which string order would not. For
            // example, {"COM10","COM2"} gives {10,2}, which sorts to {2,10} and is rebuilt as
            // "COM2","COM10". Every entry is rebuilt with the COM prefix, whatever its original
            // form was.
            Array.Sort(icomport);
            for (int i = 0; i < icomport.Length; i++)
                portNameArr[i] = "COM" + icomport[i];
            // Binding the array replaces the single empty placeholder item that
            // InitializeComponent adds.
            cboPortName.DataSource = portNameArr;
        }
        /// <summary>
        /// selected COM port number
        /// </summary>
        private void FrmConfiguration_Load(object sender, EventArgs e)
        {
            clsBackend comPort = new clsBackend();
            // The static clsBackend.poName is compared below, after GetComPort has run on this
            // instance.
            comPort.GetComPort();
            ShortPortName();
            if (cboPortName.Items.Count > 0)
            {
                // Index 0 stays selected when no entry equals the saved name.
                cboPortName.SelectedIndex = 0;
                for (int i = 0; i < cboPortName.Items.Count; i++)
                {
                    // Equality, so a saved "COM1" does not also match "COM10".
                    if (cboPortName.Items[i].ToString() == clsBackend.poName)
                        cboPortName.SelectedIndex = i;
                }
            }
            else
            {
                MessageBoxEx.Show(clsDB.rm.GetString("msgConfLoad"), clsDB.msgHead, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }
        /// <summary>
        /// Serial port Cancel
        /// </summary>
        private void manConCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
        /// <summary>
        /// Serial port Scan
        /// </summary>
        private void manConbtnScan_Click(object sender, EventArgs e)
        {
            // No is the result the caller receives for a scan request, which keeps it distinct
            // from Cancel.
            DialogResult = DialogResult.No;
            Close();
        }
        /// <summary>
        /// Save selected Serial port
        /// </summary>
        private void manConOk_Click(object sender, EventArgs e)
        {
            if (cboPortName.SelectedItem != null)
            {
                string portName = cboPortName.SelectedItem.ToString();
                clsBackend writeport = new clsBackend();
                // The baud rate is fixed at 115200, and the baud label is hidden in the layout.
                // With nothing selected, nothing is written, but the form still closes.
                writeport.writePortFile(portName, 115200);
            }
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// AcceptButton is the Scan button, so Enter starts a scan rather than confirming OK. Esc
        /// maps to Cancel through CancelButton.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FrmConfiguration));
            panelEx1 = new PanelEx();
            manConfgp = new GroupPanel();
            manConOk = new ButtonX();
            manConlblCom = new LabelX();
            manConlblBaud = new LabelX();
            cboPortName = new ComboBox();
            manConCancel = new ButtonX();
            manConbtnScan = new ButtonX();
            panelEx1.SuspendLayout();
            manConfgp.SuspendLayout();
            SuspendLayout();
            // panelEx1
            panelEx1.CanvasColor = SystemColors.Control;
            panelEx1.ColorSchemeStyle = eDotNetBarStyle.Office2007;
            panelEx1.Controls.Add(manConfgp);
            panelEx1.Location = new Point(-5, 0);
            panelEx1.Name = "panelEx1";
            panelEx1.Size = new Size(304, 101);
            panelEx1.Style.Alignment = StringAlignment.Center;
            panelEx1.Style.BackColor1.ColorSchemePart = eColorSchemePart.PanelBackground;
            panelEx1.Style.BackColor2.ColorSchemePart = eColorSchemePart.PanelBackground2;
            panelEx1.Style.Border = eBorderType.SingleLine;
            panelEx1.Style.BorderColor.ColorSchemePart = eColorSchemePart.PanelBorder;
            panelEx1.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
            panelEx1.Style.GradientAngle = 90;
            panelEx1.TabIndex = 31;
            // manConfgp
            manConfgp.CanvasColor = SystemColors.Control;
            manConfgp.ColorSchemeStyle = eDotNetBarStyle.Office2007;
            manConfgp.Controls.Add(manConOk);
            manConfgp.Controls.Add(manConlblCom);
            manConfgp.Controls.Add(manConlblBaud);
            manConfgp.Controls.Add(cboPortName);
            manConfgp.Controls.Add(manConCancel);
            manConfgp.Controls.Add(manConbtnScan);
            manConfgp.Font = new Font("Arial", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            manConfgp.Location = new Point(11, 5);
            manConfgp.Name = "manConfgp";
            manConfgp.Size = new Size(290, 89);
            manConfgp.Style.BackColor2SchemePart = eColorSchemePart.PanelBackground2;
            manConfgp.Style.BackColorGradientAngle = 90;
            manConfgp.Style.BackColorSchemePart = eColorSchemePart.PanelBackground;
            manConfgp.Style.BorderBottom = eStyleBorderType.Solid;
            manConfgp.Style.BorderBottomWidth = 1;
            manConfgp.Style.BorderColorSchemePart = eColorSchemePart.PanelBorder;
            manConfgp.Style.BorderLeft = eStyleBorderType.Solid;
            manConfgp.Style.BorderLeftWidth = 1;
            manConfgp.Style.BorderRight = eStyleBorderType.Solid;
            manConfgp.Style.BorderRightWidth = 1;
            manConfgp.Style.BorderTop = eStyleBorderType.Solid;
            manConfgp.Style.BorderTopWidth = 1;
            manConfgp.Style.CornerDiameter = 4;
            manConfgp.Style.CornerType = eCornerType.Rounded;
            manConfgp.Style.TextAlignment = eStyleTextAlignment.Center;
            manConfgp.Style.TextColorSchemePart = eColorSchemePart.PanelText;
            manConfgp.Style.TextLineAlignment = eStyleTextAlignment.Near;
            manConfgp.TabIndex = 43;
            manConfgp.Text = "COM Port/ Baud Rate Setting";
            // manConOk
            manConOk.AccessibleRole = AccessibleRole.PushButton;
            manConOk.Location = new Point(124, 38);
            manConOk.Name = "manConOk";
            manConOk.Size = new Size(67, 25);
            manConOk.TabIndex = 48;
            manConOk.Text = "&OK";
            manConOk.Click += new EventHandler(manConOk_Click);
            // manConlblCom
            manConlblCom.Location = new Point(8, 10);
            manConlblCom.Name = "manConlblCom";
            manConlblCom.Size = new Size(95, 23);
            manConlblCom.TabIndex = 47;
            manConlblCom.Text = "COM Port:";
            // manConlblBaud
            manConlblBaud.AutoSize = true;
            manConlblBaud.Location = new Point(8, 77);
            manConlblBaud.Name = "manConlblBaud";
            manConlblBaud.Size = new Size(58, 16);
            manConlblBaud.TabIndex = 45;
            manConlblBaud.Text = "Baud Rate";
            manConlblBaud.Visible = false;
            // cboPortName
            cboPortName.DropDownStyle = ComboBoxStyle.DropDownList;
            cboPortName.FormattingEnabled = true;
            cboPortName.Items.AddRange(new object[] { "" });
            cboPortName.Location = new Point(103, 10);
            cboPortName.Name = "cboPortName";
            cboPortName.Size = new Size(138, 22);
            cboPortName.TabIndex = 44;
            // manConCancel
            manConCancel.AccessibleRole = AccessibleRole.PushButton;
            manConCancel.DialogResult = DialogResult.Cancel;
            manConCancel.Location = new Point(197, 38);
            manConCancel.Name = "manConCancel";
            manConCancel.Size = new Size(68, 25);
            manConCancel.TabIndex = 41;
            manConCancel.Text = "&Cancel";
            manConCancel.Click += new EventHandler(manConCancel_Click);
            // manConbtnScan
            manConbtnScan.AccessibleRole = AccessibleRole.PushButton;
            manConbtnScan.Location = new Point(8, 38);
            manConbtnScan.Name = "manConbtnScan";
            manConbtnScan.Size = new Size(83, 25);
            manConbtnScan.TabIndex = 43;
            manConbtnScan.Text = "&Scan";
            manConbtnScan.Click += new EventHandler(manConbtnScan_Click);
            // FrmConfiguration
            AcceptButton = manConbtnScan;
            AutoScaleMode = AutoScaleMode.Inherit;
            CancelButton = manConCancel;
            ClientSize = new Size(298, 96);
            Controls.Add(panelEx1);
            Font = new Font("Arial", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            FormBorderStyle = FormBorderStyle.Fixed3D;
            Icon = ((Icon)(resources.GetObject("$this.Icon")));
            Location = new Point(460, 460);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FrmConfiguration";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Manual Configuration";
            Load += new EventHandler(FrmConfiguration_Load);
            panelEx1.ResumeLayout(false);
            manConfgp.ResumeLayout(false);
            manConfgp.PerformLayout();
            ResumeLayout(false);
        }
    }
}
