/*
 * Edits an EmulateKeyPressAction through the form. The constructor copies the action's key code,
 * send target and modifier flags into the controls. Each control's change handler then writes its
 * value straight back to the action. The key can be picked from the list or typed as a number, and
 * the two stay in step, with two flags stopping each from re-triggering the other.
 */
using System;
using System.Windows.Forms;

namespace kbdconfig
{
    /// <summary>
    /// The control for key press emulator action
    /// </summary>
    public partial class EmulateKeyPressActionControl : KeyActionControl
    {
        /// <summary>
        /// Cleared while the text handler moves the list selection, so
        /// keysList_SelectedIndexChanged does not write back into the text box being edited.
        /// </summary>
        private bool processSelChange = true;
        /// <summary>
        /// Cleared while the list handler writes the text box, so keyCodeText_TextChanged does not
        /// parse it and reselect the list.
        /// </summary>
        private bool processTextChange = true;

        public EmulateKeyPressActionControl()
            : base()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Creates the control and sets controls values using the provided ActionInfo object
        /// </summary>
        /// <param name="info">The action info object</param>
        public EmulateKeyPressActionControl(ActionInfo info)
            : base(info)
        {
            InitializeComponent();

            keyLabel.Text = Localization.GetString("EmulateKey_KeyLabel");
            keyCodeLabel.Text = Localization.GetString("EmulateKey_ManualKeyLabel");
            targetLabel.Text = Localization.GetString("EmulateKey_SendToLabel");
            sendTarget.Items.Add(Localization.GetString("EmulateKey_SendToSystem"));
            sendTarget.Items.Add(Localization.GetString("EmulateKey_SendToActiveWnd"));

            // selecting key to emulate
            if (Action.KeyCode != -1)
            {
                if (keysList.ContainsKey(Action.KeyCode))
                    keysList.SelectedCode = Action.KeyCode;
                else
                    keyCodeText.Text = Action.KeyCode.ToString();
            }

            // The index is cast to and from the Target enum, so the order of the two items added
            // above must match the enum's numbering.
            sendTarget.SelectedIndex = (int)Action.SendTarget;

            cbCtrl.Checked = Action.Ctrl;
            cbShift.Checked = Action.Shift;
            cbAlt.Checked = Action.Alt;
            cbWin.Checked = Action.LWin;
            cbRWin.Checked = Action.RWin;
            cbAction.Checked = Action.Action;
        }

        private EmulateKeyPressAction Action
        {
            // Null if info is not an EmulateKeyPressAction.
            get { return info as EmulateKeyPressAction; }
        }

        #region Event handlers ---------------------------------------------------
        private void keysList_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (processSelChange)
            {
                processTextChange = false;

                Action.KeyCode = keysList.SelectedCode;
                keyCodeText.Text = Action.KeyCode.ToString();

                processTextChange = true;
            }
        }

        private void sendTarget_SelectedIndexChanged(object sender, EventArgs e)
        {
            Action.SendTarget = (EmulateKeyPressAction.Target)sendTarget.SelectedIndex;
        }

        private void cbCtrl_CheckStateChanged(object sender, EventArgs e)
        {
            Action.Ctrl = cbCtrl.Checked;
        }

        private void cbShift_CheckStateChanged(object sender, EventArgs e)
        {
            Action.Shift = cbShift.Checked;
        }

        private void cbAlt_CheckStateChanged(object sender, EventArgs e)
        {
            Action.Alt = cbAlt.Checked;
        }

        private void cbWin_CheckStateChanged(object sender, EventArgs e)
        {
            Action.LWin = cbWin.Checked;
        }

        private void cbRWin_CheckStateChanged(object sender, EventArgs e)
        {
            Action.RWin = cbRWin.Checked;
        }

        private void cbAction_CheckStateChanged(object sender, EventArgs e)
        {
            Action.Action = cbAction.Checked;
        }

        private void keyCodeText_TextChanged(object sender, EventArgs e)
        {
            if (processTextChange)
            {
                processSelChange = false;

                int code = -1;

                // Unparsable text leaves code at -1. For example, " 65 " gives 65, while "abc" or
                // "-3" clears both the list selection and the action's key code.
                try
                {
                    code = int.Parse(keyCodeText.Text.Trim());
                }
                catch (Exception) { }

                if (code >= 0)
                {
                    keysList.SelectedCode = code;
                    Action.KeyCode = code;
                }
                else
                {
                    keysList.SelectedIndex = -1;
                    Action.KeyCode = -1;
                }

                processSelChange = true;
            }
        }

        #endregion Event handlers ------------------------------------------------
    }
}
