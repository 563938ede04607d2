/*
 * Builds the About dialog. The constructor first lets InitializeComponent lay out the labels, then
 * replaces their designer text with localized strings, the running assembly's version and two
 * device strings read through SystemParametersInfo. Close ends the dialog with OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

namespace kbdconfig
{
	/// <summary>
	/// Shows the program's title, its version and the device it runs on.
	/// </summary>
	public class AboutForm : Form
	{
		private IContainer components;
		private MainMenu mainMenu1;
		private MenuItem btnClose;
		private Label titleLabel;
		private Label versionLabel;
		private Label deviceLabel;

		public AboutForm()
		{
			InitializeComponent();

			this.Text = Localization.GetString("MainForm_MenuAbout");
			btnClose.Text = Localization.GetString("Close");
			titleLabel.Text = Localization.GetString("MainForm_Title");

			// The same major.minor that Save writes into the XML file.
			Version appVer = Assembly.GetExecutingAssembly().GetName().Version;
			versionLabel.Text = appVer.Major.ToString() + "." + appVer.Minor.ToString();

			// This gives three lines separated by CRLF: the localized heading, the OEM info and
			// the platform type.
			deviceLabel.Text = Localization.GetString("Msg_Device") + "\r\n" +
				GetDeviceInfo(WinSDK.SPI_GETOEMINFO) + "\r\n" + GetDeviceInfo(WinSDK.SPI_GETPLATFORMTYPE);
		}

		/// <summary>
		/// Passes the builder's 256-character capacity as the buffer size and returns whatever the
		/// system wrote into it. The call's return value is not read.
		/// </summary>
		private string GetDeviceInfo(int action)
		{
			StringBuilder info = new StringBuilder(256);
			WinSDK.SystemParametersInfo(action, info.Capacity, info, 0);
			return info.ToString();
		}

		private void btnClose_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.mainMenu1 = new MainMenu();
			this.btnClose = new MenuItem();
			this.titleLabel = new Label();
			this.versionLabel = new Label();
			this.deviceLabel = new Label();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.btnClose);
			// 
			// btnClose
			// 
			this.btnClose.Text = "Close";
			this.btnClose.Click += new EventHandler(this.btnClose_Click);
			// 
			// titleLabel
			// 
			this.titleLabel.Font = new Font("Tahoma", 12F, FontStyle.Bold);
			this.titleLabel.Location = new Point(3, 20);
			this.titleLabel.Name = "titleLabel";
			this.titleLabel.Size = new Size(474, 60);
			this.titleLabel.Text = "Keyboard Config";
			this.titleLabel.TextAlign = ContentAlignment.TopCenter;
			// 
			// versionLabel
			// 
			this.versionLabel.Location = new Point(3, 90);
			this.versionLabel.Name = "versionLabel";
			this.versionLabel.Size = new Size(474, 40);
			this.versionLabel.TextAlign = ContentAlignment.TopCenter;
			// 
			// deviceLabel
			// 
			this.deviceLabel.Location = new Point(3, 160);
			this.deviceLabel.Name = "deviceLabel";
			this.deviceLabel.Size = new Size(474, 160);
			this.deviceLabel.TextAlign = ContentAlignment.TopCenter;
			// 
			// AboutForm
			// 
			this.AutoScaleDimensions = new SizeF(192F, 192F);
			this.AutoScaleMode = AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new Size(480, 536);
			this.Controls.Add(this.deviceLabel);
			this.Controls.Add(this.versionLabel);
			this.Controls.Add(this.titleLabel);
			this.Location = new Point(0, 52);
			this.Menu = this.mainMenu1;
			this.MinimizeBox = false;
			this.Name = "AboutForm";
			this.Text = "About";
			this.ResumeLayout(false);
		}
	}
}
