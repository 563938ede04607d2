/*
 * Edits a RunProgramAction by copying its path and argument into two text boxes. Each text change
 * writes the box's text straight back to the action. The browse button picks a program through
 * SelectFileDlg and sets the path box, so the new path reaches the action through the same
 * handler.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace kbdconfig
{
    /// <summary>
    /// The control for the run program action: the program's path, with a browse, and its argument.
    /// </summary>
    public class RunProgramActionControl : KeyActionControl
    {
        /// <summary>
        /// Reads the base's info on each use; the as cast gives null for any other action type.
        /// </summary>
        private RunProgramAction Action { get { return info as RunProgramAction; } }

        public RunProgramActionControl(ActionInfo info) : base(info)
        {
            InitializeComponent();
            programLabel.Text = Localization.GetString("RunProgram_ProgramLabel");
            argumentLabel.Text = Localization.GetString("RunProgram_ArgumentsLabel");

            programPath.Text = Action.Path;
            argument.Text = Action.Argument;
        }

        private void programPath_TextChanged(object sender, EventArgs e)
        {
            Action.Path = programPath.Text;
        }

        private void argument_TextChanged(object sender, EventArgs e)
        {
            Action.Argument = argument.Text;
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            SelectFileDlg dlg = new SelectFileDlg();
            dlg.Filters.Add("*.exe");
            dlg.Filters.Add("*.lnk");
            dlg.Text = Localization.GetString("Msg_SelectProgram");
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // Setting the box fires programPath_TextChanged, which stores the chosen path in
                // the action.
                programPath.Text = dlg.Path;
            }
            dlg.Dispose();
            BringFormToFront();
        }

        private void InitializeComponent()
        {
            this.programLabel = new Label();
            this.programPath = new TextBox();
            this.btnBrowse = new Button();
            this.argumentLabel = new Label();
            this.argument = new TextBox();
            this.SuspendLayout();
            // 
            // programLabel
            // 
            this.programLabel.Location = new Point(0, 4);
            this.programLabel.Name = "programLabel";
            this.programLabel.Size = new Size(466, 40);
            this.programLabel.Text = "Program:";
            // 
            // programPath
            // 
            this.programPath.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.programPath.Location = new Point(0, 47);
            this.programPath.Name = "programPath";
            this.programPath.Size = new Size(394, 41);
            this.programPath.TabIndex = 1;
            this.programPath.TextChanged += new EventHandler(this.programPath_TextChanged);
            // 
            // btnBrowse
            // 
            this.btnBrowse.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnBrowse.Location = new Point(400, 47);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new Size(66, 41);
            this.btnBrowse.TabIndex = 2;
            this.btnBrowse.Text = "...";
            this.btnBrowse.Click += new EventHandler(this.btnBrowse_Click);
            // 
            // argumentLabel
            // 
            this.argumentLabel.Location = new Point(0, 94);
            this.argumentLabel.Name = "argumentLabel";
            this.argumentLabel.Size = new Size(466, 40);
            this.argumentLabel.Text = "Arguments:";
            // 
            // argument
            // 
            this.argument.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.argument.Location = new Point(0, 137);
            this.argument.Name = "argument";
            this.argument.Size = new Size(466, 41);
            this.argument.TabIndex = 3;
            this.argument.TextChanged += new EventHandler(this.argument_TextChanged);
            // 
            // RunProgramActionControl
            // 
            this.AutoScaleDimensions = new SizeF(192F, 192F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = SystemColors.Window;
            this.Controls.Add(this.argument);
            this.Controls.Add(this.argumentLabel);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.programPath);
            this.Controls.Add(this.programLabel);
            this.Name = "RunProgramActionControl";
            this.Size = new Size(466, 180);
            this.ResumeLayout(false);
        }

        private Label programLabel;
        private TextBox programPath;
        private Button btnBrowse;
        private Label argumentLabel;
        private TextBox argument;
    }
}
