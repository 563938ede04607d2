/*
 * Edits the Discoverable flag of the wrapped BTToggleAction with one checkbox. The constructor
 * copies the flag into the checkbox, and each later change is written straight back to the action.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace kbdconfig
{
    /// <summary>
    /// The control for the Bluetooth toggle action: turn Bluetooth on in discoverable mode.
    /// </summary>
    public class BTToggleActionControl : KeyActionControl
    {
        public BTToggleActionControl(ActionInfo info) : base(info)
        {
            InitializeComponent();
            cbDiscoverable.Text = Localization.GetString("BT_DiscoverableMode");
            // The info passed in must be a BTToggleAction. Otherwise the cast gives null and this
            // line throws.
            cbDiscoverable.Checked = (info as BTToggleAction).Discoverable;
        }

        private void cbDiscoverable_CheckStateChanged(object sender, EventArgs e)
        {
            (info as BTToggleAction).Discoverable = cbDiscoverable.Checked;
        }

        private void InitializeComponent()
        {
            this.cbDiscoverable = new CheckBox();
            this.SuspendLayout();
            // 
            // cbDiscoverable
            // 
            this.cbDiscoverable.Location = new Point(3, 3);
            this.cbDiscoverable.Name = "cbDiscoverable";
            this.cbDiscoverable.Size = new Size(460, 40);
            this.cbDiscoverable.TabIndex = 1;
            this.cbDiscoverable.CheckStateChanged += new EventHandler(this.cbDiscoverable_CheckStateChanged);
            // 
            // BTToggleActionControl
            // 
            this.AutoScaleDimensions = new SizeF(192F, 192F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = SystemColors.Window;
            this.Controls.Add(this.cbDiscoverable);
            this.Name = "BTToggleActionControl";
            this.Size = new Size(466, 50);
            this.ResumeLayout(false);
        }

        private CheckBox cbDiscoverable;
    }
}
