/*
 * Lets the user save the currently loaded track and its details as an activity file. On load it
 * shows the track name from the first row of clsTrackFile.dsActDetails and the note from
 * frmTrainingNote.TrainingNote. OK asks for a .act path, and Save writes copies of
 * clsTrackFile.dsActDetails and clsTrackFile.dsActivity, plus a note table, into one XML file with
 * its schema. Cancel clears both shared clsTrackFile tables and closes with DialogResult.No.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.IO;
using DevComponents.DotNetBar;
using CodersLab.Windows.Controls;

namespace GH615_PC_Utility
{
    public class frmActivity :Office2007Form 
    {
        private DevComponents.DotNetBar.LabelX ActlblNote;
        private DevComponents.DotNetBar.Controls.TextBoxX txtNote;
        private DevComponents.DotNetBar.ButtonX ActbtnOk;
        private DevComponents.DotNetBar.ButtonX ActbtnCancel;
        private DevComponents.DotNetBar.Controls.TextBoxX txtTrackName;
        private DevComponents.DotNetBar.LabelX ActlblTName;
        private DevComponents.DotNetBar.Controls.GroupPanel ActGp;
        private DevComponents.DotNetBar.LabelX ActlblAct;
        private DevComponents.DotNetBar.PanelEx panelEx1;
        private DevComponents.DotNetBar.Controls.ComboBoxEx cboSport;
        private DevComponents.Editors.ComboItem comboItem1;
        private DevComponents.Editors.ComboItem comboItem2;
        private DevComponents.Editors.ComboItem comboItem3;
        private DevComponents.Editors.ComboItem comboItem4;
        private System.Windows.Forms.ImageList imageList1;
        private System.ComponentModel.IContainer components = null;

        public frmActivity()
        {
            InitializeComponent();
            // SetUICulture must run after InitializeComponent, because it writes to controls that
            // InitializeComponent creates; the localized strings then replace the designer's
            // English texts.
            SetUICulture();
        }
        public void SetUICulture()
        {
            // Any exception in these lookups stops the remaining assignments, leaves those
            // controls with their designer text, and shows one warning with each "+" in the
            // message replaced by the culture name.
            try
            {
                this.ActbtnCancel.Text =  clsDB.rm.GetString("btnCancel.Text");
                this.ActbtnOk.Text =clsDB.rm.GetString("ActbtnOk.Text");
                this.ActGp.Text =clsDB.rm.GetString("ActGp.Text");
                this.ActlblAct.Text =clsDB.rm.GetString("ActlblAct.Text");
                this.ActlblNote.Text =clsDB.rm.GetString("ActlblNote.Text");
                this.ActlblTName.Text =clsDB.rm.GetString("ActlblTName.Text");

                this.Text =clsDB.rm.GetString("Actthis.Text");
                comboItem1.Text =clsDB.rm.GetString("MDIrunningToolStripMenuItem.Text");
                comboItem2.Text =clsDB.rm.GetString("MDIwalkingToolStripMenuItem.Text");
                comboItem3.Text =clsDB.rm.GetString("MDIbikingToolStripMenuItem.Text");
                comboItem4.Text =clsDB.rm.GetString("MDIhikingToolStripMenuItem.Text");

                // For these two cultures, a 9.25-point Arial replaces the form's 8.25-point font
                // on the labels, buttons and group panel; the text boxes and combo box keep their
                // own fonts.
                if (clsDB.CultureInfo == "zh-CHT" || clsDB.CultureInfo == "ja")
                {
                    System.Drawing.Font f = new System.Drawing.Font("Arial", 9.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));

                    this.ActbtnCancel.Font = f;
                    this.ActbtnOk.Font = f;
                    this.ActGp.Font = f;
                    this.ActlblAct.Font = f;
                    this.ActlblNote.Font = f;
                    this.ActlblTName.Font = f;
                }
            }
            catch (Exception)
            {
                MessageBoxEx.Show(clsDB.rm.GetString("msgSetUICulture").Replace("+", clsDB.CultureInfo), clsDB.msgHead, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning); ;
            }
        }

        private void frmActivity_Load(object sender, EventArgs e)
        {
            // Precondition: dsActDetails must hold at least one row with two or more columns
            // before the form loads; the track name comes from column 1 of row 0.
            txtTrackName.Text = clsTrackFile.dsActDetails.Rows[0][1].ToString();
            txtNote.Text = frmTrainingNote.TrainingNote;
            // Index 0 is the Running item. The combo is hidden and disabled, so this is always the
            // index Save stores in clsDB.cmbval.
            cboSport.SelectedIndex = 0;
        }

        private void ActbtnOk_Click(object sender, EventArgs e)
        {
            clsBackend be = new clsBackend();
            DataTable dtPreferences;
            be.Preference(out dtPreferences);
            SaveFileDialog saveFileDialog1 = new SaveFileDialog();
            saveFileDialog1.Filter = "Activity File(*.act)|*.act";
            // The default name is the user name followed by 12 digits, the time on the 24-hour
            // clock.
            saveFileDialog1.FileName = clsDB.uName + DateTime.Now.ToString("yyMMddHHmmss");
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    Save(saveFileDialog1.FileName);
                }
                catch (Exception ex)
                {
                    // A target that cannot be written is reported, and the form stays open.
                    MessageBoxEx.Show(ex.Message, clsDB.msgHead, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                    return;
                }
                MessageBoxEx.Show(clsDB.rm.GetString("msgActbtnSave") + " : " + saveFileDialog1.FileName, clsDB.msgHead, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                // OK tells the caller that the file was written; a cancelled file dialog leaves
                // the form open with no result set.
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        public void Save(string filename)
        {
            string Type;
            // The flags are tested in this order and the first true one wins, so "_GB580" is used
            // only when none is set. The suffix becomes part of the DataSet name, which WriteXml
            // uses as the root element.
            if (clsDB.divLgnName505)
                Type = "_GH505";
            else if (clsDB.divLgnName625)
                Type = "_GH625";
            else if (clsDB.divLgnName625XT)
                Type = "_GB625XT";
            else if (clsDB.divLgnName1000)
                Type = "_GB1000";
            else
                Type = "_GB580";

            DataSet dsActivity = new DataSet("Zenvato" + Type);

            // Copies are needed because a DataTable can belong to only one DataSet, and the shared
            // tables already have their own.
            dsActivity.Tables.Add(clsTrackFile.dsActDetails.Copy());
            dsActivity.Tables.Add(clsTrackFile.dsActivity.Copy());
            // The note table is index 2 and has two unnamed columns, which get default names. Each
            // row is a key in column 0 with a value in column 1.
            dsActivity.Tables.Add("tblnote");
            dsActivity.Tables[2].Columns.Add();
            dsActivity.Tables[2].Columns.Add();

            System.Data.DataRow drNew;
            drNew = dsActivity.Tables[2].NewRow();
            drNew[0] = "Note";
            drNew[1] = txtNote.Text;
            dsActivity.Tables[2].Rows.Add(drNew);

            // The "Sport Name" row gets no value, so its second column stays null.
            drNew = dsActivity.Tables[2].NewRow();
            drNew[0] = "Sport Name";
            dsActivity.Tables[2].Rows.Add(drNew);

            try
            {
                // WriteXml cannot overwrite a read-only file, so an existing target is reset to
                // Normal first; the file is made read-only again after writing, even when
                // WriteXml throws.
                if (File.Exists(filename))
                    File.SetAttributes(filename, FileAttributes.Normal);
                dsActivity.WriteXml(filename, XmlWriteMode.WriteSchema);
            }
            finally
            {
                if (File.Exists(filename))
                    File.SetAttributes(filename, FileAttributes.ReadOnly);
            }
            // This line is reached only when the write succeeded, because an exception from
            // WriteXml leaves Save before it.
            clsDB.cmbval = cboSport.SelectedIndex;
        }

        private void BtnCancel_Click(object sender, EventArgs e)
        {
            // Cancel drops the shared tables, so the track must be loaded again before this form
            // can open, since Load reads row 0 of dsActDetails.
            clsTrackFile.dsActivity = null;
            clsTrackFile.dsActDetails = null;
            this.DialogResult = DialogResult.No;
            this.Close();
        }
      private void txtNote_KeyPress(object sender, KeyPressEventArgs e)
      {
          // A true result from validAlfaNum marks the key as handled, which keeps that character
          // out of the note.
          e.Handled = clsSendData.validAlfaNum(e.KeyChar);
      }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout built by the designer: the note is limited to 250 characters, the sport combo and
        /// its label are hidden, and the Load, OK, Cancel and KeyPress handlers are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmActivity));
            this.ActlblNote = new DevComponents.DotNetBar.LabelX();
            this.txtNote = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.ActbtnOk = new DevComponents.DotNetBar.ButtonX();
            this.ActbtnCancel = new DevComponents.DotNetBar.ButtonX();
            this.txtTrackName = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.ActlblTName = new DevComponents.DotNetBar.LabelX();
            this.ActGp = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.cboSport = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.comboItem1 = new DevComponents.Editors.ComboItem();
            this.comboItem2 = new DevComponents.Editors.ComboItem();
            this.comboItem3 = new DevComponents.Editors.ComboItem();
            this.comboItem4 = new DevComponents.Editors.ComboItem();
            this.ActlblAct = new DevComponents.DotNetBar.LabelX();
            this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.ActGp.SuspendLayout();
            this.panelEx1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ActlblNote
            // 
            this.ActlblNote.Location = new System.Drawing.Point(8, 72);
            this.ActlblNote.Name = "ActlblNote";
            this.ActlblNote.Size = new System.Drawing.Size(57, 25);
            this.ActlblNote.TabIndex = 0;
            this.ActlblNote.Text = "Note";
            // 
            // txtNote
            // 
            this.txtNote.Border.Class = "TextBoxBorder";
            this.txtNote.Location = new System.Drawing.Point(70, 36);
            this.txtNote.MaxLength = 250;
            this.txtNote.Multiline = true;
            this.txtNote.Name = "txtNote";
            this.txtNote.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtNote.Size = new System.Drawing.Size(175, 102);
            this.txtNote.TabIndex = 1;
            this.txtNote.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtNote_KeyPress);
            // 
            // ActbtnOk
            // 
            this.ActbtnOk.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.ActbtnOk.Location = new System.Drawing.Point(110, 144);
            this.ActbtnOk.Name = "ActbtnOk";
            this.ActbtnOk.Size = new System.Drawing.Size(67, 25);
            this.ActbtnOk.TabIndex = 2;
            this.ActbtnOk.Text = "&OK";
            this.ActbtnOk.Click += new System.EventHandler(this.ActbtnOk_Click);
            // 
            // ActbtnCancel
            // 
            this.ActbtnCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.ActbtnCancel.Location = new System.Drawing.Point(183, 144);
            this.ActbtnCancel.Name = "ActbtnCancel";
            this.ActbtnCancel.Size = new System.Drawing.Size(67, 25);
            this.ActbtnCancel.TabIndex = 4;
            this.ActbtnCancel.Text = "&Cancel";
            this.ActbtnCancel.Click += new System.EventHandler(this.BtnCancel_Click);
            // 
            // txtTrackName
            // 
            this.txtTrackName.BackColor = System.Drawing.Color.White;
            this.txtTrackName.Border.Class = "TextBoxBorder";
            this.txtTrackName.Location = new System.Drawing.Point(70, 8);
            this.txtTrackName.Name = "txtTrackName";
            this.txtTrackName.ReadOnly = true;
            this.txtTrackName.Size = new System.Drawing.Size(175, 22);
            this.txtTrackName.TabIndex = 5;
            // 
            // ActlblTName
            // 
            this.ActlblTName.Location = new System.Drawing.Point(4, 2);
            this.ActlblTName.Name = "ActlblTName";
            this.ActlblTName.Size = new System.Drawing.Size(63, 35);
            this.ActlblTName.TabIndex = 7;
            this.ActlblTName.Text = "Track Name";
            this.ActlblTName.WordWrap = true;
            // 
            // ActGp
            // 
            this.ActGp.CanvasColor = System.Drawing.SystemColors.Control;
            this.ActGp.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.ActGp.Controls.Add(this.cboSport);
            this.ActGp.Controls.Add(this.ActlblAct);
            this.ActGp.Controls.Add(this.ActlblTName);
            this.ActGp.Controls.Add(this.ActlblNote);
            this.ActGp.Controls.Add(this.txtTrackName);
            this.ActGp.Controls.Add(this.ActbtnCancel);
            this.ActGp.Controls.Add(this.ActbtnOk);
            this.ActGp.Controls.Add(this.txtNote);
            this.ActGp.Location = new System.Drawing.Point(4, 3);
            this.ActGp.Name = "ActGp";
            this.ActGp.Size = new System.Drawing.Size(266, 199);
            this.ActGp.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.ActGp.Style.BackColorGradientAngle = 90;
            this.ActGp.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.ActGp.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.ActGp.Style.BorderBottomWidth = 1;
            this.ActGp.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.ActGp.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.ActGp.Style.BorderLeftWidth = 1;
            this.ActGp.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.ActGp.Style.BorderRightWidth = 1;
            this.ActGp.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.ActGp.Style.BorderTopWidth = 1;
            this.ActGp.Style.CornerDiameter = 4;
            this.ActGp.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.ActGp.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.ActGp.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.ActGp.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.ActGp.TabIndex = 5;
            this.ActGp.Text = "Save Activity";
            // 
            // cboSport
            // 
            this.cboSport.DisplayMember = "Text";
            this.cboSport.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cboSport.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSport.Enabled = false;
            this.cboSport.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboSport.FormattingEnabled = true;
            this.cboSport.Images = this.imageList1;
            this.cboSport.ItemHeight = 17;
            this.cboSport.Items.AddRange(new object[] {
            this.comboItem1,
            this.comboItem2,
            this.comboItem3,
            this.comboItem4});
            this.cboSport.Location = new System.Drawing.Point(78, 144);
            this.cboSport.Name = "cboSport";
            this.cboSport.Size = new System.Drawing.Size(26, 23);
            this.cboSport.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2003;
            this.cboSport.TabIndex = 65;
            this.cboSport.Visible = false;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "");
            this.imageList1.Images.SetKeyName(1, "");
            this.imageList1.Images.SetKeyName(2, "Walking.JPG");
            this.imageList1.Images.SetKeyName(3, "Biking.JPG");
            this.imageList1.Images.SetKeyName(4, "Hiking.JPG");
            this.imageList1.Images.SetKeyName(5, "Running.JPG");
            this.imageList1.Images.SetKeyName(6, "swimming.JPG");
            // 
            // comboItem1
            // 
            this.comboItem1.ImageIndex = 5;
            this.comboItem1.Text = "Running";
            // 
            // comboItem2
            // 
            this.comboItem2.ImageIndex = 2;
            this.comboItem2.Text = "Walking";
            // 
            // comboItem3
            // 
            this.comboItem3.ImageIndex = 3;
            this.comboItem3.Text = "Biking";
            // 
            // comboItem4
            // 
            this.comboItem4.ImageIndex = 4;
            this.comboItem4.Text = "Hiking";
            // 
            // ActlblAct
            // 
            this.ActlblAct.Location = new System.Drawing.Point(17, 138);
            this.ActlblAct.Name = "ActlblAct";
            this.ActlblAct.Size = new System.Drawing.Size(55, 36);
            this.ActlblAct.TabIndex = 35;
            this.ActlblAct.Text = "Activity";
            this.ActlblAct.Visible = false;
            this.ActlblAct.WordWrap = true;
            // 
            // panelEx1
            // 
            this.panelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.panelEx1.Controls.Add(this.ActGp);
            this.panelEx1.Location = new System.Drawing.Point(-1, 1);
            this.panelEx1.Name = "panelEx1";
            this.panelEx1.Size = new System.Drawing.Size(281, 219);
            this.panelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.panelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.panelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.panelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.panelEx1.Style.GradientAngle = 90;
            this.panelEx1.TabIndex = 32;
            // 
            // frmActivity
            // 
            this.AcceptButton = this.ActbtnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(272, 203);
            this.Controls.Add(this.panelEx1);
            this.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmActivity";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Activity Details";
            this.Load += new System.EventHandler(this.frmActivity_Load);
            this.ActGp.ResumeLayout(false);
            this.panelEx1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
