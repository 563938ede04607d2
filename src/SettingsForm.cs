/*
 * Edits the long-press duration, double-click timeout, vibration and lock options of the Settings
 * object passed in. The constructor localizes the labels and copies the current values into the
 * controls. OK validates both numbers and only then writes every value back, and Cancel writes
 * nothing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace kbdconfig
{
	public class SettingsForm : Form
	{
		/// <summary>
		/// Values are written here only from btnOK_Click, after both numbers pass their range
		/// checks.
		/// </summary>
		Settings settings;

		private IContainer components;
		private MainMenu mainMenu1;
		private MenuItem btnOK;
		private MenuItem btnCancel;
		private Label keyPressLabel;
		private TextBox keyPressTimeout;
		private CheckBox cbVibrateOnKeyPress;
		private TextBox doubleClickTimeout;
		private Label doubleClickLabel;
		private CheckBox cbVibrateOnAction;
		private Label tipLabel;
		private CheckBox cbProcessOnLock;

		public SettingsForm(Settings settings)
		{
			InitializeComponent();

            this.Text = Localization.GetString("Settings_Title");
            keyPressLabel.Text = Localization.GetString("Settings_LongPressDurationLabel");
            doubleClickLabel.Text = Localization.GetString("Settings_DoubleClickTimeoutLabel");
            cbVibrateOnKeyPress.Text = Localization.GetString("Settings_VibrateOnPress");
            cbVibrateOnAction.Text = Localization.GetString("Settings_VibrateOnAction");
            cbProcessOnLock.Text = Localization.GetString("Settings_RemapOnLock");
            tipLabel.Text = Localization.GetString("Settings_ConfigUpdateTip");
            btnOK.Text = Localization.GetString("OK");
            btnCancel.Text = Localization.GetString("Cancel");

			this.settings = settings;
			keyPressTimeout.Text = settings.KeyPressTimeout.ToString();
			doubleClickTimeout.Text = settings.DoubleClickTimeout.ToString();
			cbVibrateOnKeyPress.Checked = settings.VibrateOnKeyPress;
			cbVibrateOnAction.Checked = settings.VibrateOnAction;
            cbProcessOnLock.Checked = settings.ProcessOnLock;
		}

		/// <summary>
		/// Both values are checked before either is stored, so a bad double-click value stops the
		/// dialog with the settings unchanged.
		/// </summary>
		private void btnOK_Click(object sender, EventArgs e)
		{
			// -1 is the fallback for text that will not parse, and it fails the range check below;
			// "abc" and an empty box are both reported as errors.
			int val = -1;
			try
			{
				val = int.Parse(keyPressTimeout.Text);
			}
			catch (Exception)
			{
				// do nothing
			}

			// Accepts 100 to 1000 ms inclusive, so "1500" is rejected.
			if ((val < 100) || (val > 1000))
			{
				MessageBox.Show(Localization.GetString("Msg_SettingsLongPressDuration"), Localization.GetString("Settings_Title"));
				return;
			}
			// Kept here because val is reused for the second field.
			int keyPressValue = val;


			val = -1;
			try
			{
				val = int.Parse(doubleClickTimeout.Text);
			}
			catch (Exception)
			{
				// do nothing
			}

			// Accepts 200 to 2000 ms inclusive, so "150" is rejected.
			if ((val < 200) || (val > 2000))
			{
				MessageBox.Show(Localization.GetString("Msg_SettingsDoubleClickTimeout"), Localization.GetString("Settings_Title"));
				return;
			}

			settings.KeyPressTimeout = keyPressValue;
			settings.DoubleClickTimeout = val;
			
			settings.VibrateOnKeyPress = cbVibrateOnKeyPress.Checked;
			settings.VibrateOnAction = cbVibrateOnAction.Checked;
            settings.ProcessOnLock = cbProcessOnLock.Checked;

			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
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
			this.btnOK = new MenuItem();
			this.btnCancel = new MenuItem();
			this.keyPressLabel = new Label();
			this.keyPressTimeout = new TextBox();
			this.cbVibrateOnKeyPress = new CheckBox();
			this.doubleClickTimeout = new TextBox();
			this.doubleClickLabel = new Label();
			this.cbVibrateOnAction = new CheckBox();
			this.tipLabel = new Label();
			this.cbProcessOnLock = new CheckBox();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.btnOK);
			this.mainMenu1.MenuItems.Add(this.btnCancel);
			// 
			// btnOK
			// 
			this.btnOK.Text = "OK";
			this.btnOK.Click += new EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
			// 
			// keyPressLabel
			// 
			this.keyPressLabel.Location = new Point(3, 9);
			this.keyPressLabel.Name = "keyPressLabel";
			this.keyPressLabel.Size = new Size(303, 40);
			this.keyPressLabel.Text = "Long press duration (ms):";
			// 
			// keyPressTimeout
			// 
			this.keyPressTimeout.Location = new Point(357, 9);
			this.keyPressTimeout.MaxLength = 4;
			this.keyPressTimeout.Name = "keyPressTimeout";
			this.keyPressTimeout.Size = new Size(113, 41);
			this.keyPressTimeout.TabIndex = 1;
			// 
			// cbVibrateOnKeyPress
			// 
			this.cbVibrateOnKeyPress.Location = new Point(3, 105);
			this.cbVibrateOnKeyPress.Name = "cbVibrateOnKeyPress";
			this.cbVibrateOnKeyPress.Size = new Size(467, 40);
			this.cbVibrateOnKeyPress.TabIndex = 3;
			this.cbVibrateOnKeyPress.Text = "Vibrate on key press";
			// 
			// doubleClickTimeout
			// 
			this.doubleClickTimeout.Location = new Point(357, 58);
			this.doubleClickTimeout.MaxLength = 4;
			this.doubleClickTimeout.Name = "doubleClickTimeout";
			this.doubleClickTimeout.Size = new Size(113, 41);
			this.doubleClickTimeout.TabIndex = 2;
			// 
			// doubleClickLabel
			// 
			this.doubleClickLabel.Location = new Point(3, 58);
			this.doubleClickLabel.Name = "doubleClickLabel";
			this.doubleClickLabel.Size = new Size(303, 40);
			this.doubleClickLabel.Text = "Double click timeout (ms):";
			// 
			// cbVibrateOnAction
			// 
			this.cbVibrateOnAction.Location = new Point(3, 151);
			this.cbVibrateOnAction.Name = "cbVibrateOnAction";
			this.cbVibrateOnAction.Size = new Size(467, 40);
			this.cbVibrateOnAction.TabIndex = 5;
			this.cbVibrateOnAction.Text = "Vibrate on action";
			// 
			// tipLabel
			// 
			this.tipLabel.Dock = DockStyle.Bottom;
			this.tipLabel.ForeColor = Color.Blue;
			this.tipLabel.Location = new Point(0, 451);
			this.tipLabel.Name = "tipLabel";
			this.tipLabel.Size = new Size(480, 85);
			this.tipLabel.Text = "You must update configuration in order changes to take effect";
			this.tipLabel.TextAlign = ContentAlignment.TopCenter;
			// 
			// cbProcessOnLock
			// 
			this.cbProcessOnLock.Location = new Point(3, 197);
			this.cbProcessOnLock.Name = "cbProcessOnLock";
			this.cbProcessOnLock.Size = new Size(467, 40);
			this.cbProcessOnLock.TabIndex = 8;
			this.cbProcessOnLock.Text = "Remap keys if device is locked";
			// 
			// SettingsForm
			// 
			this.AutoScaleDimensions = new SizeF(192F, 192F);
			this.AutoScaleMode = AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new Size(480, 536);
			this.Controls.Add(this.cbProcessOnLock);
			this.Controls.Add(this.tipLabel);
			this.Controls.Add(this.cbVibrateOnAction);
			this.Controls.Add(this.doubleClickTimeout);
			this.Controls.Add(this.doubleClickLabel);
			this.Controls.Add(this.cbVibrateOnKeyPress);
			this.Controls.Add(this.keyPressTimeout);
			this.Controls.Add(this.keyPressLabel);
			this.Location = new Point(0, 52);
			this.Menu = this.mainMenu1;
			this.MinimizeBox = false;
			this.Name = "SettingsForm";
			this.Text = "Settings";
			this.ResumeLayout(false);
		}
    }
}
