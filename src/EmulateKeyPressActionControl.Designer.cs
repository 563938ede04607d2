namespace kbdconfig
{
    partial class EmulateKeyPressActionControl
    {
        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.keyLabel = new System.Windows.Forms.Label();
            this.keysList = new KeyCodesControl();
            this.targetLabel = new System.Windows.Forms.Label();
            this.sendTarget = new System.Windows.Forms.ComboBox();
            this.cbCtrl = new System.Windows.Forms.CheckBox();
            this.cbShift = new System.Windows.Forms.CheckBox();
            this.cbAlt = new System.Windows.Forms.CheckBox();
            this.cbWin = new System.Windows.Forms.CheckBox();
            this.cbRWin = new System.Windows.Forms.CheckBox();
            this.keyCodeLabel = new System.Windows.Forms.Label();
            this.keyCodeText = new System.Windows.Forms.TextBox();
            this.cbAction = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // keyLabel
            // 
            this.keyLabel.Location = new System.Drawing.Point(0, 0);
            this.keyLabel.Name = "keyLabel";
            this.keyLabel.Size = new System.Drawing.Size(112, 40);
            this.keyLabel.Text = "Key:";
            // 
            // keysList
            // 
            this.keysList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.keysList.Location = new System.Drawing.Point(118, 0);
            this.keysList.Name = "keysList";
            this.keysList.Size = new System.Drawing.Size(348, 41);
            this.keysList.TabIndex = 1;
            this.keysList.SelectedIndexChanged += new System.EventHandler(this.keysList_SelectedIndexChanged);
            // 
            // targetLabel
            // 
            this.targetLabel.Location = new System.Drawing.Point(0, 181);
            this.targetLabel.Name = "targetLabel";
            this.targetLabel.Size = new System.Drawing.Size(197, 40);
            this.targetLabel.Text = "Send to:";
            // 
            // sendTarget
            // 
            this.sendTarget.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.sendTarget.Location = new System.Drawing.Point(203, 180);
            this.sendTarget.Name = "sendTarget";
            this.sendTarget.Size = new System.Drawing.Size(263, 41);
            this.sendTarget.TabIndex = 3;
            this.sendTarget.SelectedIndexChanged += new System.EventHandler(this.sendTarget_SelectedIndexChanged);
            // 
            // cbCtrl
            // 
            this.cbCtrl.Location = new System.Drawing.Point(3, 91);
            this.cbCtrl.Name = "cbCtrl";
            this.cbCtrl.Size = new System.Drawing.Size(109, 40);
            this.cbCtrl.TabIndex = 6;
            this.cbCtrl.Text = "Ctrl";
            this.cbCtrl.CheckStateChanged += new System.EventHandler(this.cbCtrl_CheckStateChanged);
            // 
            // cbShift
            // 
            this.cbShift.Location = new System.Drawing.Point(118, 91);
            this.cbShift.Name = "cbShift";
            this.cbShift.Size = new System.Drawing.Size(119, 40);
            this.cbShift.TabIndex = 7;
            this.cbShift.Text = "Shift";
            this.cbShift.CheckStateChanged += new System.EventHandler(this.cbShift_CheckStateChanged);
            // 
            // cbAlt
            // 
            this.cbAlt.Location = new System.Drawing.Point(243, 91);
            this.cbAlt.Name = "cbAlt";
            this.cbAlt.Size = new System.Drawing.Size(110, 40);
            this.cbAlt.TabIndex = 8;
            this.cbAlt.Text = "Alt";
            this.cbAlt.CheckStateChanged += new System.EventHandler(this.cbAlt_CheckStateChanged);
            // 
            // cbWin
            // 
            this.cbWin.Location = new System.Drawing.Point(3, 134);
            this.cbWin.Name = "cbWin";
            this.cbWin.Size = new System.Drawing.Size(109, 40);
            this.cbWin.TabIndex = 9;
            this.cbWin.Text = "LWin";
            this.cbWin.CheckStateChanged += new System.EventHandler(this.cbWin_CheckStateChanged);
            // 
            // cbRWin
            // 
            this.cbRWin.Location = new System.Drawing.Point(118, 134);
            this.cbRWin.Name = "cbRWin";
            this.cbRWin.Size = new System.Drawing.Size(119, 40);
            this.cbRWin.TabIndex = 12;
            this.cbRWin.Text = "RWin";
            this.cbRWin.CheckStateChanged += new System.EventHandler(this.cbRWin_CheckStateChanged);
            // 
            // keyCodeLabel
            // 
            this.keyCodeLabel.Location = new System.Drawing.Point(0, 48);
            this.keyCodeLabel.Name = "keyCodeLabel";
            this.keyCodeLabel.Size = new System.Drawing.Size(354, 40);
            this.keyCodeLabel.Text = "Or specify key code manually:";
            // 
            // keyCodeText
            // 
            this.keyCodeText.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.keyCodeText.Location = new System.Drawing.Point(360, 47);
            this.keyCodeText.Name = "keyCodeText";
            this.keyCodeText.Size = new System.Drawing.Size(106, 41);
            this.keyCodeText.TabIndex = 16;
            this.keyCodeText.TextChanged += new System.EventHandler(this.keyCodeText_TextChanged);
            // 
            // cbAction
            // 
            this.cbAction.Location = new System.Drawing.Point(243, 134);
            this.cbAction.Name = "cbAction";
            this.cbAction.Size = new System.Drawing.Size(146, 40);
            this.cbAction.TabIndex = 20;
            this.cbAction.Text = "Action";
            this.cbAction.CheckStateChanged += new System.EventHandler(this.cbAction_CheckStateChanged);
            // 
            // EmulateKeyPressActionControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(192F, 192F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.cbAction);
            this.Controls.Add(this.keyCodeText);
            this.Controls.Add(this.keyCodeLabel);
            this.Controls.Add(this.cbRWin);
            this.Controls.Add(this.cbWin);
            this.Controls.Add(this.cbAlt);
            this.Controls.Add(this.cbShift);
            this.Controls.Add(this.cbCtrl);
            this.Controls.Add(this.sendTarget);
            this.Controls.Add(this.targetLabel);
            this.Controls.Add(this.keysList);
            this.Controls.Add(this.keyLabel);
            this.Name = "EmulateKeyPressActionControl";
            this.Size = new System.Drawing.Size(466, 231);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label keyLabel;
        private KeyCodesControl keysList;
        private System.Windows.Forms.Label targetLabel;
        private System.Windows.Forms.ComboBox sendTarget;
        private System.Windows.Forms.CheckBox cbCtrl;
        private System.Windows.Forms.CheckBox cbShift;
        private System.Windows.Forms.CheckBox cbAlt;
        private System.Windows.Forms.CheckBox cbWin;
        private System.Windows.Forms.CheckBox cbRWin;
        private System.Windows.Forms.Label keyCodeLabel;
        private System.Windows.Forms.TextBox keyCodeText;
        private System.Windows.Forms.CheckBox cbAction;
    }
}
