namespace kbdconfig
{
	partial class WindowSelectionForm
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.Label tipLabel;
		private System.Windows.Forms.Button btnManual;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnCatch;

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
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.tipLabel = new System.Windows.Forms.Label();
			this.btnManual = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnCatch = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// tipLabel
			// 
			this.tipLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.tipLabel.Location = new System.Drawing.Point(11, 10);
			this.tipLabel.Name = "tipLabel";
			this.tipLabel.Size = new System.Drawing.Size(447, 190);
			this.tipLabel.Text = "Put out the stylus and switch to desired window, then put in stylus back.\r\nOR\r\nSwitch to desired window and press Catch.";
			this.tipLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// btnManual
			// 
			this.btnManual.Location = new System.Drawing.Point(162, 207);
			this.btnManual.Name = "btnManual";
			this.btnManual.Size = new System.Drawing.Size(161, 40);
			this.btnManual.TabIndex = 2;
			this.btnManual.Text = "Manual";
			this.btnManual.Click += new System.EventHandler(this.btnManual_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(329, 207);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(130, 40);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnCatch
			// 
			this.btnCatch.Location = new System.Drawing.Point(12, 207);
			this.btnCatch.Name = "btnCatch";
			this.btnCatch.Size = new System.Drawing.Size(144, 40);
			this.btnCatch.TabIndex = 1;
			this.btnCatch.Text = "Catch";
			this.btnCatch.Click += new System.EventHandler(this.btnCatch_Click);
			// 
			// WindowSelectionForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(192F, 192F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(469, 258);
			this.ControlBox = false;
			this.Controls.Add(this.btnCatch);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnManual);
			this.Controls.Add(this.tipLabel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Location = new System.Drawing.Point(0, 52);
			this.MinimizeBox = false;
			this.Name = "WindowSelectionForm";
			this.Text = "Window selection";
			this.TopMost = true;
			this.Load += new System.EventHandler(this.WindowSelectionForm_Load);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.WindowSelectionForm_Paint);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.WindowSelectionForm_Closing);
			this.ResumeLayout(false);
		}
	}
}
