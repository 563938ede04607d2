/*
 * Edits a switch-to-window action through two text boxes for its window class and text. The
 * info-taking constructor sets localized labels and loads the action's values. Every edit, typed
 * or copied from the browse dialog, passes through the TextChanged handlers into the action, with
 * no separate save step.
 */
using System;
using System.Windows.Forms;

namespace kbdconfig
{
    public partial class SwitchToWindowActionControl : KeyActionControl
    {
        #region properties
        /// <summary>
        /// The as cast yields null when info holds some other action type.
        /// </summary>
        private SwitchToWindowAction Action { get { return info as SwitchToWindowAction; } }
        #endregion

        #region constructors
        public SwitchToWindowActionControl() { InitializeComponent(); }

        public SwitchToWindowActionControl(ActionInfo info) : base(info)
        {
            InitializeComponent();
            classLabel.Text = Localization.GetString("SwitchToWnd_ClassLabel");
            textLabel.Text = Localization.GetString("SwitchToWnd_TextLabel");
            btnBrowse.Text = Localization.GetString("SwitchToWnd_BrosweText");

            // The handlers are already wired here, so these assignments also write the values back
            // to the action.
            windowClass.Text = Action.Class;
            windowText.Text = Action.Text;
        }
        #endregion

        #region event handlers
        private void windowClass_TextChanged(object sender, EventArgs e)
        {
            Action.Class = windowClass.Text;
        }

        private void windowText_TextChanged(object sender, EventArgs e)
        {
            Action.Text = windowText.Text;
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            WindowSelectionForm window = new WindowSelectionForm();
            window.HideManualButton();
            if (window.ShowDialog() == DialogResult.OK)
            {
                windowClass.Text = window.ClassName;
                windowText.Text = window.WindowText;
            }
            // A form shown with ShowDialog is not disposed when it closes, so it is released here.
            window.Dispose();
            BringFormToFront();
        }
        #endregion
    }
}
