/*
 * Edits a DefaultKeyBehaviourAction. Two radio buttons choose whether the action targets this key
 * or another one, and a label shows the chosen key. A checkbox sets extended emulation. KeyCode is
 * the single source of truth: ShowSelectedKey sets both radio buttons and the label from it after
 * every change.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace kbdconfig
{
    /// <summary>
    /// The control for the default key action: the default action of this key (KeyCode -1) or of
    /// another key learned with KeyLearnForm, and extended emulation.
    /// </summary>
    public class DefaultKeyBehaviourActionControl : KeyActionControl
    {
        /// <summary>
        /// This casts on each access. The info passed in must be a DefaultKeyBehaviourAction, or
        /// every use throws.
        /// </summary>
        private DefaultKeyBehaviourAction Action { get { return info as DefaultKeyBehaviourAction; } }

        public DefaultKeyBehaviourActionControl(ActionInfo info) : base(info)
        {
            InitializeComponent();
            targetLabel.Text = Localization.GetString("DefAct_TargetLabel");
            rbThis.Text = Localization.GetString("DefAct_TargetThis");
            rbOther.Text = Localization.GetString("DefAct_TargetOther");
            selectedLabel.Text = Localization.GetString("DefAct_SelectedKeyLabel");
            cbExtended.Text = Localization.GetString("DefAct_ExtendedEmulation");

            cbExtended.Checked = Action.ExtendedEmulation;
            ShowSelectedKey();
        }

        /// <summary>
        /// A KeyCode of -1 means this key. Any other value is named through a KeyData with no
        /// modifiers, so the label shows only the learned key's name.
        /// </summary>
        private void ShowSelectedKey()
        {
            rbThis.Checked = (Action.KeyCode == -1);
            rbOther.Checked = (Action.KeyCode != -1);
            if (Action.KeyCode == -1)
                selectedKey.Text = Localization.GetString("DefAct_SelectedCurrent");
            else
                selectedKey.Text = new KeyData(Action.KeyCode, ModifierType.None).Name;
        }

        private void rbThis_Click(object sender, EventArgs e)
        {
            // Choosing this key discards any key learned earlier.
            Action.KeyCode = -1;
            ShowSelectedKey();
        }

        /// <summary>
        /// Learns the other key; a cancelled learn keeps the key chosen before.
        /// </summary>
        private void rbOther_Click(object sender, EventArgs e)
        {
            KeyLearnForm dlg = new KeyLearnForm();
            dlg.Tip = Localization.GetString("DefAct_KeyLearnTip");
            // Only the key code is stored, so modifiers are hidden in the learn dialog.
            dlg.HideModifiers();
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                Action.KeyCode = dlg.KeyCode;
            }
            dlg.Dispose();
            BringFormToFront();
            // Clicking rbOther checks it even when the learn is cancelled. Refreshing from KeyCode
            // here puts the radio buttons back to match the stored key, for example back to rbThis
            // when KeyCode is still -1.
            ShowSelectedKey();
        }

        private void cbExtended_CheckStateChanged(object sender, EventArgs e)
        {
            Action.ExtendedEmulation = cbExtended.Checked;
        }

        private void InitializeComponent()
        {
            this.targetLabel = new Label();
            this.rbThis = new RadioButton();
            this.rbOther = new RadioButton();
            this.selectedLabel = new Label();
            this.selectedKey = new Label();
            this.cbExtended = new CheckBox();
            this.SuspendLayout();
            // 
            // targetLabel
            // 
            this.targetLabel.Location = new Point(0, 4);
            this.targetLabel.Name = "targetLabel";
            this.targetLabel.Size = new Size(466, 40);
            this.targetLabel.Text = "Perform default action of:";
            // 
            // rbThis
            // 
            this.rbThis.Location = new Point(3, 47);
            this.rbThis.Name = "rbThis";
            this.rbThis.Size = new Size(220, 40);
            this.rbThis.TabIndex = 1;
            this.rbThis.Click += new EventHandler(this.rbThis_Click);
            // 
            // rbOther
            // 
            this.rbOther.Location = new Point(229, 47);
            this.rbOther.Name = "rbOther";
            this.rbOther.Size = new Size(237, 40);
            this.rbOther.TabIndex = 2;
            this.rbOther.Click += new EventHandler(this.rbOther_Click);
            // 
            // selectedLabel
            // 
            this.selectedLabel.Location = new Point(0, 94);
            this.selectedLabel.Name = "selectedLabel";
            this.selectedLabel.Size = new Size(200, 40);
            this.selectedLabel.Text = "Selected key:";
            // 
            // selectedKey
            // 
            this.selectedKey.Location = new Point(206, 94);
            this.selectedKey.Name = "selectedKey";
            this.selectedKey.Size = new Size(260, 40);
            // 
            // cbExtended
            // 
            this.cbExtended.Location = new Point(3, 141);
            this.cbExtended.Name = "cbExtended";
            this.cbExtended.Size = new Size(460, 40);
            this.cbExtended.TabIndex = 3;
            this.cbExtended.CheckStateChanged += new EventHandler(this.cbExtended_CheckStateChanged);
            // 
            // DefaultKeyBehaviourActionControl
            // 
            this.AutoScaleDimensions = new SizeF(192F, 192F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = SystemColors.Window;
            this.Controls.Add(this.cbExtended);
            this.Controls.Add(this.selectedKey);
            this.Controls.Add(this.selectedLabel);
            this.Controls.Add(this.rbOther);
            this.Controls.Add(this.rbThis);
            this.Controls.Add(this.targetLabel);
            this.Name = "DefaultKeyBehaviourActionControl";
            this.Size = new Size(466, 185);
            this.ResumeLayout(false);
        }

        private Label targetLabel;
        private RadioButton rbThis;
        private RadioButton rbOther;
        private Label selectedLabel;
        private Label selectedKey;
        private CheckBox cbExtended;
    }
}
