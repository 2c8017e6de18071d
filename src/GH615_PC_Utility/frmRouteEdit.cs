/*
 * Dialog that lets the user edit a route name and report the outcome through DialogResult. A
 * caller prefills the box with routeOrgName, shows the dialog and, after an OK result, reads the
 * text back with routeNameSend. Save sets OK only after its checks pass; Cancel sets No. Labels
 * come from the clsDB resource manager, and typed keys are limited to ASCII letters, digits and
 * backspace.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using System.Text.RegularExpressions;

namespace GH615_PC_Utility
{
    /// <summary>
    /// Dialog for editing a route name.
    /// </summary>
    public class frmRouteEdit : DevComponents.DotNetBar.Office2007Form
    {
        private DevComponents.DotNetBar.PanelEx panelEx1;
        private DevComponents.DotNetBar.Controls.GroupPanel routeEdit;
        private DevComponents.DotNetBar.Controls.TextBoxX txtfile;
        private DevComponents.DotNetBar.LabelX routelbl;
        private DevComponents.DotNetBar.ButtonX RoutebtnCancel;
        private DevComponents.DotNetBar.ButtonX RoutebtnSave;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public frmRouteEdit()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            //Initial Culture
            SetUICulture();
        }

        /// <summary>
        /// Set resourece culture
        /// </summary>
        public void SetUICulture()
        {

            // Any exception while loading texts or fonts is caught here and reported with the
            // msgSetUICulture message, where each "+" is replaced by the current culture name.
            try
            {
                this.Text = clsDB.rm.GetString("routeEdit.Text");
                routeEdit.Text = clsDB.rm.GetString("routeEdit.Text");
                routelbl.Text = clsDB.rm.GetString("routeName.Text");
                RoutebtnSave.Text = clsDB.rm.GetString("btnSave.Text");
                RoutebtnCancel.Text = clsDB.rm.GetString("btnCancel.Text");

                //Fong size set change for some languages
                if (clsDB.CultureInfo == "zh-CHT" || clsDB.CultureInfo == "ja")
                {
                    // For zh-CHT and ja only, the group panel, label and both buttons get a 9.25
                    // pt Arial font; other cultures keep the designer fonts.
                    Font ft = new Font("Arial", 9.25f, FontStyle.Regular, GraphicsUnit.Point, ((System.Byte)(0)));
                    routeEdit.Font = ft;
                    routelbl.Font = ft;
                    RoutebtnSave.Font = ft;
                    RoutebtnCancel.Font = ft;
                }
            }
            catch
            {
                MessageBoxEx.Show(clsDB.rm.GetString("msgSetUICulture").Replace("+", clsDB.CultureInfo), clsDB.msgHead, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        private void rutEnterNameTxtBox_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // Setting Handled to true drops the character, so only a-z, A-Z, 0-9 and backspace
            // reach the text box; every other character, including other control characters, is
            // ignored.
            if ((e.KeyChar >= 'a' && e.KeyChar <= 'z') ||
                 (e.KeyChar >= 'A' && e.KeyChar <= 'Z') ||
                     (e.KeyChar >= '0' && e.KeyChar <= '9') ||
                     (e.KeyChar == Convert.ToChar(Keys.Back)))
                e.Handled = false;
            else
                e.Handled = true;
        }

        /// <summary>
        /// Gives back the current text twice, through the out parameter and as the return value, so
        /// the caller can use either.
        /// </summary>
        public string routeNameSend(out string routeNM)
        {
            routeNM = this.txtfile.Text;
            return routeNM;
        }

        private void RoutebtnCancel_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.No;
            this.Close();
        }

        /// <summary>
        /// Route edit function
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RoutebtnSave_Click(object sender, System.EventArgs e)
        {
            //Route Name Edit funciton
            if (txtfile.Text.Trim() == string.Empty)
            {

                // An empty or whitespace-only name shows a message, clears the box and returns
                // focus to it without closing the dialog.
                MessageBoxEx.Show(clsDB.rm.GetString("msgRoutebtnNew"), clsDB.msgHead, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                txtfile.Text = "";
                txtfile.Focus();
            }
            else
            {
                // IsMatch succeeds if at least one ASCII letter or digit appears anywhere in the
                // text. This check also covers text that did not go through the key filter, such
                // as a value set by routeOrgName.
                string pattern = "[A-Za-z0-9]";
                Regex r = new Regex(pattern);
                if (!r.IsMatch(txtfile.Text) || txtfile.Text.Contains("'") || txtfile.Text.Contains("\""))
                {
                    // Text with no letter or digit, or with a single or double quote, is rejected
                    // the same way: message, cleared box, focus, dialog left open.
                    MessageBoxEx.Show(clsDB.rm.GetString("msgLgnbtnNew1"), clsDB.msgHead, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    txtfile.Text = "";
                    txtfile.Focus();
                }
                else
                {
                    // OK is set only after both checks pass, so a caller that tests for OK gets a
                    // non-blank name containing at least one letter or digit and no quotes.
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
            }

        }

        /// <summary>
        /// preserving original name
        /// </summary>
        /// <param name="orgName"></param>
        public void routeOrgName(string orgName)
        {
            txtfile.Text = orgName;
        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmRouteEdit));
            this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.routeEdit = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.txtfile = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.routelbl = new DevComponents.DotNetBar.LabelX();
            this.RoutebtnCancel = new DevComponents.DotNetBar.ButtonX();
            this.RoutebtnSave = new DevComponents.DotNetBar.ButtonX();
            this.panelEx1.SuspendLayout();
            this.routeEdit.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelEx1
            // 
            this.panelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.panelEx1.Controls.Add(this.routeEdit);
            this.panelEx1.Location = new System.Drawing.Point(-1, -1);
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
            this.panelEx1.TabIndex = 34;

            // routeEdit
            // 
            this.routeEdit.CanvasColor = System.Drawing.SystemColors.Control;
            this.routeEdit.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.routeEdit.Controls.Add(this.txtfile);
            this.routeEdit.Controls.Add(this.routelbl);
            this.routeEdit.Controls.Add(this.RoutebtnCancel);
            this.routeEdit.Controls.Add(this.RoutebtnSave);
            this.routeEdit.Location = new System.Drawing.Point(6, 5);
            this.routeEdit.Name = "routeEdit";
            this.routeEdit.Size = new System.Drawing.Size(396, 107);
            // 
            // 
            // 
            this.routeEdit.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.routeEdit.Style.BackColorGradientAngle = 90;
            this.routeEdit.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.routeEdit.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.routeEdit.Style.BorderBottomWidth = 1;
            this.routeEdit.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.routeEdit.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.routeEdit.Style.BorderLeftWidth = 1;
            this.routeEdit.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.routeEdit.Style.BorderRightWidth = 1;
            this.routeEdit.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.routeEdit.Style.BorderTopWidth = 1;
            this.routeEdit.Style.CornerDiameter = 4;
            this.routeEdit.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.routeEdit.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.routeEdit.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.routeEdit.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.routeEdit.TabIndex = 43;
            this.routeEdit.Text = "Route Name Edit";

            // 
            // txtfile
            // 
            // 
            // 
            // 
            this.txtfile.Border.Class = "TextBoxBorder";
            this.txtfile.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.World);
            this.txtfile.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.txtfile.Location = new System.Drawing.Point(91, 16);
            this.txtfile.MaxLength = 14;
            this.txtfile.Name = "txtfile";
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
            // RoutebtnSave
            // 
            this.RoutebtnSave.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.RoutebtnSave.Location = new System.Drawing.Point(227, 48);
            this.RoutebtnSave.Name = "RoutebtnSave";
            this.RoutebtnSave.Size = new System.Drawing.Size(73, 25);
            this.RoutebtnSave.TabIndex = 49;
            this.RoutebtnSave.Text = "&SAVE";
            this.RoutebtnSave.Click += new System.EventHandler(this.RoutebtnSave_Click);

            // 
            // frmRouteEdit
            // 
            this.AcceptButton = this.RoutebtnSave;
            this.CancelButton = this.RoutebtnCancel;
            this.ClientSize = new System.Drawing.Size(409, 116);
            this.Controls.Add(this.panelEx1);
            this.Font = new System.Drawing.Font("Arial", 8.25F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmRouteEdit";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Route Name Edit";
            this.panelEx1.ResumeLayout(false);
            this.routeEdit.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
