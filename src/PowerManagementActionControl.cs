/*
 * Edits a PowerManagementAction held in the base's info. The constructor fills the drop-down with
 * localized names and selects the action's current type. Each later selection writes the chosen
 * index back to the action as its type.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace kbdconfig
{
    /// <summary>
    /// The control for the power management action: screen toggle, suspend or reset.
    /// </summary>
    public class PowerManagementActionControl : KeyActionControl
    {
        public PowerManagementActionControl(ActionInfo info) : base(info)
        {
            InitializeComponent();
            typeLabel.Text = Localization.GetString("PowerManagement_TypeLabel");
            // Items follow PowerManagementAction.PowerType, as the index is cast to and from it.
            powerType.Items.Add(Localization.GetString("PowerManagement_TypeScreenToggle"));
            powerType.Items.Add(Localization.GetString("PowerManagement_TypeSuspend"));
            powerType.Items.Add(Localization.GetString("PowerManagement_TypeReset"));

            // Setting the index raises SelectedIndexChanged, whose handler was attached in
            // InitializeComponent, so the same type is written straight back to the action.
            powerType.SelectedIndex = (int)(info as PowerManagementAction).PowerActionType;
        }

        private void powerType_SelectedIndexChanged(object sender, EventArgs e)
        {
            (info as PowerManagementAction).PowerActionType = (PowerManagementAction.PowerType)powerType.SelectedIndex;
        }

        private void InitializeComponent()
        {
            this.typeLabel = new Label();
            this.powerType = new ComboBox();
            this.SuspendLayout();
            // 
            // typeLabel
            // 
            this.typeLabel.Location = new Point(0, 4);
            this.typeLabel.Name = "typeLabel";
            this.typeLabel.Size = new Size(150, 40);
            this.typeLabel.Text = "Action:";
            // 
            // powerType
            // 
            this.powerType.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.powerType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.powerType.Location = new Point(156, 3);
            this.powerType.Name = "powerType";
            this.powerType.Size = new Size(310, 41);
            this.powerType.TabIndex = 1;
            this.powerType.SelectedIndexChanged += new EventHandler(this.powerType_SelectedIndexChanged);
            // 
            // PowerManagementActionControl
            // 
            this.AutoScaleDimensions = new SizeF(192F, 192F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = SystemColors.Window;
            this.Controls.Add(this.powerType);
            this.Controls.Add(this.typeLabel);
            this.Name = "PowerManagementActionControl";
            this.Size = new Size(466, 50);
            this.ResumeLayout(false);
        }

        private Label typeLabel;
        private ComboBox powerType;
    }
}
