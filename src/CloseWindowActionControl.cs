/*
 * Edits the Minimize flag of the wrapped CloseWindowAction with one checkbox. The constructor
 * loads the flag, and each change of the checkbox writes it straight back to the action.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace kbdconfig
{
    /// <summary>
    /// The control for the close window action: minimize the window instead of closing it.
    /// </summary>
    public class CloseWindowActionControl : KeyActionControl
    {
        public CloseWindowActionControl(ActionInfo info) : base(info)
        {
            InitializeComponent();
            cbMinimize.Text = Localization.GetString("CloseWnd_Minimize");
            // The info passed in must be a CloseWindowAction, or the cast gives null and this line
            // throws.
            cbMinimize.Checked = (info as CloseWindowAction).Minimize;
        }

        private void cbMinimize_CheckStateChanged(object sender, EventArgs e)
        {
            (info as CloseWindowAction).Minimize = cbMinimize.Checked;
        }

        private void InitializeComponent()
        {
            this.cbMinimize = new CheckBox();
            this.SuspendLayout();
            // 
            // cbMinimize
            // 
            this.cbMinimize.Location = new Point(3, 3);
            this.cbMinimize.Name = "cbMinimize";
            this.cbMinimize.Size = new Size(460, 40);
            this.cbMinimize.TabIndex = 1;
            this.cbMinimize.CheckStateChanged += new EventHandler(this.cbMinimize_CheckStateChanged);
            // 
            // CloseWindowActionControl
            // 
            this.AutoScaleDimensions = new SizeF(192F, 192F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = SystemColors.Window;
            this.Controls.Add(this.cbMinimize);
            this.Name = "CloseWindowActionControl";
            this.Size = new Size(466, 50);
            this.ResumeLayout(false);
        }

        private CheckBox cbMinimize;
    }
}
