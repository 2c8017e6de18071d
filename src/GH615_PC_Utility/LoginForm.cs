namespace GH615_PC_Utility
{
    using DevComponents.DotNetBar;
    using DevComponents.DotNetBar.Controls;
    using DevComponents.DotNetBar.Rendering;
    using DevComponents.Editors;
    using Microsoft.Win32;
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Reflection;
    using System.Resources;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Windows.Forms;

    public class LoginForm : Office2007Form
    {
        private IContainer components = null;
        private PanelEx lgnPanel1;
        private LabelX LgnSelectUserLabel;
        private PanelEx lgnNewUserPnl;
        private LabelX lgnEnterNameLbl;
        private TextBoxX lgnEnterNameTxtBox;
        private PanelEx lgnEditPnl;
        private TextBoxX lgnOldNameTxtBox;
        private TextBoxX lgnNewNameTxtBox;
        private LabelX lgnOldNameLbl;
        private LabelX lgnNewNameLbl;
        private ComboBoxEx lgnUserComboxBox;
        private ButtonX lgnOkBtn;
        private ButtonX lgnDeleteBtn;
        private ButtonX lgnEditBtn;
        private ButtonX lgnNewUserBtn;
        private ButtonX lgnCancelBtn1;
        private ButtonX lgnSaveBtn1;
        private ButtonX lgnCancelBtn2;
        private ButtonX lgnSaveBtn2;
        private ButtonX lgnCancelBtn;
        private ComboBoxEx lgnModelComboxBox;
        private LabelX LgnlblModel;
        private ComboItem ModelName;
        private ComboItem ModelName1;
        private ComboItem ModelName2;
        private ComboItem ModelName3;
        private ComboItem ModelName4;
        private ComboItem ModelName5;

        public LoginForm()
        {
            InitializeComponent();
            base.Office2007ColorTable = eOffice2007ColorScheme.Black;
            this.lgnNewUserPnl.Dock = DockStyle.Fill;
            this.lgnEditPnl.Dock = DockStyle.Fill;
            this.lgnPanel1.Dock = DockStyle.Fill;
            // The form is resized to about one panel's height because only one of the three docked
            // panels is visible at a time.
            base.Size = new Size(0x162, 0x92);
            // Screen text is localised before a model is selected so that message captions and
            // clsDB.rm are already set when later handlers use them.
            this.SetUICulture();
            this.lgnModelComboxBox.SelectedIndex = 0;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void firstTime()
        {
            clsDB ndb = new clsDB();
            ndb.ConString();
        }

        /// <summary>
        /// Returns null when the user table cannot be read. In that case the user is shown a
        /// message, FirstString is called and Application.Exit is requested, but the method still
        /// returns to the caller, so callers must handle null themselves.
        /// </summary>
        private DataSet GetDataSet()
        {
            clsDB ndb = new clsDB();
            NEWclsDB newndb = new NEWclsDB();
            DataSet set = newndb.UserData();
            if (set == null)
            {
                MessageBoxEx.Show(clsDB.rm.GetString("msgLgnLoad"), clsDB.msgHead, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                ndb.FirstString();
                Application.Exit();
            }
            return set;
        }

        private void InitializeComponent()
        {
            ComponentResourceManager manager = new ComponentResourceManager(typeof(LoginForm));
            this.lgnPanel1 = new PanelEx();
            this.lgnModelComboxBox = new ComboBoxEx();
            this.ModelName = new ComboItem();
            this.ModelName1 = new ComboItem();
            this.ModelName2 = new ComboItem();
            this.ModelName3 = new ComboItem();
            this.ModelName4 = new ComboItem();
            this.ModelName5 = new ComboItem();
            this.LgnlblModel = new LabelX();
            this.lgnCancelBtn = new ButtonX();
            this.lgnDeleteBtn = new ButtonX();
            this.lgnEditBtn = new ButtonX();
            this.lgnNewUserBtn = new ButtonX();
            this.lgnOkBtn = new ButtonX();
            this.lgnUserComboxBox = new ComboBoxEx();
            this.LgnSelectUserLabel = new LabelX();
            this.lgnNewUserPnl = new PanelEx();
            this.lgnEnterNameLbl = new LabelX();
            this.lgnEnterNameTxtBox = new TextBoxX();
            this.lgnCancelBtn1 = new ButtonX();
            this.lgnSaveBtn1 = new ButtonX();
            this.lgnEditPnl = new PanelEx();
            this.lgnNewNameLbl = new LabelX();
            this.lgnOldNameLbl = new LabelX();
            this.lgnCancelBtn2 = new ButtonX();
            this.lgnNewNameTxtBox = new TextBoxX();
            this.lgnSaveBtn2 = new ButtonX();
            this.lgnOldNameTxtBox = new TextBoxX();
            this.lgnPanel1.SuspendLayout();
            this.lgnNewUserPnl.SuspendLayout();
            this.lgnEditPnl.SuspendLayout();
            base.SuspendLayout();
            this.lgnPanel1.CanvasColor = SystemColors.Control;
            this.lgnPanel1.ColorSchemeStyle = eDotNetBarStyle.Office2007;
            this.lgnPanel1.Controls.Add(this.lgnModelComboxBox);
            this.lgnPanel1.Controls.Add(this.LgnlblModel);
            this.lgnPanel1.Controls.Add(this.lgnCancelBtn);
            this.lgnPanel1.Controls.Add(this.lgnDeleteBtn);
            this.lgnPanel1.Controls.Add(this.lgnEditBtn);
            this.lgnPanel1.Controls.Add(this.lgnNewUserBtn);
            this.lgnPanel1.Controls.Add(this.lgnOkBtn);
            this.lgnPanel1.Controls.Add(this.lgnUserComboxBox);
            this.lgnPanel1.Controls.Add(this.LgnSelectUserLabel);
            this.lgnPanel1.Location = new Point(0, 0x74);
            this.lgnPanel1.Name = "lgnPanel1";
            this.lgnPanel1.Size = new Size(0x158, 110);
            this.lgnPanel1.Style.Alignment = StringAlignment.Center;
            this.lgnPanel1.Style.BackColor1.ColorSchemePart = eColorSchemePart.PanelBackground;
            this.lgnPanel1.Style.BackColor2.ColorSchemePart = eColorSchemePart.PanelBackground2;
            this.lgnPanel1.Style.Border = eBorderType.SingleLine;
            this.lgnPanel1.Style.BorderColor.ColorSchemePart = eColorSchemePart.PanelBorder;
            this.lgnPanel1.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
            this.lgnPanel1.Style.GradientAngle = 90;
            this.lgnPanel1.StyleMouseDown.Alignment = StringAlignment.Center;
            this.lgnPanel1.StyleMouseDown.BorderColor.ColorSchemePart = eColorSchemePart.ItemPressedBorder;
            this.lgnPanel1.StyleMouseDown.ForeColor.ColorSchemePart = eColorSchemePart.ItemPressedText;
            this.lgnPanel1.StyleMouseOver.Alignment = StringAlignment.Center;
            this.lgnPanel1.StyleMouseOver.BorderColor.ColorSchemePart = eColorSchemePart.ItemHotBorder;
            this.lgnPanel1.StyleMouseOver.ForeColor.ColorSchemePart = eColorSchemePart.ItemHotText;
            this.lgnPanel1.TabIndex = 0;
            this.lgnModelComboxBox.DisplayMember = "Text";
            this.lgnModelComboxBox.DrawMode = DrawMode.OwnerDrawFixed;
            this.lgnModelComboxBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.lgnModelComboxBox.Font = new Font("Arial", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lgnModelComboxBox.FormattingEnabled = true;
            this.lgnModelComboxBox.ItemHeight = 0xf;
            this.lgnModelComboxBox.Items.AddRange(new object[] { this.ModelName, this.ModelName1, this.ModelName2, this.ModelName3, this.ModelName4, this.ModelName5 });
            this.lgnModelComboxBox.Location = new Point(0x63, 0x12);
            this.lgnModelComboxBox.Name = "lgnModelComboxBox";
            this.lgnModelComboxBox.Size = new Size(0x94, 0x15);
            this.lgnModelComboxBox.TabIndex = 60;
            this.lgnModelComboxBox.TabStop = false;
            this.ModelName.Text = "GH-505";
            this.ModelName1.Text = "GH-625(B/M)";
            this.ModelName2.Text = "GB-580P";
            this.ModelName3.Text = "GB-580B";
            this.ModelName4.Text = "GH-625XT";
            this.ModelName5.Text = "GB-1000";
            this.LgnlblModel.Font = new Font("Arial", 8f, FontStyle.Bold);
            this.LgnlblModel.Location = new Point(8, 20);
            this.LgnlblModel.Name = "LgnlblModel";
            this.LgnlblModel.Size = new Size(0x5e, 0x19);
            this.LgnlblModel.TabIndex = 0x3b;
            this.LgnlblModel.Text = "Select Model";
            this.LgnlblModel.TextLineAlignment = StringAlignment.Near;
            this.LgnlblModel.WordWrap = true;
            this.lgnCancelBtn.AccessibleRole = AccessibleRole.PushButton;
            this.lgnCancelBtn.DialogResult = DialogResult.Cancel;
            this.lgnCancelBtn.Location = new Point(12, 0x4e);
            this.lgnCancelBtn.Name = "lgnCancelBtn";
            this.lgnCancelBtn.Size = new Size(0x4b, 0x19);
            this.lgnCancelBtn.TabIndex = 0x3a;
            this.lgnCancelBtn.Text = "Cancel";
            this.lgnCancelBtn.Visible = false;
            this.lgnCancelBtn.Click += new EventHandler(this.lgnCancelBtn_Click);
            this.lgnDeleteBtn.AccessibleRole = AccessibleRole.PushButton;
            this.lgnDeleteBtn.Font = new Font("Arial", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lgnDeleteBtn.Location = new Point(0xfd, 0x4e);
            this.lgnDeleteBtn.Name = "lgnDeleteBtn";
            this.lgnDeleteBtn.Size = new Size(0x58, 0x19);
            this.lgnDeleteBtn.TabIndex = 0x39;
            this.lgnDeleteBtn.Text = "Delete";
            this.lgnDeleteBtn.Click += new EventHandler(this.lgnDeleteBtn_Click);
            this.lgnEditBtn.AccessibleRole = AccessibleRole.PushButton;
            this.lgnEditBtn.Font = new Font("Arial", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lgnEditBtn.Location = new Point(0xfd, 0x2f);
            this.lgnEditBtn.Name = "lgnEditBtn";
            this.lgnEditBtn.Size = new Size(0x58, 0x19);
            this.lgnEditBtn.TabIndex = 0x38;
            this.lgnEditBtn.Text = "Edit";
            this.lgnEditBtn.Click += new EventHandler(this.lgnEditBtn_Click);
            this.lgnNewUserBtn.AccessibleRole = AccessibleRole.PushButton;
            this.lgnNewUserBtn.Location = new Point(0xfd, 0x10);
            this.lgnNewUserBtn.Name = "lgnNewUserBtn";
            this.lgnNewUserBtn.Size = new Size(0x58, 0x19);
            this.lgnNewUserBtn.TabIndex = 0x37;
            this.lgnNewUserBtn.Text = "New User";
            this.lgnNewUserBtn.Click += new EventHandler(this.lgnNewUserBtn_Click);
            this.lgnOkBtn.AccessibleRole = AccessibleRole.PushButton;
            this.lgnOkBtn.Location = new Point(0x9c, 0x4e);
            this.lgnOkBtn.Name = "lgnOkBtn";
            this.lgnOkBtn.Size = new Size(0x58, 0x19);
            this.lgnOkBtn.TabIndex = 0x34;
            this.lgnOkBtn.Text = "Login";
            this.lgnOkBtn.Click += new EventHandler(this.lgnOkBtn_Click);
            this.lgnUserComboxBox.DisplayMember = "Text";
            this.lgnUserComboxBox.DrawMode = DrawMode.OwnerDrawFixed;
            this.lgnUserComboxBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.lgnUserComboxBox.Font = new Font("Arial", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lgnUserComboxBox.FormattingEnabled = true;
            this.lgnUserComboxBox.ItemHeight = 0xf;
            this.lgnUserComboxBox.Location = new Point(0x63, 0x2d);
            this.lgnUserComboxBox.Name = "lgnUserComboxBox";
            this.lgnUserComboxBox.Size = new Size(0x94, 0x15);
            this.lgnUserComboxBox.TabIndex = 5;
            this.lgnUserComboxBox.TabStop = false;
            this.LgnSelectUserLabel.Font = new Font("Arial", 8f, FontStyle.Bold);
            this.LgnSelectUserLabel.Location = new Point(8, 0x2f);
            this.LgnSelectUserLabel.Name = "LgnSelectUserLabel";
            this.LgnSelectUserLabel.Size = new Size(0x5e, 0x22);
            this.LgnSelectUserLabel.TabIndex = 1;
            this.LgnSelectUserLabel.Text = "Select User";
            this.LgnSelectUserLabel.TextLineAlignment = StringAlignment.Near;
            this.LgnSelectUserLabel.WordWrap = true;
            this.lgnNewUserPnl.CanvasColor = SystemColors.Control;
            this.lgnNewUserPnl.ColorSchemeStyle = eDotNetBarStyle.Office2007;
            this.lgnNewUserPnl.Controls.Add(this.lgnEnterNameLbl);
            this.lgnNewUserPnl.Controls.Add(this.lgnEnterNameTxtBox);
            this.lgnNewUserPnl.Controls.Add(this.lgnCancelBtn1);
            this.lgnNewUserPnl.Controls.Add(this.lgnSaveBtn1);
            this.lgnNewUserPnl.Location = new Point(0, 0);
            this.lgnNewUserPnl.Name = "lgnNewUserPnl";
            this.lgnNewUserPnl.Size = new Size(0x158, 110);
            this.lgnNewUserPnl.Style.Alignment = StringAlignment.Center;
            this.lgnNewUserPnl.Style.BackColor1.ColorSchemePart = eColorSchemePart.PanelBackground;
            this.lgnNewUserPnl.Style.BackColor2.ColorSchemePart = eColorSchemePart.PanelBackground2;
            this.lgnNewUserPnl.Style.Border = eBorderType.SingleLine;
            this.lgnNewUserPnl.Style.BorderColor.ColorSchemePart = eColorSchemePart.PanelBorder;
            this.lgnNewUserPnl.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
            this.lgnNewUserPnl.Style.GradientAngle = 90;
            this.lgnNewUserPnl.StyleMouseDown.Alignment = StringAlignment.Center;
            this.lgnNewUserPnl.StyleMouseDown.BorderColor.ColorSchemePart = eColorSchemePart.ItemPressedBorder;
            this.lgnNewUserPnl.StyleMouseDown.ForeColor.ColorSchemePart = eColorSchemePart.ItemPressedText;
            this.lgnNewUserPnl.StyleMouseOver.Alignment = StringAlignment.Center;
            this.lgnNewUserPnl.StyleMouseOver.BorderColor.ColorSchemePart = eColorSchemePart.ItemHotBorder;
            this.lgnNewUserPnl.StyleMouseOver.ForeColor.ColorSchemePart = eColorSchemePart.ItemHotText;
            this.lgnNewUserPnl.TabIndex = 2;
            this.lgnEnterNameLbl.Font = new Font("Arial", 8.25f, FontStyle.Bold);
            this.lgnEnterNameLbl.Location = new Point(0x12, 0x22);
            this.lgnEnterNameLbl.Name = "lgnEnterNameLbl";
            this.lgnEnterNameLbl.Size = new Size(0x54, 0x1d);
            this.lgnEnterNameLbl.TabIndex = 1;
            this.lgnEnterNameLbl.Text = "Username";
            this.lgnEnterNameLbl.TextLineAlignment = StringAlignment.Near;
            this.lgnEnterNameLbl.WordWrap = true;
            this.lgnEnterNameTxtBox.Border.Class = "TextBoxBorder";
            this.lgnEnterNameTxtBox.Location = new Point(0x7c, 0x21);
            this.lgnEnterNameTxtBox.MaxLength = 0x14;
            this.lgnEnterNameTxtBox.Name = "lgnEnterNameTxtBox";
            this.lgnEnterNameTxtBox.Size = new Size(0xa9, 0x16);
            this.lgnEnterNameTxtBox.TabIndex = 0;
            this.lgnEnterNameTxtBox.Leave += new EventHandler(this.lgnEnterNameTxtBox_Leave);
            this.lgnEnterNameTxtBox.KeyPress += new KeyPressEventHandler(this.lgnEnterNameTxtBox_KeyPress);
            this.lgnCancelBtn1.AccessibleRole = AccessibleRole.PushButton;
            this.lgnCancelBtn1.Location = new Point(0xee, 0x40);
            this.lgnCancelBtn1.Name = "lgnCancelBtn1";
            this.lgnCancelBtn1.Size = new Size(0x58, 0x19);
            this.lgnCancelBtn1.TabIndex = 0x3d;
            this.lgnCancelBtn1.Text = "Cancel";
            this.lgnCancelBtn1.Click += new EventHandler(this.lgnCancelBtn1_Click);
            this.lgnSaveBtn1.AccessibleRole = AccessibleRole.PushButton;
            this.lgnSaveBtn1.Location = new Point(0x8f, 0x40);
            this.lgnSaveBtn1.Name = "lgnSaveBtn1";
            this.lgnSaveBtn1.Size = new Size(0x58, 0x19);
            this.lgnSaveBtn1.TabIndex = 0x3a;
            this.lgnSaveBtn1.Text = "Save";
            this.lgnSaveBtn1.Click += new EventHandler(this.lgnSaveBtn1_Click);
            this.lgnEditPnl.CanvasColor = SystemColors.Control;
            this.lgnEditPnl.ColorSchemeStyle = eDotNetBarStyle.Office2007;
            this.lgnEditPnl.Controls.Add(this.lgnNewNameLbl);
            this.lgnEditPnl.Controls.Add(this.lgnOldNameLbl);
            this.lgnEditPnl.Controls.Add(this.lgnCancelBtn2);
            this.lgnEditPnl.Controls.Add(this.lgnNewNameTxtBox);
            this.lgnEditPnl.Controls.Add(this.lgnSaveBtn2);
            this.lgnEditPnl.Controls.Add(this.lgnOldNameTxtBox);
            this.lgnEditPnl.Location = new Point(0, 0xe8);
            this.lgnEditPnl.Name = "lgnEditPnl";
            this.lgnEditPnl.Size = new Size(0x158, 110);
            this.lgnEditPnl.Style.Alignment = StringAlignment.Center;
            this.lgnEditPnl.Style.BackColor1.ColorSchemePart = eColorSchemePart.PanelBackground;
            this.lgnEditPnl.Style.BackColor2.ColorSchemePart = eColorSchemePart.PanelBackground2;
            this.lgnEditPnl.Style.Border = eBorderType.SingleLine;
            this.lgnEditPnl.Style.BorderColor.ColorSchemePart = eColorSchemePart.PanelBorder;
            this.lgnEditPnl.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
            this.lgnEditPnl.Style.GradientAngle = 90;
            this.lgnEditPnl.StyleMouseDown.Alignment = StringAlignment.Center;
            this.lgnEditPnl.StyleMouseDown.BorderColor.ColorSchemePart = eColorSchemePart.ItemPressedBorder;
            this.lgnEditPnl.StyleMouseDown.ForeColor.ColorSchemePart = eColorSchemePart.ItemPressedText;
            this.lgnEditPnl.StyleMouseOver.Alignment = StringAlignment.Center;
            this.lgnEditPnl.StyleMouseOver.BorderColor.ColorSchemePart = eColorSchemePart.ItemHotBorder;
            this.lgnEditPnl.StyleMouseOver.ForeColor.ColorSchemePart = eColorSchemePart.ItemHotText;
            this.lgnEditPnl.TabIndex = 3;
            this.lgnNewNameLbl.Font = new Font("Arial", 8.25f, FontStyle.Bold);
            this.lgnNewNameLbl.Location = new Point(12, 0x30);
            this.lgnNewNameLbl.Name = "lgnNewNameLbl";
            this.lgnNewNameLbl.Size = new Size(0x6b, 0x20);
            this.lgnNewNameLbl.TabIndex = 3;
            this.lgnNewNameLbl.Text = "New Username";
            this.lgnNewNameLbl.TextLineAlignment = StringAlignment.Near;
            this.lgnNewNameLbl.WordWrap = true;
            this.lgnOldNameLbl.AutoSize = true;
            this.lgnOldNameLbl.Font = new Font("Arial", 8.25f, FontStyle.Bold);
            this.lgnOldNameLbl.Location = new Point(12, 0x17);
            this.lgnOldNameLbl.Name = "lgnOldNameLbl";
            this.lgnOldNameLbl.Size = new Size(0x3d, 0x10);
            this.lgnOldNameLbl.TabIndex = 2;
            this.lgnOldNameLbl.Text = "Username";
            this.lgnOldNameLbl.TextLineAlignment = StringAlignment.Near;
            this.lgnCancelBtn2.AccessibleRole = AccessibleRole.PushButton;
            this.lgnCancelBtn2.Location = new Point(0xee, 0x4c);
            this.lgnCancelBtn2.Name = "lgnCancelBtn2";
            this.lgnCancelBtn2.Size = new Size(0x58, 0x19);
            this.lgnCancelBtn2.TabIndex = 60;
            this.lgnCancelBtn2.Text = "Cancel";
            this.lgnCancelBtn2.Click += new EventHandler(this.lgnCancelBtn2_Click);
            this.lgnNewNameTxtBox.Border.Class = "TextBoxBorder";
            this.lgnNewNameTxtBox.Location = new Point(0x7d, 0x2d);
            this.lgnNewNameTxtBox.MaxLength = 0x14;
            this.lgnNewNameTxtBox.Name = "lgnNewNameTxtBox";
            this.lgnNewNameTxtBox.Size = new Size(0xac, 0x16);
            this.lgnNewNameTxtBox.TabIndex = 1;
            this.lgnNewNameTxtBox.Leave += new EventHandler(this.lgnNewNameTxtBox_Leave);
            this.lgnNewNameTxtBox.KeyPress += new KeyPressEventHandler(this.lgnNewNameTxtBox_KeyPress);
            this.lgnSaveBtn2.AccessibleRole = AccessibleRole.PushButton;
            this.lgnSaveBtn2.Location = new Point(0x8f, 0x4c);
            this.lgnSaveBtn2.Name = "lgnSaveBtn2";
            this.lgnSaveBtn2.Size = new Size(0x58, 0x19);
            this.lgnSaveBtn2.TabIndex = 0x3b;
            this.lgnSaveBtn2.Text = "Save";
            this.lgnSaveBtn2.Click += new EventHandler(this.lgnSaveBtn2_Click);
            this.lgnOldNameTxtBox.Border.Class = "TextBoxBorder";
            this.lgnOldNameTxtBox.Location = new Point(0x7d, 0x14);
            this.lgnOldNameTxtBox.Name = "lgnOldNameTxtBox";
            this.lgnOldNameTxtBox.Size = new Size(0xac, 0x16);
            this.lgnOldNameTxtBox.TabIndex = 0;
            base.AcceptButton = this.lgnOkBtn;
            base.AutoScaleDimensions = new SizeF(6f, 14f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.CancelButton = this.lgnCancelBtn;
            base.ClientSize = new Size(0x158, 0x15c);
            base.Controls.Add(this.lgnEditPnl);
            base.Controls.Add(this.lgnNewUserPnl);
            base.Controls.Add(this.lgnPanel1);
            base.Font = new Font("Arial", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            base.FormBorderStyle = FormBorderStyle.Fixed3D;
            base.Icon = (Icon)manager.GetObject("$this.Icon");
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "LoginForm";
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "g-Sport PC Utility - Login  Form";
            base.Load += new EventHandler(this.LoginForm_Load);
            base.FormClosed += new FormClosedEventHandler(this.LoginForm_FormClosed);
            base.FormClosing += new FormClosingEventHandler(this.LoginForm_FormClosing);
            this.lgnPanel1.ResumeLayout(false);
            this.lgnNewUserPnl.ResumeLayout(false);
            this.lgnEditPnl.ResumeLayout(false);
            this.lgnEditPnl.PerformLayout();
            base.ResumeLayout(false);
        }

        private void LoginForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            Application.Exit();
        }

        private void LoginForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing this form any way ends the whole application, not just the login screen.
            Application.Exit();
        }

        private void LoginForm_Load(object sender, EventArgs e)
        {
            // An empty user name is treated as the first start in this process, so the database
            // connection string is set up before the user table is read.
            if (clsDB.uName == "")
            {
                this.firstTime();
            }
            DataSet dataSet = this.GetDataSet();
            if (dataSet == null)
            {
                Application.Exit();
            }
            else
            {
                // The combo box binds through the DataSet's view manager, so the display and value
                // members must use the "table.column" form.
                this.lgnUserComboxBox.DataSource = dataSet.DefaultViewManager;
                this.lgnUserComboxBox.DisplayMember = @"tbllogin.UserName";
                this.lgnUserComboxBox.ValueMember = @"tbllogin.id";
                if (this.lgnUserComboxBox.Items.Count > 0)
                {
                    this.lgnUserComboxBox.SelectedIndex = 0;
                }
                this.lgnNewNameTxtBox.Focus();
                this.lgnPanel1.Visible = true;
                this.lgnNewUserPnl.Visible = false;
                this.lgnEditPnl.Visible = false;
                // When there are no profiles, the screen opens directly on the new-user panel with
                // the login, edit and delete buttons disabled, and Enter and Esc are routed to
                // that panel's Save and Cancel buttons.
                if (dataSet.Tables[0].Rows.Count == 0)
                {
                    this.lgnDeleteBtn.Enabled = false;
                    this.lgnEditBtn.Enabled = false;
                    this.lgnOkBtn.Enabled = false;
                    this.lgnPanel1.Visible = false;
                    this.lgnNewUserPnl.Visible = true;
                    this.lgnEditPnl.Visible = false;
                    this.lgnEnterNameTxtBox.Text = "";
                    this.lgnEnterNameTxtBox.Focus();
                    base.AcceptButton = this.lgnSaveBtn1;
                    base.CancelButton = this.lgnCancelBtn1;
                }
                else
                {
                    this.ReadLogName();
                }
            }
        }

        public void ReadLogName()
        {
            StreamReader reader = null;
            try
            {
                string str = "";
                reader = new StreamReader(AppDomain.CurrentDomain.BaseDirectory + "LogInfo.ini");
                ArrayList list = new ArrayList();
                while (str != null)
                {
                    str = reader.ReadLine();
                    if (str != null)
                    {
                        list.Add(str.Trim());
                    }
                }
                // LogInfo.ini is expected to hold the model index on its first line and the user
                // index on its second, each as "key=value"; only the part after the first '=' is
                // parsed. A missing line, a missing '=', a non-numeric value or an index past the
                // end of either list throws into the catch below, which rewrites the file as "0,
                // 0" and selects the first entries.
                this.lgnModelComboxBox.SelectedIndex = Convert.ToInt16(list[0].ToString().Split(new char[] { '=' })[1]);
                // The stored user value is a position in the combo box, not a user id, so after
                // users are added, renamed or deleted the remembered index can point at a
                // different profile than the one last used.
                this.lgnUserComboxBox.SelectedIndex = Convert.ToInt16(list[1].ToString().Split(new char[] { '=' })[1]);
                reader.Close();
            }
            catch
            {
                if (reader != null)
                {
                    reader.Close();
                }
                this.writeLogInfo(0, 0);
                // Selecting index 0 in the user list throws if no users are loaded; this path is
                // reached only after the load handler has seen at least one row.
                this.lgnModelComboxBox.SelectedIndex = this.lgnUserComboxBox.SelectedIndex = 0;
            }
        }

        private void lgnCancelBtn1_Click(object sender, EventArgs e)
        {
            this.lgnPanel1.Visible = true;
            this.lgnNewUserPnl.Visible = false;
            this.lgnEditPnl.Visible = false;
            base.AcceptButton = this.lgnOkBtn;
            base.CancelButton = this.lgnCancelBtn;
        }

        private void lgnCancelBtn2_Click(object sender, EventArgs e)
        {
            this.lgnPanel1.Visible = true;
            this.lgnNewUserPnl.Visible = false;
            this.lgnEditPnl.Visible = false;
            base.AcceptButton = this.lgnOkBtn;
            base.CancelButton = this.lgnCancelBtn;
        }

        private void lgnCancelBtn_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }

        private void lgnEditBtn_Click(object sender, EventArgs e)
        {
            DataSet dataSet = this.GetDataSet();
            if (this.lgnUserComboxBox.Text == "")
            {
                this.lgnEditBtn.Enabled = false;
            }
            else
            {
                this.lgnEditBtn.Enabled = true;
                this.lgnPanel1.Visible = false;
                this.lgnNewUserPnl.Visible = false;
                this.lgnEditPnl.Visible = true;
                this.lgnOldNameTxtBox.Text = this.lgnUserComboxBox.Text;
                this.lgnOldNameTxtBox.Enabled = false;
                this.lgnNewNameTxtBox.Focus();
                this.lgnNewNameTxtBox.Text = "";
                base.AcceptButton = this.lgnSaveBtn2;
                base.CancelButton = this.lgnCancelBtn2;
            }
        }

        private void lgnEnterNameTxtBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Only ASCII letters, digits and backspace (char 8) are accepted from the keyboard.
            // Pasted text is not filtered here, which is why the save handler checks the name
            // again.
            if ((((e.KeyChar < 'a') || (e.KeyChar > 'z')) && ((e.KeyChar < 'A') || (e.KeyChar > 'Z'))) && (((e.KeyChar < '0') || (e.KeyChar > '9')) && (e.KeyChar != Convert.ToChar(Keys.Back))))
            {
                e.Handled = true;
            }
            else
            {
                e.Handled = false;
            }
        }

        private void lgnEnterNameTxtBox_Leave(object sender, EventArgs e)
        {
            if (this.lgnEnterNameTxtBox.Text != "")
            {
                // Upper-cases only the first character, so "bob" becomes "Bob" when the text box
                // loses focus.
                this.lgnEnterNameTxtBox.Text = this.lgnEnterNameTxtBox.Text.Substring(0, 1).ToUpper() + this.lgnEnterNameTxtBox.Text.Remove(0, 1);
            }
        }

        private void lgnNewNameTxtBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            if ((((e.KeyChar < 'a') || (e.KeyChar > 'z')) && ((e.KeyChar < 'A') || (e.KeyChar > 'Z'))) && (((e.KeyChar < '0') || (e.KeyChar > '9')) && (e.KeyChar != Convert.ToChar(Keys.Back))))
            {
                e.Handled = true;
            }
            else
            {
                e.Handled = false;
            }
        }

        private void lgnNewNameTxtBox_Leave(object sender, EventArgs e)
        {
            if (this.lgnNewNameTxtBox.Text != "")
            {
                this.lgnNewNameTxtBox.Text = this.lgnNewNameTxtBox.Text.Substring(0, 1).ToUpper() + this.lgnNewNameTxtBox.Text.Remove(0, 1);
            }
        }

        private void lgnNewUserBtn_Click(object sender, EventArgs e)
        {
            this.lgnPanel1.Visible = false;
            this.lgnNewUserPnl.Visible = true;
            this.lgnEditPnl.Visible = false;
            this.lgnEnterNameTxtBox.Text = "";
            this.lgnEnterNameTxtBox.Focus();
            base.AcceptButton = this.lgnSaveBtn1;
            base.CancelButton = this.lgnCancelBtn1;
        }

        private void lgnOkBtn_Click(object sender, EventArgs e)
        {
            if (this.lgnUserComboxBox.Text != "")
            {
                base.Visible = false;
                // All model flags are reset before one is set, so a flag left from an earlier
                // login in the same process cannot stay true alongside the new choice.
                clsDB.divMorePoints = clsDB.divLgnName625XT = clsDB.divLgnName580B = clsDB.divLgnName580P = clsDB.divLgnName1000 = clsDB.divLgnName625 = clsDB.divLgnName505 = false;
                // The case numbers follow the order of the items added to lgnModelComboxBox in
                // InitializeComponent; reordering or inserting a model there changes which flag
                // each index sets. Index 4 is the only listed model that also sets divMorePoints,
                // and any index outside 0 to 5 is handled the same way as index 4.
                switch (this.lgnModelComboxBox.SelectedIndex)
                {
                    case 0:
                        clsDB.divLgnName505 = true;
                        break;

                    case 1:
                        clsDB.divLgnName625 = true;
                        break;

                    case 2:
                        clsDB.divLgnName580P = true;
                        break;

                    case 3:
                        clsDB.divLgnName580B = true;
                        break;

                    case 4:
                        clsDB.divLgnName625XT = clsDB.divMorePoints = true;
                        break;

                    case 5:
                        clsDB.divLgnName1000 = true;
                        break;

                    default:
                        clsDB.divLgnName625XT = clsDB.divMorePoints = true;
                        break;
                }
                clsDB.uName = this.lgnUserComboxBox.Text;
                // SelectedValue comes from the "tbllogin.id" value member bound in the load
                // handler.
                clsDB.uID = this.lgnUserComboxBox.SelectedValue.ToString();
                clsDB.divName505 = clsDB.divLgnName505;
                clsDB.divName625 = clsDB.divLgnName625;
                clsDB.divName1000 = clsDB.divLgnName1000;
                clsDB.divName580P = clsDB.divLgnName580P;
                clsDB.divName580B = clsDB.divLgnName580B;
                clsDB.divName625XT = clsDB.divLgnName625XT;
                // The indexes are saved before the main window opens, so the choice is remembered
                // even if the main window is closed through Application.Exit.
                this.writeLogInfo(this.lgnModelComboxBox.SelectedIndex, this.lgnUserComboxBox.SelectedIndex);
                MDIParent1 parent = new MDIParent1();
                clsDB.logOut = false;
                // ShowDialog blocks here until the main window closes; this form stays hidden
                // meanwhile.
                parent.ShowDialog();
            }
            else
            {
                MessageBoxEx.Show(clsDB.rm.GetString("msgLgnbtnOk"), clsDB.msgHead, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        private void lgnSaveBtn1_Click(object sender, EventArgs e)
        {
            if (this.lgnEnterNameTxtBox.Text.Trim() == string.Empty)
            {
                MessageBoxEx.Show(clsDB.rm.GetString("msgLgnbtnNew"), clsDB.msgHead, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                this.lgnEnterNameTxtBox.Text = "";
                this.lgnEnterNameTxtBox.Focus();
            }
            else
            {
                string pattern = "[A-Za-z0-9]";
                Regex regex = new Regex(pattern);
                // The pattern requires at least one ASCII letter or digit somewhere in the name,
                // and quote characters are rejected outright, so pasted text such as "a'b" is
                // refused even though it contains a letter.
                if ((!regex.IsMatch(this.lgnEnterNameTxtBox.Text) || this.lgnEnterNameTxtBox.Text.Contains("'")) || this.lgnEnterNameTxtBox.Text.Contains("\""))
                {
                    MessageBoxEx.Show(clsDB.rm.GetString("msgLgnbtnNew1"), clsDB.msgHead, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    this.lgnEnterNameTxtBox.Text = "";
                    this.lgnEnterNameTxtBox.Focus();
                }
                else
                {
                    NEWclsDB newcls = new NEWclsDB();
                    // Any count of 1 or more is treated as a duplicate name.
                    int num = newcls.CheckUser(this.lgnEnterNameTxtBox.Text);
                    if (num >= 1)
                    {
                        MessageBoxEx.Show(clsDB.rm.GetString("msgLgnbtnNew2"), clsDB.msgHead, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        this.lgnEnterNameTxtBox.Text = "";
                        this.lgnEnterNameTxtBox.Focus();
                    }
                    else
                    {
                        if (newcls.AddUser(this.lgnEnterNameTxtBox.Text.Trim()))
                        {
                            MessageBoxEx.Show(clsDB.rm.GetString("msgLgnbtnNew3"), clsDB.msgHead, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        }
                        else
                        {
                            MessageBoxEx.Show("Unexpected Application Error Occur, Restart Again", "Administrator");
                            return;
                        }
                        // The list is re-bound after adding so that the new profile appears; the
                        // value member set in the load handler is not set again here.
                        DataSet dataSet = this.GetDataSet();
                        this.lgnUserComboxBox.DataSource = dataSet.DefaultViewManager;
                        this.lgnUserComboxBox.DisplayMember = @"tbllogin.UserName";
                        this.lgnPanel1.Visible = true;
                        this.lgnNewUserPnl.Visible = false;
                        this.lgnEditPnl.Visible = false;
                        base.AcceptButton = this.lgnOkBtn;
                        base.CancelButton = this.lgnCancelBtn;
                        this.lgnDeleteBtn.Enabled = true;
                        this.lgnEditBtn.Enabled = true;
                        this.lgnOkBtn.Enabled = true;
                    }
                }
            }
        }

        private void lgnSaveBtn2_Click(object sender, EventArgs e)
        {
            NEWclsDB newcls = new NEWclsDB();
            if (this.lgnNewNameTxtBox.Text.Trim() == string.Empty)
            {
                MessageBoxEx.Show(clsDB.rm.GetString("msgLgnbtnSave"), clsDB.msgHead, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                this.lgnNewNameTxtBox.Text = "";
                this.lgnNewNameTxtBox.Focus();
            }
            else
            {
                DataSet dataSet;
                // A change in letter case alone is handled as "no change": the list is reloaded
                // and nothing is written.
                if (this.lgnNewNameTxtBox.Text.ToUpper() == this.lgnOldNameTxtBox.Text.ToUpper())
                {
                    dataSet = this.GetDataSet();
                    this.lgnUserComboxBox.DataSource = dataSet.DefaultViewManager;
                    this.lgnUserComboxBox.DisplayMember = @"tbllogin.UserName";
                    this.lgnPanel1.Visible = true;
                    this.lgnNewUserPnl.Visible = false;
                    this.lgnEditPnl.Visible = false;
                    base.AcceptButton = this.lgnOkBtn;
                    base.CancelButton = this.lgnCancelBtn;
                }
                else
                {
                    int num = newcls.CheckUser(this.lgnNewNameTxtBox.Text);
                    if (num >= 1)
                    {
                        MessageBoxEx.Show(clsDB.rm.GetString("msgLgnbtnNew2"), clsDB.msgHead, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        this.lgnNewNameTxtBox.Text = "";
                        this.lgnNewNameTxtBox.Focus();
                    }
                    else
                    {
                        this.lgnNewNameTxtBox.Focus();
                        newcls.updateUser(this.lgnNewNameTxtBox.Text.Trim(), this.lgnOldNameTxtBox.Text);
                        MessageBoxEx.Show(clsDB.rm.GetString("msgLgnbtnSave1"), clsDB.msgHead, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        dataSet = this.GetDataSet();
                        this.lgnUserComboxBox.DataSource = dataSet.DefaultViewManager;
                        this.lgnUserComboxBox.DisplayMember = @"tbllogin.UserName";
                        this.lgnPanel1.Visible = true;
                        this.lgnNewUserPnl.Visible = false;
                        this.lgnEditPnl.Visible = false;
                        base.AcceptButton = this.lgnOkBtn;
                        base.CancelButton = this.lgnCancelBtn;
                    }
                }
            }
        }

        private void lgnDeleteBtn_Click(object sender, EventArgs e)
        {
            if (this.lgnUserComboxBox.Text == "")
            {
                this.lgnDeleteBtn.Enabled = false;
            }
            else if (DialogResult.Yes == MessageBoxEx.Show(clsDB.rm.GetString("msgLgnbtnDel"), clsDB.msgHead, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
            {
                this.lgnDeleteBtn.Enabled = true;
                NEWclsDB newcls = new NEWclsDB();
                newcls.DelUser(this.lgnUserComboxBox.Text);
                DataSet dataSet = this.GetDataSet();
                this.lgnUserComboxBox.DataSource = dataSet.DefaultViewManager;
                this.lgnUserComboxBox.DisplayMember = @"tbllogin.UserName";
                // Clearing the text after re-binding means the OK, Edit and Delete handlers see an
                // empty selection until the user picks a profile again.
                this.lgnUserComboxBox.Text = "";
                // With no profiles left, the buttons that need a profile are disabled; the save
                // handler turns them back on after the next user is added.
                if (this.lgnUserComboxBox.Items.Count == 0)
                {
                    this.lgnDeleteBtn.Enabled = false;
                    this.lgnEditBtn.Enabled = false;
                    this.lgnOkBtn.Enabled = false;
                }
            }
        }

        public void SetUICulture()
        {
            clsBackend backend = new clsBackend();
            backend.ReadLangName();
            // clsDB.rm is shared by the whole program, so every message on this screen depends on
            // this line having run first.
            clsDB.rm = new ResourceManager("GH615_PC_Utility.Resource", typeof(LoginForm).Assembly);
            try
            {
                // An unknown culture name throws here. The catch then resets the language to "en",
                // stores that setting and calls this method again; the retry stops only if "en"
                // loads without error.
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(clsDB.CultureInfo);
                this.Text = clsDB.msgHead = clsDB.rm.GetString("lgnthis.Text");
                this.lgnCancelBtn2.Text = clsDB.rm.GetString("btnCancel.Text");
                this.lgnCancelBtn1.Text = clsDB.rm.GetString("btnCancel.Text");
                this.lgnDeleteBtn.Text = clsDB.rm.GetString("btnDelete.Text");
                this.lgnEditBtn.Text = clsDB.rm.GetString("btnEdit.Text");
                this.lgnEnterNameLbl.Text = clsDB.rm.GetString("btnUNm.Text");
                this.lgnNewNameLbl.Text = clsDB.rm.GetString("lgnNewNameLbl.Text");
                this.lgnNewUserBtn.Text = clsDB.rm.GetString("lgnNewUserBtn.Text");
                this.lgnOkBtn.Text = clsDB.rm.GetString("lgnOkBtn.Text");
                this.lgnOldNameLbl.Text = clsDB.rm.GetString("btnUNm.Text");
                this.lgnSaveBtn2.Text = clsDB.rm.GetString("btnSave.Text");
                this.lgnSaveBtn1.Text = clsDB.rm.GetString("btnSave.Text");
                this.LgnSelectUserLabel.Text = clsDB.rm.GetString("LgnSelectUserLabel.Text");
                this.lgnCancelBtn.Text = clsDB.rm.GetString("btnCancel.Text");
                this.LgnlblModel.Text = clsDB.rm.GetString("LgnlblModel");
                // Traditional Chinese text is given a slightly larger regular font for
                // readability; the model combo box and the text boxes keep their own fonts.
                if (clsDB.CultureInfo == "zh-CHT")
                {
                    Font font = new Font("Arial", 9.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
                    this.lgnOldNameLbl.Font = font;
                    this.LgnSelectUserLabel.Font = font;
                    this.lgnNewNameLbl.Font = font;
                    this.lgnEnterNameLbl.Font = font;
                    this.lgnCancelBtn2.Font = font;
                    this.lgnCancelBtn1.Font = font;
                    this.lgnDeleteBtn.Font = font;
                    this.lgnEditBtn.Font = font;
                    this.lgnNewUserBtn.Font = font;
                    this.lgnOkBtn.Font = font;
                    this.lgnSaveBtn2.Font = font;
                    this.lgnSaveBtn1.Font = font;
                    this.lgnCancelBtn.Font = font;
                    this.LgnlblModel.Font = font;
                }
            }
            catch
            {
                clsDB.CultureInfo = "en";
                backend.writeLangName("en");
                this.SetUICulture();
            }
        }

        public bool writeLogInfo(int ModelIndex, int UserIndex)
        {
            StreamWriter writer = new StreamWriter(AppDomain.CurrentDomain.BaseDirectory + "LogInfo.ini", false);
            StringBuilder builder = new StringBuilder();
            // Writes the two "key=value" lines that ReadLogName parses by position. The file is
            // overwritten each time, for example "nModelIndex=4\nUserName=2" for the fifth model
            // and third user.
            builder.Append("nModelIndex=" + ModelIndex.ToString() + "\nUserName=" + UserIndex.ToString());
            writer.WriteLine(builder.ToString());
            writer.Close();
            builder = null;
            return true;
        }
    }
}
