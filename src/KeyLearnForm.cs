/*
 * Shows a borderless, topmost dialog that learns one key from a separate keyboard-control window.
 * On Load it finds that window by class name and sends it the registered learning-mode message
 * with KEY_ACTION_DOWN and this form's handle. On Closing it sends the same message with zeros.
 * While the dialog is open, WndProc takes the registered key-event message: the first key-down
 * records a code, and a key-up carrying that same code commits it to KeyCode, sets OK and closes.
 * The modifier combo always offers None, and offers FN and Shift only when their configured key
 * codes are positive.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace kbdconfig
{
	public class KeyLearnForm : FormExt
	{
		private IntPtr kbdControlWnd = IntPtr.Zero;
		private const uint KEY_ACTION_DOWN = 0x01;
		private const uint KEY_ACTION_UP = 0x02;
		/// <summary>
		/// Both ids come from RegisterWindowMessage in the constructor; Windows returns the same
		/// number to every process that registers the same string, which is how they match the
		/// other window's ids.
		/// </summary>
		private uint keyEventMessage;
		private uint learningModeMessage;

        /// <summary>
        /// Stays -1 unless a matching down/up pair arrives, so a cancelled dialog reports -1.
        /// </summary>
        private int keyCode = -1;
		/// <summary>
		/// Holds the first key pressed; later key-downs are ignored while it is set, and it is not
		/// reset while the form is open. Example: down 65, down 66, up 66 is ignored, then up 65
		/// commits 65.
		/// </summary>
		private int tempKeyCode = -1;
        private int modifierKeyCode = -1;

		private IContainer components;
		private MainMenu mainMenu1;
		private Label tipLabel;
		private Button btnCancel;
		private Label modifierLabel;
		private ComboBox cbModifier;

        public int KeyCode
        {
            get { return keyCode; }
        }

        public ModifierType Modifier
        {
            get
            {
                // The constructor sets SelectedIndex to 0, so there is always a selected wrapper
                // here.
                return (cbModifier.SelectedItem as ModifierWrapper).ModType;
            }
        }

        public int ModifierCode
        {
            get
            {
                return modifierKeyCode;
            }
        }

        public string Tip
        {
            set
            {
                tipLabel.Text = value;
            }
        }

		public KeyLearnForm()
		{
			this.InitializeComponent();

            this.Text = Localization.GetString("KeyLearn_Title");
            modifierLabel.Text = Localization.GetString("KeyLearn_ModifierLabel");
            tipLabel.Text = Localization.GetString("KeyLearn_TipLabel");
            btnCancel.Text = Localization.GetString("Cancel");
            
			// Centres the form in the primary screen's working area; a 480-wide area and a
			// 400-wide form give Left = 40.
			Rectangle workingArea = Screen.PrimaryScreen.WorkingArea;
			this.Left = (workingArea.Width - this.Width) / 2;
			this.Top = (workingArea.Height - this.Height) / 2;

			keyEventMessage = WinSDK.RegisterWindowMessage("_KEY_EVENT_MESSAGE_");
			learningModeMessage = WinSDK.RegisterWindowMessage("_KEY_LEARNING_MODE_MESSAGE_");

            cbModifier.Items.Add(new ModifierWrapper(ModifierType.None));
            // FN and Shift are offered only when a positive key code is configured for them.
            if (Settings.FunctionKeyCode > 0)
            {
                cbModifier.Items.Add(new ModifierWrapper(ModifierType.FN));
            }

            if (Settings.ShiftKeyCode > 0)
            {
                cbModifier.Items.Add(new ModifierWrapper(ModifierType.Shift));
            }

            cbModifier.SelectedIndex = 0;
		}

		public void HideModifiers()
		{
			// The gap between the combo and the tip label is how far the tip and Cancel button
			// move up and the form shrinks. Example: combo at 50 and tip at 120 give a delta of
			// 70, so the tip moves to 50.
			int delta = tipLabel.Top - cbModifier.Top;
			cbModifier.Visible = false;
			modifierLabel.Visible = false;

			tipLabel.Top -= delta;
			btnCancel.Top -= delta;
			this.Height -= delta;
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
            this.DialogResult = DialogResult.Cancel;
		}

		private void KeyLearnForm_Paint(object sender, PaintEventArgs e)
		{
			// The form has no border style, so three nested one-pixel blue rectangles draw a
			// three-pixel frame.
			Pen pen = new Pen(Color.Blue);
			e.Graphics.DrawRectangle(pen, 0, 0, this.Width - 2, this.Height - 2);
			e.Graphics.DrawRectangle(pen, 1, 1, this.Width - 4, this.Height - 4);
			e.Graphics.DrawRectangle(pen, 2, 2, this.Width - 6, this.Height - 6);
			pen.Dispose();
		}

		private void KeyLearnForm_Load(object sender, EventArgs e)
		{
			kbdControlWnd = WinSDK.FindWindow(WinSDK.KbdCntrlWndClass, null);
			if (kbdControlWnd != IntPtr.Zero)
			{
				// KEY_ACTION_DOWN as wParam turns learning mode on, and lParam passes this form's
				// handle.
				WinSDK.SendMessage(kbdControlWnd, learningModeMessage, KEY_ACTION_DOWN, this.Handle.ToInt32());
			}
		}

		private void KeyLearnForm_Closing(object sender, CancelEventArgs e)
		{
			if (kbdControlWnd != IntPtr.Zero)
			{
				// Zero arguments turn learning mode off; this runs on both the OK and the Cancel
				// path because each ends in Closing.
				WinSDK.SendMessage(kbdControlWnd, learningModeMessage, 0, 0);
			}
		}

		/// <summary>
		/// Returns true only for the key-event message, whether or not that event completes a key.
		/// </summary>
		protected override bool WndProc(IntPtr wnd, uint message, uint wParam, int lParam, ref IntPtr result)
		{
			if (message == keyEventMessage)
			{
				if ((wParam == KEY_ACTION_DOWN) && (tempKeyCode == -1))
				{
					tempKeyCode = lParam;
				}

				if ((wParam == KEY_ACTION_UP) && (lParam == tempKeyCode))
				{
					keyCode = tempKeyCode;
					DialogResult = DialogResult.OK;
					this.Close();
				}

				return true;
			}

			return false;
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
			ComponentResourceManager resources = new ComponentResourceManager(typeof(KeyLearnForm));
			this.mainMenu1 = new MainMenu();
			this.tipLabel = new Label();
			this.btnCancel = new Button();
			this.modifierLabel = new Label();
			this.cbModifier = new ComboBox();
			this.SuspendLayout();
			// 
			// tipLabel
			// 
			resources.ApplyResources(this.tipLabel, "tipLabel");
			this.tipLabel.Name = "tipLabel";
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
			// 
			// modifierLabel
			// 
			resources.ApplyResources(this.modifierLabel, "modifierLabel");
			this.modifierLabel.Name = "modifierLabel";
			// 
			// cbModifier
			// 
			resources.ApplyResources(this.cbModifier, "cbModifier");
			this.cbModifier.Name = "cbModifier";
			// 
			// KeyLearnForm
			// 
			this.AutoScaleDimensions = new SizeF(192F, 192F);
			this.AutoScaleMode = AutoScaleMode.Dpi;
			resources.ApplyResources(this, "$this");
			this.ControlBox = false;
			this.Controls.Add(this.cbModifier);
			this.Controls.Add(this.modifierLabel);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.tipLabel);
			this.FormBorderStyle = FormBorderStyle.None;
			this.MinimizeBox = false;
			this.Name = "KeyLearnForm";
			this.TopMost = true;
			this.Paint += new PaintEventHandler(this.KeyLearnForm_Paint);
			this.Load += new EventHandler(this.KeyLearnForm_Load);
			this.Closing += new CancelEventHandler(this.KeyLearnForm_Closing);
			this.ResumeLayout(false);
		}

        /// <summary>
        /// Its ToString gives the combo a localized name for each modifier while keeping the enum
        /// value for the Modifier property.
        /// </summary>
        private class ModifierWrapper
        {
            private ModifierType type;

            public ModifierType ModType
            {
                get { return type; }
            }

            public ModifierWrapper(ModifierType type)
            {
                this.type = type;
            }

            public override string ToString()
            {
                string str = string.Empty;
                switch (type)
                {
                    case ModifierType.FN:
                        str = Localization.GetString("KeyLearn_ModFN");
                        break;
                    case ModifierType.Shift:
                        str = Localization.GetString("KeyLearn_ModShift");
                        break;
                    default:
                        str = Localization.GetString("KeyLearn_ModNone");
                        break;
                }

                return str;
            }
        };
	}
}
