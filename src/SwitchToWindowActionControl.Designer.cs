namespace kbdconfig
{
    partial class SwitchToWindowActionControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.classLabel = new System.Windows.Forms.Label();
            this.textLabel = new System.Windows.Forms.Label();
            this.windowClass = new System.Windows.Forms.TextBox();
            this.windowText = new System.Windows.Forms.TextBox();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // classLabel
            // 
            this.classLabel.Location = new System.Drawing.Point(0, 4);
            this.classLabel.Name = "classLabel";
            this.classLabel.Size = new System.Drawing.Size(93, 40);
            this.classLabel.Text = "Class:";
            // 
            // textLabel
            // 
            this.textLabel.Location = new System.Drawing.Point(0, 51);
            this.textLabel.Name = "textLabel";
            this.textLabel.Size = new System.Drawing.Size(93, 40);
            this.textLabel.Text = "Text:";
            // 
            // windowClass
            // 
            this.windowClass.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.windowClass.Location = new System.Drawing.Point(99, 3);
            this.windowClass.Name = "windowClass";
            this.windowClass.Size = new System.Drawing.Size(283, 41);
            this.windowClass.TabIndex = 3;
            this.windowClass.TextChanged += new System.EventHandler(this.windowClass_TextChanged);
            // 
            // windowText
            // 
            this.windowText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.windowText.Location = new System.Drawing.Point(99, 50);
            this.windowText.Name = "windowText";
            this.windowText.Size = new System.Drawing.Size(283, 41);
            this.windowText.TabIndex = 4;
            this.windowText.TextChanged += new System.EventHandler(this.windowText_TextChanged);
            // 
            // btnBrowse
            // 
            this.btnBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBrowse.Location = new System.Drawing.Point(128, 97);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(254, 40);
            this.btnBrowse.TabIndex = 5;
            this.btnBrowse.Text = "Browse for window";
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // SwitchToWindowActionControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(192F, 192F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.windowText);
            this.Controls.Add(this.windowClass);
            this.Controls.Add(this.textLabel);
            this.Controls.Add(this.classLabel);
            this.Name = "SwitchToWindowActionControl";
            this.Size = new System.Drawing.Size(382, 156);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label classLabel;
        private System.Windows.Forms.Label textLabel;
        private System.Windows.Forms.TextBox windowClass;
        private System.Windows.Forms.TextBox windowText;
        private System.Windows.Forms.Button btnBrowse;
    }
}
