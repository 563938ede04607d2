/*
 * Edits a SendTextAction. The constructor shows its text and selects its send method. The text box
 * and the drop-down then write each change straight back to the action.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace kbdconfig
{
    /// <summary>
    /// The control for the send text action: the text and how it is sent.
    /// </summary>
    public class SendTextActionControl : KeyActionControl
    {
        /// <summary>
        /// Reads the base's info on each use; the as cast gives null for any other action type.
        /// </summary>
        private SendTextAction Action { get { return info as SendTextAction; } }

        public SendTextActionControl(ActionInfo info) : base(info)
        {
            InitializeComponent();
            textLabel.Text = Localization.GetString("SendText_TextLabel");
            methodLabel.Text = Localization.GetString("SendText_MethodLabel");
            // Items follow SendTextAction.SendMethod, as the index is cast to and from it.
            method.Items.Add(Localization.GetString("SendText_MethodPaste"));
            method.Items.Add(Localization.GetString("SendText_MethodKeyEmulation"));

            text.Text = Action.Text;
            // Both assignments fire their change handlers, which store the same values back in the
            // action.
            method.SelectedIndex = (int)Action.Method;
        }

        private void text_TextChanged(object sender, EventArgs e)
        {
            Action.Text = text.Text;
        }

        private void method_SelectedIndexChanged(object sender, EventArgs e)
        {
            Action.Method = (SendTextAction.SendMethod)method.SelectedIndex;
        }

        private void InitializeComponent()
        {
            this.textLabel = new Label();
            this.text = new TextBox();
            this.methodLabel = new Label();
            this.method = new ComboBox();
            this.SuspendLayout();
            // 
            // textLabel
            // 
            this.textLabel.Location = new Point(0, 4);
            this.textLabel.Name = "textLabel";
            this.textLabel.Size = new Size(120, 40);
            this.textLabel.Text = "Text:";
            // 
            // text
            // 
            this.text.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.text.Location = new Point(126, 3);
            this.text.Name = "text";
            this.text.Size = new Size(340, 41);
            this.text.TabIndex = 1;
            this.text.TextChanged += new EventHandler(this.text_TextChanged);
            // 
            // methodLabel
            // 
            this.methodLabel.Location = new Point(0, 51);
            this.methodLabel.Name = "methodLabel";
            this.methodLabel.Size = new Size(120, 40);
            this.methodLabel.Text = "Method:";
            // 
            // method
            // 
            this.method.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.method.DropDownStyle = ComboBoxStyle.DropDownList;
            this.method.Location = new Point(126, 50);
            this.method.Name = "method";
            this.method.Size = new Size(340, 41);
            this.method.TabIndex = 2;
            this.method.SelectedIndexChanged += new EventHandler(this.method_SelectedIndexChanged);
            // 
            // SendTextActionControl
            // 
            this.AutoScaleDimensions = new SizeF(192F, 192F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = SystemColors.Window;
            this.Controls.Add(this.method);
            this.Controls.Add(this.methodLabel);
            this.Controls.Add(this.text);
            this.Controls.Add(this.textLabel);
            this.Name = "SendTextActionControl";
            this.Size = new Size(466, 100);
            this.ResumeLayout(false);
        }

        private Label textLabel;
        private TextBox text;
        private Label methodLabel;
        private ComboBox method;
    }
}
