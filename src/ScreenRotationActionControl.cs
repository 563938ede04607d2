/*
 * Edits a ScreenRotationAction with two drop-down lists, one for the rotation type and one for the
 * angle. The constructor selects the action's current values. Each selection change casts the new
 * index back into the matching enum on the action.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace kbdconfig
{
    /// <summary>
    /// The control for the screen rotation action: toggle or round, and the angle.
    /// </summary>
    public class ScreenRotationActionControl : KeyActionControl
    {
        private ScreenRotationAction Action { get { return info as ScreenRotationAction; } }

        public ScreenRotationActionControl(ActionInfo info) : base(info)
        {
            InitializeComponent();
            typeLabel.Text = Localization.GetString("ScreenRotation_TypeLabel");
            angleLabel.Text = Localization.GetString("ScreenRotation_AngleLabel");
            // Items follow ScreenRotationType and ScreenRotationAngle, as the indexes are cast to
            // and from them.
            rotationType.Items.Add(Localization.GetString("ScreenRotation_TypeToggle"));
            rotationType.Items.Add(Localization.GetString("ScreenRotation_TypeRound"));
            // The angle list holds indexes 0 to 3. Picking "180", for example, stores index 2 cast
            // to ScreenRotationAngle.
            angle.Items.AddRange(new object[] { "0", "90", "180", "270" });

            // Each assignment raises its SelectedIndexChanged handler, which writes the same value
            // straight back to the action.
            rotationType.SelectedIndex = (int)Action.RotationType;
            angle.SelectedIndex = (int)Action.RotationAngle;
        }

        private void rotationType_SelectedIndexChanged(object sender, EventArgs e)
        {
            Action.RotationType = (ScreenRotationAction.ScreenRotationType)rotationType.SelectedIndex;
        }

        private void angle_SelectedIndexChanged(object sender, EventArgs e)
        {
            Action.RotationAngle = (ScreenRotationAction.ScreenRotationAngle)angle.SelectedIndex;
        }

        private void InitializeComponent()
        {
            this.typeLabel = new Label();
            this.rotationType = new ComboBox();
            this.angleLabel = new Label();
            this.angle = new ComboBox();
            this.SuspendLayout();
            // 
            // typeLabel
            // 
            this.typeLabel.Location = new Point(0, 4);
            this.typeLabel.Name = "typeLabel";
            this.typeLabel.Size = new Size(150, 40);
            this.typeLabel.Text = "Rotation:";
            // 
            // rotationType
            // 
            this.rotationType.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.rotationType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.rotationType.Location = new Point(156, 3);
            this.rotationType.Name = "rotationType";
            this.rotationType.Size = new Size(310, 41);
            this.rotationType.TabIndex = 1;
            this.rotationType.SelectedIndexChanged += new EventHandler(this.rotationType_SelectedIndexChanged);
            // 
            // angleLabel
            // 
            this.angleLabel.Location = new Point(0, 51);
            this.angleLabel.Name = "angleLabel";
            this.angleLabel.Size = new Size(150, 40);
            this.angleLabel.Text = "Angle:";
            // 
            // angle
            // 
            this.angle.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.angle.DropDownStyle = ComboBoxStyle.DropDownList;
            this.angle.Location = new Point(156, 50);
            this.angle.Name = "angle";
            this.angle.Size = new Size(310, 41);
            this.angle.TabIndex = 2;
            this.angle.SelectedIndexChanged += new EventHandler(this.angle_SelectedIndexChanged);
            // 
            // ScreenRotationActionControl
            // 
            this.AutoScaleDimensions = new SizeF(192F, 192F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = SystemColors.Window;
            this.Controls.Add(this.angle);
            this.Controls.Add(this.angleLabel);
            this.Controls.Add(this.rotationType);
            this.Controls.Add(this.typeLabel);
            this.Name = "ScreenRotationActionControl";
            this.Size = new Size(466, 100);
            this.ResumeLayout(false);
        }

        private Label typeLabel;
        private ComboBox rotationType;
        private Label angleLabel;
        private ComboBox angle;
    }
}
