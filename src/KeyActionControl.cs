using System.Windows.Forms;

namespace kbdconfig
{
    /// <summary>
    /// Base of the controls that edit one action's options; info is the action being edited.
    /// </summary>
    public class KeyActionControl : UserControl
    {
        protected ActionInfo info;

        public KeyActionControl()
        {
        }

        public KeyActionControl(ActionInfo info)
        {
            this.info = info;
        }

        /// <summary>
        /// Brings the form holding this control back to the front after a dialog closes.
        /// </summary>
        protected void BringFormToFront()
        {
            Form form = FindForm();
            if (form != null)
                WinSDK.SetForegroundWindow(form.Handle);
        }
    }
}
