/*
 * Shows the watch's user profile and stored counts, and lets the user edit and save the profile.
 * On load, the configuration read through clsBackend is formatted into labels. Edit parses those
 * labels back into input controls with loadData(1). Save copies the controls into a new
 * clsBackend, writes them with SetCofiguration, and on success reformats the labels with
 * loadData(0) and runs frmProccess in "sysInfoUpdate" mode. The labels are the state shared
 * between viewing and editing, so the formats written in frmsysinfo_Load and loadData(0) must stay
 * parseable by loadData(1).
 */
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Text;
using GH615_PC_Utility;
using System.Globalization;
namespace GH615_PC_Utility
{
	public partial class frmsysinfo : Office2007Form
	{
		public frmsysinfo()
		{
			this.InitializeComponent();
			this.SetUICulture();
			// The handler is attached after the captions are set, so it runs when the form is
			// first shown.
			base.Load += new EventHandler(this.frmsysinfo_Load);
		}
		/// <summary>
		/// Fills the labels from the watch, in the formats loadData reads back.
		/// </summary>
		private void frmsysinfo_Load(object sender, EventArgs e)
		{
			clsBackend clsBackend = new clsBackend();
			// If the configuration cannot be read, a warning is shown and the form closes before
			// any label is filled.
			if (!clsBackend.GetCofiguration())
			{
				MessageBoxEx.Show(clsDB.rm.GetString("msgclsBackend"), clsDB.msgHead, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				base.Close();
				return;
			}
			clsSysConfigGH config = clsBackend.objSysConfigGH;
			this.lblUName.Text = config.userName;
			// The date parts arrive as strings; the DateTime constructor throws on an impossible
			// date. The "MMM" month name follows the current culture, which is also what
			// Convert.ToDateTime uses to parse it back in loadData.
			this.lblDOB.Text = new DateTime(System.Convert.ToInt32(config.dobYear), System.Convert.ToInt32(config.dobMonth), System.Convert.ToInt32(config.dobDay)).ToString("dd-MMM-yyyy");
			this.lblGenAge.Text = config.gender + "/ " + config.age.ToString();
			// Produces text like "150 lb/ 68 kg"; splitting on '/' gives "150 lb" and " 68 kg",
			// and Convert.ToInt32 accepts the leading space left after " kg" is removed.
			this.lblWeight.Text = config.weightlb + " lb/ " + config.weightKg + " kg";
			// Produces text like "70 Inch /178 cm", whose halves "70 Inch " and "178 cm" reduce to
			// "70 " and "178".
			this.lblHight.Text = config.hightInch + " Inch /" + config.hightCm + " cm";
			this.lblVer.Text = config.firmware;
			this.lblDeviceName.Text = config.deviceName;
			this.lblCTrack.Text = config.countActivity.ToString();
			this.lblCWay.Text = config.countWay.ToString();
			this.lblCRoute.Text = config.countRoute.ToString();
		}
		public void SetUICulture()
		{
			try
			{     this.Text = clsDB.rm.GetString("sysInfothis.Text");
                  this.sysInfobtnClose.Text = clsDB.rm.GetString("btnClose.Text");
                  this.sysInfobtnEdit.Text = clsDB.rm.GetString("btnEdit.Text");
                  this.sysInfobtnReset.Text = clsDB.rm.GetString("sysInfobtnReset.Text");
                  this.sysInfoGP.Text = clsDB.rm.GetString("sysInfoGP.Text");
                  this.sysInfolblDivTy.Text = clsDB.rm.GetString("sysInfolblDivTy.Text");
                  this.sysInfolblDoB.Text = clsDB.rm.GetString("sysInfolblDoB.Text");
                  this.sysInfolblFirmVer.Text = clsDB.rm.GetString("sysInfolblFirmVer.Text");
                  this.sysInfolblGen.Text = clsDB.rm.GetString("sysInfolblGen.Text");
                  this.sysInfolblHight.Text = clsDB.rm.GetString("sysInfolblHight.Text");
                  this.sysInfolblRoute.Text = clsDB.rm.GetString("sysInfolblRoute.Text");
                  this.sysInfolblTrack.Text = clsDB.rm.GetString("sysInfolblTrack.Text");
                  this.sysInfolblUNm.Text = clsDB.rm.GetString("btnUNm.Text");
                  this.sysInfolblWay.Text = clsDB.rm.GetString("sysInfolblWay.Text");
                  this.sysInfolblWeight.Text = clsDB.rm.GetString("sysInfolblWeight.Text");
                  this.sysInfobtnSave.Text = clsDB.rm.GetString("btnSave.Text");
                // Only the "zh-CHT" culture replaces the fonts, and one Font instance is shared by
                // every button and label.
                if (clsDB.CultureInfo == "zh-CHT")
				{
					Font font = new System.Drawing.Font("Arial", 9.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
					this.sysInfobtnClose.Font = font;
					this.sysInfobtnEdit.Font = font;
					this.sysInfobtnReset.Font = font;
					this.sysInfoGP.Font = font;
					this.sysInfolblDivTy.Font = font;
					this.sysInfolblDoB.Font = font;
					this.sysInfolblFirmVer.Font = font;
					this.sysInfolblGen.Font = font;
					this.sysInfolblHight.Font = font;
					this.sysInfolblRoute.Font = font;
					this.sysInfolblTrack.Font = font;
					this.sysInfolblUNm.Font = font;
					this.sysInfolblWay.Font = font;
					this.sysInfolblWeight.Font = font;
					this.sysInfobtnSave.Font = font;
				}
			}
			catch
			{
				// Any failure while setting captions shows a message with each '+' replaced by the
				// culture name.
				MessageBoxEx.Show(clsDB.rm.GetString("msgSetUICulture").Replace("+", clsDB.CultureInfo), clsDB.msgHead, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}
		private void sysInfobtnEdit_Click(object sender, EventArgs e)
		{
			this.sysInfobtnSave.Visible = true;
			this.sysInfobtnReset.Visible = true;
			this.sysInfobtnEdit.Visible = false;
			this.panEdit.Visible = true;
			this.loadData(1);
		}
		/// <summary>
		/// With i equal to 1, the labels are copied into the edit controls. Any other value copies
		/// the controls back into the labels, using the same formats as frmsysinfo_Load.
		/// </summary>
		private void loadData(int i)
		{
			if (i == 1)
			{
				this.txtUName.Text = this.lblUName.Text;
				this.dtpDob.Value = System.Convert.ToDateTime(this.lblDOB.Text);
				// Any text not starting with "Female" checks rbMale.
				if (this.lblGenAge.Text.StartsWith("Female"))
				{
					this.rbFemale.Checked = true;
				}
				else
				{
					this.rbMale.Checked = true;
				}
				string[] array = this.lblWeight.Text.Split(new char[]
				{
					'/'
				});
				// Setting a NumericUpDown value raises its ValueChanged handler, which recomputes
				// the paired unit before the next line overwrites it with the label's own value.
				this.nudWeightlb.Value = System.Convert.ToInt32(array[0].Replace(" lb", ""));
				this.nudWeightKg.Value = System.Convert.ToInt32(array[1].Replace(" kg", ""));
				array = this.lblHight.Text.Split(new char[]
				{
					'/'
				});
				this.nudInch.Value = System.Convert.ToInt32(array[0].Replace(" Inch", ""));
				this.nudCM.Value = System.Convert.ToInt32(array[1].Replace(" cm", ""));
				return;
			}
			this.lblUName.Text = this.txtUName.Text;
			DateTime date = this.dtpDob.Value;
			this.lblDOB.Text = date.Date.ToString("dd-MMM-yyyy");
			if (this.rbFemale.Checked)
			{
				// The age is recomputed from the picked date rather than taken from the stored
				// configuration.
				this.lblGenAge.Text = "Female/ " + Age(date).ToString();
			}
			else
			{
				this.lblGenAge.Text = "Male/ " + Age(date).ToString();
			}
			this.lblWeight.Text = this.nudWeightlb.Value.ToString() + " lb/ " + this.nudWeightKg.Value.ToString() + " kg";
			this.lblHight.Text = this.nudInch.Value.ToString() + " Inch /" + this.nudCM.Value.ToString() + " cm";
		}
		/// <summary>
		/// Age in whole years: one less than the difference in years before this year's birthday.
		/// </summary>
		private static int Age(DateTime dob)
		{
			DateTime now = DateTime.Now;
			// For example, on March 10 (310) with a birthday on August 15 (815), 310 < 815, so one
			// year is subtracted.
			return now.Year - dob.Year - (now.Month * 100 + now.Day < dob.Month * 100 + dob.Day ? 1 : 0);
		}
		private void sysInfobtnClose_Click(object sender, EventArgs e)
		{
			base.Close();
		}
		/// <summary>
		/// Only hides the edit controls and leaves the labels unchanged, so the next Edit reloads
		/// the controls from the labels and discards unsaved input.
		/// </summary>
		private void sysInfobtnReset_Click(object sender, EventArgs e)
		{
			this.panEdit.Visible = false;
			this.sysInfobtnSave.Visible = false;
			this.sysInfobtnReset.Visible = false;
			this.sysInfobtnEdit.Visible = true;
		}
		private void nudWeightlb_ValueChanged(object sender, EventArgs e)
		{
			// Each unit handler sets its partner, whose handler sets this control back. For
			// example, 150 lb gives 68 kg, and 68 × 2.2046 = 149.91 rounds to 150, which is
			// unchanged, so no further event is raised.
			this.nudWeightKg.Value = Math.Round(this.nudWeightlb.Value / 2.20462262m);
		}
		private void nudWeightKg_ValueChanged(object sender, EventArgs e)
		{
			this.nudWeightlb.Value = Math.Round(this.nudWeightKg.Value * 2.20462262m);
		}
		private void nudInch_ValueChanged(object sender, EventArgs e)
		{
			this.nudCM.Value = Math.Round(this.nudInch.Value * 2.54m);
		}
		private void nudCM_ValueChanged(object sender, EventArgs e)
		{
			this.nudInch.Value = Math.Round(this.nudCM.Value / 2.54m);
		}
		private void sysInfobtnSave_Click(object sender, EventArgs e)
		{
			// Cancel leaves both the edit mode and the labels as they are.
			if (MessageBoxEx.Show(clsDB.rm.GetString("msgSysbtnSave"), clsDB.msgHead, MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) != DialogResult.OK)
			{
				return;
			}
			clsBackend clsBackend = new clsBackend();
			clsBackend.objSysConfigGH.userName = this.txtUName.Text;
			// Day, month and year are stored as unpadded numeric strings, the form that
			// frmsysinfo_Load converts with ToInt32.
			clsBackend.objSysConfigGH.dobDay = this.dtpDob.Value.Day.ToString();
			clsBackend.objSysConfigGH.dobMonth = this.dtpDob.Value.Month.ToString();
			clsBackend.objSysConfigGH.dobYear = this.dtpDob.Value.Year.ToString();
			if (this.rbFemale.Checked)
			{
				clsBackend.objSysConfigGH.gender = "Female";
			}
			else
			{
				clsBackend.objSysConfigGH.gender = "Male";
			}
			// Uses the same age as the label shown after saving.
			clsBackend.objSysConfigGH.age = Age(this.dtpDob.Value);
			clsBackend.objSysConfigGH.weightlb = this.nudWeightlb.Value.ToString();
			clsBackend.objSysConfigGH.weightKg = this.nudWeightKg.Value.ToString();
			clsBackend.objSysConfigGH.hightInch = this.nudInch.Value.ToString();
			clsBackend.objSysConfigGH.hightCm = this.nudCM.Value.ToString();
			// If the write fails, the method returns with the edit panel still open and the labels
			// not updated.
			if (!clsBackend.SetCofiguration())
			{
				return;
			}
			this.loadData(0);
			// The static mode is set before the modal frmProccess dialog opens, and the remaining
			// steps run only after that dialog closes.
			clsTrackFile.strMode = "sysInfoUpdate";
			new frmProccess().ShowDialog();
			this.sysInfobtnSave.Visible = false;
			this.sysInfobtnReset.Visible = false;
			this.sysInfobtnEdit.Visible = true;
			this.panEdit.Visible = false;
			MessageBoxEx.Show(clsDB.rm.GetString("msgSysbtnSave1"), clsDB.msgHead, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
		}
	}
}
