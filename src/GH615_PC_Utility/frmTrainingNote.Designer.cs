using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace GH615_PC_Utility
{
    public class frmTrainingNote : DevComponents.DotNetBar.Office2007Form
    {
        #region Declaration
        DevComponents.DotNetBar.LabelX NotelblNote;
        DevComponents.DotNetBar.Controls.TextBoxX txtNote1;
        DevComponents.DotNetBar.ButtonX NotebtnOk;
        DevComponents.DotNetBar.ButtonX NotebtnCancel;
        DevComponents.DotNetBar.Controls.TextBoxX txtTrackName1;
        DevComponents.DotNetBar.LabelX NotelblTName;
        DevComponents.DotNetBar.Controls.GroupPanel TrackNote1;
        DevComponents.DotNetBar.PanelEx panelNote;
        
        public static string TrainingName;
        public static string TrainingNote;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }

        void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmTrainingNote));
            this.NotelblNote = new DevComponents.DotNetBar.LabelX();
            this.txtNote1 = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.NotebtnOk = new DevComponents.DotNetBar.ButtonX();
            this.NotebtnCancel = new DevComponents.DotNetBar.ButtonX();
            this.txtTrackName1 = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.NotelblTName = new DevComponents.DotNetBar.LabelX();
            this.TrackNote1 = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.panelNote = new DevComponents.DotNetBar.PanelEx();
            this.TrackNote1.SuspendLayout();
            this.panelNote.SuspendLayout();
            this.SuspendLayout();
            // NotelblNote
            this.NotelblNote.Location = new System.Drawing.Point(6, 44);
            this.NotelblNote.Name = "NotelblNote";
            this.NotelblNote.Size = new System.Drawing.Size(57, 25);
            this.NotelblNote.TabIndex = 0;
            this.NotelblNote.Text = "Note";
            // txtNote1
            this.txtNote1.Border.Class = "TextBoxBorder";
            this.txtNote1.Location = new System.Drawing.Point(90, 38);
            this.txtNote1.MaxLength = 250;
            this.txtNote1.Multiline = true;
            this.txtNote1.Name = "txtNote1";
            this.txtNote1.Size = new System.Drawing.Size(155, 67);
            this.txtNote1.TabIndex = 1;
            this.txtNote1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtNote_KeyPress);
            // NotebtnOk
            this.NotebtnOk.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.NotebtnOk.Location = new System.Drawing.Point(105, 111);
            this.NotebtnOk.Name = "NotebtnOk";
            this.NotebtnOk.Size = new System.Drawing.Size(67, 25);
            this.NotebtnOk.TabIndex = 2;
            this.NotebtnOk.Text = "&OK";
            this.NotebtnOk.Click += new System.EventHandler(this.NotebtnOk_Click);
            // NotebtnCancel
            this.NotebtnCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.NotebtnCancel.Location = new System.Drawing.Point(178, 111);
            this.NotebtnCancel.Name = "NotebtnCancel";
            this.NotebtnCancel.Size = new System.Drawing.Size(67, 25);
            this.NotebtnCancel.TabIndex = 4;
            this.NotebtnCancel.Text = "&Cancel";
            this.NotebtnCancel.Click += new System.EventHandler(this.BtnCancel_Click);
            // txtTrackName1
            this.txtTrackName1.BackColor = System.Drawing.Color.White;
            this.txtTrackName1.Border.Class = "TextBoxBorder";
            this.txtTrackName1.Location = new System.Drawing.Point(90, 12);
            this.txtTrackName1.Name = "txtTrackName1";
            this.txtTrackName1.ReadOnly = true;
            this.txtTrackName1.Size = new System.Drawing.Size(155, 20);
            this.txtTrackName1.TabIndex = 5;
            // NotelblTName
            this.NotelblTName.Location = new System.Drawing.Point(3, 3);
            this.NotelblTName.Name = "NotelblTName";
            this.NotelblTName.Size = new System.Drawing.Size(81, 35);
            this.NotelblTName.TabIndex = 7;
            this.NotelblTName.Text = "Training File";
            this.NotelblTName.WordWrap = true;
            // TrackNote1
            this.TrackNote1.CanvasColor = System.Drawing.SystemColors.Control;
            this.TrackNote1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.TrackNote1.Controls.Add(this.NotelblTName);
            this.TrackNote1.Controls.Add(this.NotelblNote);
            this.TrackNote1.Controls.Add(this.txtTrackName1);
            this.TrackNote1.Controls.Add(this.NotebtnCancel);
            this.TrackNote1.Controls.Add(this.NotebtnOk);
            this.TrackNote1.Controls.Add(this.txtNote1);
            this.TrackNote1.Location = new System.Drawing.Point(4, 3);
            this.TrackNote1.Name = "TrackNote1";
            this.TrackNote1.Size = new System.Drawing.Size(266, 173);
            this.TrackNote1.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.TrackNote1.Style.BackColorGradientAngle = 90;
            this.TrackNote1.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.TrackNote1.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.TrackNote1.Style.BorderBottomWidth = 1;
            this.TrackNote1.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.TrackNote1.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.TrackNote1.Style.BorderLeftWidth = 1;
            this.TrackNote1.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.TrackNote1.Style.BorderRightWidth = 1;
            this.TrackNote1.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.TrackNote1.Style.BorderTopWidth = 1;
            this.TrackNote1.Style.CornerDiameter = 4;
            this.TrackNote1.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.TrackNote1.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.TrackNote1.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.TrackNote1.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.TrackNote1.TabIndex = 5;
            this.TrackNote1.Text = "Edit Note";
            // panelNote
            this.panelNote.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelNote.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.panelNote.Controls.Add(this.TrackNote1);
            this.panelNote.Location = new System.Drawing.Point(-1, 1);
            this.panelNote.Name = "panelNote";
            this.panelNote.Size = new System.Drawing.Size(281, 184);
            this.panelNote.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panelNote.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.panelNote.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.panelNote.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelNote.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.panelNote.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.panelNote.Style.GradientAngle = 90;
            this.panelNote.TabIndex = 32;
            // frmTrainingNote
            this.AcceptButton = this.NotebtnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(272, 177);
            this.Controls.Add(this.panelNote);
            this.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmTrainingNote";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Training Note";
            this.Load += new System.EventHandler(this.frmTrainingNote_Load);
            this.TrackNote1.ResumeLayout(false);
            this.panelNote.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        System.ComponentModel.IContainer components = null;
        #endregion
        public frmTrainingNote()
        {
            InitializeComponent();            
            SetUICulture();
        }

        public void SetUICulture()
        {
            try
            {
                this.Text = clsDB.rm.GetString("frmTrainingNote.Text");
                NotebtnCancel.Text = clsDB.rm.GetString("btnCancel.Text");
                NotebtnOk.Text = clsDB.rm.GetString("ActbtnOk.Text");
                TrackNote1.Text = clsDB.rm.GetString("TrackNote1.Text");
                NotelblNote.Text = clsDB.rm.GetString("ActlblNote.Text");
                NotelblTName.Text = clsDB.rm.GetString("ActlblTName.Text");
                if (clsDB.CultureInfo == "zh-CHT"||clsDB.CultureInfo=="ja")
                {
                    Font f = new Font("Arial", 9.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                    NotebtnCancel.Font = f;
                    NotebtnOk.Font = f;
                    TrackNote1.Font = f;
                    NotelblNote.Font = f;
                    NotelblTName.Font = f;
                }
            }
            catch
            {
                DevComponents.DotNetBar.MessageBoxEx.Show(clsDB.rm.GetString("msgSetUICulture").Replace("+", clsDB.CultureInfo), clsDB.msgHead, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);                
            }
        }

        private void frmTrainingNote_Load(object sender, EventArgs e)
        {
            txtTrackName1.Text = TrainingName.ToString();
            txtNote1.Text = TrainingNote.Trim();
        }

        #region Events
        private void NotebtnOk_Click(object sender, EventArgs e)
        {
            string datePart = TrainingName.Split(',')[0].Substring(2).Replace("-", "");
            string timePart = TrainingName.Split(',')[1].Replace(":", "");
            string fileName = datePart + timePart;            
            string folder = "";
            if (clsDB.divLgnName625 == false)
                folder = AppDomain.CurrentDomain.BaseDirectory + @"Data\" + clsDB.uName + @"\" + TrainingName.Split('-')[0] + @"\" + TrainingName.Remove(0, 5).Split(',')[0];
            else
                folder = AppDomain.CurrentDomain.BaseDirectory + @"Data\" + clsDB.uName + @"\GH625\" + TrainingName.Split('-')[0] + @"\" + TrainingName.Remove(0, 5).Split(',')[0];

            if (Save(folder, fileName))
            {
                TrainingNote = "   " + txtNote1.Text.Trim();
                this.DialogResult = DialogResult.OK;
            }
            else
            {
                DevComponents.DotNetBar.MessageBoxEx.Show("Unexpected Application Error Occur, Restart Again", "Administrator");
                this.DialogResult = DialogResult.No;
            }
            this.Close();
        }

        public bool Save(string path,string name)
        {
            string filename = path + "\\" + name + ".xml";   
            DataSet myData = new DataSet();

            if (System.IO.File.Exists(filename)) myData.ReadXml(filename);
            else return false;

            if (myData.Tables.Count != 4)
            {
                myData.Tables.Add("tblnote");
                myData.Tables[3].Columns.Add();
                myData.Tables[3].Columns.Add();

                DataRow dRow = myData.Tables[3].NewRow();
                dRow[0] = "Note";
                dRow[1] = txtNote1.Text;
                myData.Tables[3].Rows.Add(dRow);
            }
            else
            {
                if (myData.Tables[3].TableName == "tblnote")
                {
                    myData.Tables[3].Rows[0][1] = txtNote1.Text.Trim();
                    myData.Tables[3].AcceptChanges();
                }
                else return false;
            }

            if (System.IO.File.Exists(filename))
            {
                System.IO.File.SetAttributes(filename, FileAttributes.Normal);
                myData.WriteXml(filename, System.Data.XmlWriteMode.IgnoreSchema);
                System.IO.File.SetAttributes(filename, FileAttributes.ReadOnly);                
                return true;
            }
            else return false;
        }

        private void BtnCancel_Click(object sender, EventArgs e)
        {           
            this.DialogResult = DialogResult.No;
            this.Close();
        }

        private void txtNote_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = clsSendData.validAlfaNum1(e.KeyChar);
        }        
        #endregion
    }
}
