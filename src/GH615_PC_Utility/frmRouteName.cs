/*
 * Shows a small modal dialog that asks for a new route name and offers the current date and time
 * as the default. The labels come from the shared resource manager in clsDB. OK checks the text
 * and closes the form with DialogResult.OK. The calling code then reads the name through
 * routeNameSend. Cancel closes the form with DialogResult.No.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using System.Data.SqlClient;
using System.Globalization;
using System.Resources;


namespace GH615_PC_Utility
{
    public class frmRouteName : DevComponents.DotNetBar.Office2007Form
    {
        private DevComponents.DotNetBar.PanelEx panelEx1;
        private DevComponents.DotNetBar.Controls.GroupPanel routeNew;
        private DevComponents.DotNetBar.LabelX routelbl;
        private DevComponents.DotNetBar.ButtonX RoutebtnCancel;
        private DevComponents.DotNetBar.ButtonX RoutebtnNew;
        private DevComponents.DotNetBar.Controls.TextBoxX txtfile;
        
        private System.ComponentModel.IContainer components = null;

        // Constructor
        public frmRouteName()
        {
            InitializeComponent();
            SetUICulture();
            // The default is set in code, so the KeyPress filter never sees it, and its hyphens,
            // comma and colons stay in the box even though they cannot be typed.
            txtfile.Text = System.DateTime.Now.ToString("yyyy-M-d,HH:mm:ss");
        }

        public void SetUICulture()
        {
            try
            {
                this.Text = clsDB.rm.GetString("routeform.Text");
                
                routeNew.Text = clsDB.rm.GetString("routeGp.Text");
                                           
                routelbl.Text = clsDB.rm.GetString("routeName.Text");
                                 
                RoutebtnNew.Text = clsDB.rm.GetString("ActbtnOk.Text");
                
                RoutebtnCancel.Text = clsDB.rm.GetString("btnCancel.Text");

                // Only these two culture names switch to a slightly larger Arial font, and only
                // for the group panel, label and buttons, not for the text box or the title bar.
                if (clsDB.CultureInfo == "zh-CHT" || clsDB.CultureInfo == "ja")
                {
                    Font font1 = new Font("Arial", 9.25f, FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                    routeNew.Font = font1;
                    routelbl.Font = font1;
                    RoutebtnNew.Font = font1;
                    RoutebtnCancel.Font = font1;
                }
            }
            catch
            {
                // Every "+" in the localized message is replaced with the culture name that failed
                // to load.
                MessageBoxEx.Show(clsDB.rm.GetString("msgSetUICulture").Replace("+", clsDB.CultureInfo), clsDB.msgHead, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }

        }

        private void RoutebtnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.No;
            this.Close();
        }

        private void RoutebtnNew_Click(object sender, EventArgs e)
        {
            // If the text is only spaces, it is rejected and the box is cleared, so the user
            // starts from empty.
            if (txtfile.Text.Trim() == string.Empty)
            {
                MessageBoxEx.Show(clsDB.rm.GetString("msgRoutebtnNew"), clsDB.msgHead, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                txtfile.Text = "";
                return;
            }
            // IsMatch passes when at least one ASCII letter or digit appears anywhere in the text:
            // "a-" passes and "--" fails.
            string matchstring = "[A-Za-z0-9]";
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(matchstring);
            if (!regex.IsMatch(txtfile.Text) || txtfile.Text.Contains("'") || txtfile.Text.Contains("\""))
            {
                MessageBoxEx.Show(clsDB.rm.GetString("msgLgnbtnNew1"), clsDB.msgHead, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                txtfile.Text = "";
                return;
            }
           
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Setting Handled to true drops the typed character, so only ASCII letters, digits and
        /// Backspace reach the box.
        /// </summary>
        private void rutEnterNameTxtBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            if ((e.KeyChar >= 'a' && e.KeyChar <= 'z') || (e.KeyChar >= 'A' && e.KeyChar <= 'Z') ||
                 (e.KeyChar >= '0' && e.KeyChar <= '9') || (e.KeyChar == Convert.ToChar(Keys.Back)))
                e.Handled = false;
            else
                e.Handled = true;
        }
        
        /// <summary>
        /// Hands back the current, untrimmed box text both as the out value and as the return
        /// value, and is meant to be read once the dialog returns OK.
        /// </summary>
        public string routeNameSend(out string routeNM)
        {
            routeNM = txtfile.Text;
           
            return routeNM;
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmRouteName));
            this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.routeNew = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.txtfile = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.routelbl = new DevComponents.DotNetBar.LabelX();
            this.RoutebtnCancel = new DevComponents.DotNetBar.ButtonX();
            this.RoutebtnNew = new DevComponents.DotNetBar.ButtonX();
            this.panelEx1.SuspendLayout();
            this.routeNew.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelEx1
            // 
            this.panelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.panelEx1.Controls.Add(this.routeNew);
            this.panelEx1.Location = new System.Drawing.Point(-2, -2);
            this.panelEx1.Name = "panelEx1";
            this.panelEx1.Size = new System.Drawing.Size(411, 119);
            this.panelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.panelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.panelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.panelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.panelEx1.Style.GradientAngle = 90;
            this.panelEx1.TabIndex = 33;
            // 
            // routeNew
            // 
            this.routeNew.CanvasColor = System.Drawing.SystemColors.Control;
            this.routeNew.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.routeNew.Controls.Add(this.txtfile);
            this.routeNew.Controls.Add(this.routelbl);
            this.routeNew.Controls.Add(this.RoutebtnCancel);
            this.routeNew.Controls.Add(this.RoutebtnNew);
            this.routeNew.Location = new System.Drawing.Point(6, 5);
            this.routeNew.Name = "routeNew";
            this.routeNew.Size = new System.Drawing.Size(396, 107);
            this.routeNew.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.routeNew.Style.BackColorGradientAngle = 90;
            this.routeNew.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.routeNew.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.routeNew.Style.BorderBottomWidth = 1;
            this.routeNew.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.routeNew.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.routeNew.Style.BorderLeftWidth = 1;
            this.routeNew.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.routeNew.Style.BorderRightWidth = 1;
            this.routeNew.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.routeNew.Style.BorderTopWidth = 1;
            this.routeNew.Style.CornerDiameter = 4;
            this.routeNew.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.routeNew.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.routeNew.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.routeNew.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.routeNew.TabIndex = 43;
            this.routeNew.Text = "New Route Name";
            // 
            // txtfile
            // 
            this.txtfile.Border.Class = "TextBoxBorder";
            this.txtfile.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.World);
            this.txtfile.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.txtfile.Location = new System.Drawing.Point(91, 16);
            this.txtfile.MaxLength = 14;
            this.txtfile.Name = "txtfile";
            this.txtfile.ReadOnly = false;
            this.txtfile.Size = new System.Drawing.Size(209, 21);
            this.txtfile.TabIndex = 43;
            this.txtfile.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.rutEnterNameTxtBox_KeyPress);
            // 
            // routelbl
            // 
            this.routelbl.Location = new System.Drawing.Point(3, 6);
            this.routelbl.Name = "routelbl";
            this.routelbl.Size = new System.Drawing.Size(82, 40);
            this.routelbl.TabIndex = 42;
            this.routelbl.Text = "Route Name";
            this.routelbl.WordWrap = true;
            // 
            // RoutebtnCancel
            // 
            this.RoutebtnCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.RoutebtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.RoutebtnCancel.Location = new System.Drawing.Point(306, 48);
            this.RoutebtnCancel.Name = "RoutebtnCancel";
            this.RoutebtnCancel.Size = new System.Drawing.Size(68, 25);
            this.RoutebtnCancel.TabIndex = 48;
            this.RoutebtnCancel.Text = "&Cancel";
            this.RoutebtnCancel.Click += new System.EventHandler(this.RoutebtnCancel_Click);
            // 
            // RoutebtnNew
            // 
            this.RoutebtnNew.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.RoutebtnNew.Location = new System.Drawing.Point(227, 48);
            this.RoutebtnNew.Name = "RoutebtnNew";
            this.RoutebtnNew.Size = new System.Drawing.Size(73, 25);
            this.RoutebtnNew.TabIndex = 49;
            this.RoutebtnNew.Text = "&OK";
            this.RoutebtnNew.Click += new System.EventHandler(this.RoutebtnNew_Click);
            // 
            // frmRouteName
            // 
            this.AcceptButton = this.RoutebtnNew;
            this.CancelButton = this.RoutebtnCancel;
            this.ClientSize = new System.Drawing.Size(407, 114);
            this.Controls.Add(this.panelEx1);
            this.Font = new System.Drawing.Font("Arial", 8.25F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmRouteName";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "New Route";
            this.panelEx1.ResumeLayout(false);
            this.routeNew.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

    }
}
