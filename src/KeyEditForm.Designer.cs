namespace kbdconfig
{
	partial class KeyEditForm
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem btnOK;
		private System.Windows.Forms.MenuItem btnCancel;
		private System.Windows.Forms.MenuItem btnAddRule;
		private System.Windows.Forms.MenuItem btnRemoveRule;
		private System.Windows.Forms.MenuItem btnAddAction;
		private System.Windows.Forms.MenuItem btnRemoveAction;
		private System.Windows.Forms.ContextMenu ruleMenu;
		private System.Windows.Forms.ContextMenu actionMenu;
		private System.Windows.Forms.Panel mappingPanel;
		private System.Windows.Forms.Panel actionsPanel;
		private System.Windows.Forms.Label keyLabel;
		private System.Windows.Forms.Label keyName;
		private System.Windows.Forms.Label ruleLabel;
		private System.Windows.Forms.ComboBox rulesBox;
		private System.Windows.Forms.Label ruleNameLabel;
		private System.Windows.Forms.TextBox ruleName;
		private System.Windows.Forms.ComboBox matchType;
		private System.Windows.Forms.TextBox windowText;
		private System.Windows.Forms.Label keyModeLabel;
		private System.Windows.Forms.ComboBox keyMode;
		private System.Windows.Forms.CheckBox cbRepeatKey;
		private System.Windows.Forms.Label eventLabel;
		private System.Windows.Forms.ComboBox eventBox;
		private System.Windows.Forms.Label actionsLabel;
		private System.Windows.Forms.ListBox actionsList;
		private System.Windows.Forms.Label actionTypeLabel;
		private System.Windows.Forms.ComboBox actionType;
		private System.Windows.Forms.Panel actionHost;
		private System.Windows.Forms.CheckBox cbRepeatActions;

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
			this.btnOK = new System.Windows.Forms.MenuItem();
			this.btnCancel = new System.Windows.Forms.MenuItem();
			this.btnAddRule = new System.Windows.Forms.MenuItem();
			this.btnRemoveRule = new System.Windows.Forms.MenuItem();
			this.btnAddAction = new System.Windows.Forms.MenuItem();
			this.btnRemoveAction = new System.Windows.Forms.MenuItem();
			this.ruleMenu = new System.Windows.Forms.ContextMenu();
			this.actionMenu = new System.Windows.Forms.ContextMenu();
			this.mappingPanel = new System.Windows.Forms.Panel();
			this.actionsPanel = new System.Windows.Forms.Panel();
			this.keyLabel = new System.Windows.Forms.Label();
			this.keyName = new System.Windows.Forms.Label();
			this.ruleLabel = new System.Windows.Forms.Label();
			this.rulesBox = new System.Windows.Forms.ComboBox();
			this.ruleNameLabel = new System.Windows.Forms.Label();
			this.ruleName = new System.Windows.Forms.TextBox();
			this.matchType = new System.Windows.Forms.ComboBox();
			this.windowText = new System.Windows.Forms.TextBox();
			this.keyModeLabel = new System.Windows.Forms.Label();
			this.keyMode = new System.Windows.Forms.ComboBox();
			this.cbRepeatKey = new System.Windows.Forms.CheckBox();
			this.eventLabel = new System.Windows.Forms.Label();
			this.eventBox = new System.Windows.Forms.ComboBox();
			this.actionsLabel = new System.Windows.Forms.Label();
			this.actionsList = new System.Windows.Forms.ListBox();
			this.actionTypeLabel = new System.Windows.Forms.Label();
			this.actionType = new System.Windows.Forms.ComboBox();
			this.actionHost = new System.Windows.Forms.Panel();
			this.cbRepeatActions = new System.Windows.Forms.CheckBox();
			this.mappingPanel.SuspendLayout();
			this.actionsPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.btnOK);
			this.mainMenu1.MenuItems.Add(this.btnCancel);
			// 
			// ruleMenu
			// 
			this.ruleMenu.MenuItems.Add(this.btnAddRule);
			this.ruleMenu.MenuItems.Add(this.btnRemoveRule);
			// 
			// actionMenu
			// 
			this.actionMenu.MenuItems.Add(this.btnAddAction);
			this.actionMenu.MenuItems.Add(this.btnRemoveAction);
			// 
			// btnOK
			// 
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnAddRule
			// 
			this.btnAddRule.Text = "Add";
			this.btnAddRule.Click += new System.EventHandler(this.btnAddRule_Click);
			// 
			// btnRemoveRule
			// 
			this.btnRemoveRule.Text = "Remove";
			this.btnRemoveRule.Click += new System.EventHandler(this.btnRemoveRule_Click);
			// 
			// btnAddAction
			// 
			this.btnAddAction.Text = "Add";
			this.btnAddAction.Click += new System.EventHandler(this.btnAddAction_Click);
			// 
			// btnRemoveAction
			// 
			this.btnRemoveAction.Text = "Remove";
			this.btnRemoveAction.Click += new System.EventHandler(this.btnRemoveAction_Click);
			// 
			// keyLabel
			// 
			this.keyLabel.Location = new System.Drawing.Point(3, 3);
			this.keyLabel.Name = "keyLabel";
			this.keyLabel.Size = new System.Drawing.Size(100, 40);
			this.keyLabel.Text = "Key:";
			// 
			// keyName
			// 
			this.keyName.Location = new System.Drawing.Point(109, 3);
			this.keyName.Name = "keyName";
			this.keyName.Size = new System.Drawing.Size(347, 40);
			// 
			// ruleLabel
			// 
			this.ruleLabel.Location = new System.Drawing.Point(3, 50);
			this.ruleLabel.Name = "ruleLabel";
			this.ruleLabel.Size = new System.Drawing.Size(100, 40);
			this.ruleLabel.Text = "Rule:";
			// 
			// rulesBox
			// 
			this.rulesBox.ContextMenu = this.ruleMenu;
			this.rulesBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.rulesBox.Location = new System.Drawing.Point(109, 49);
			this.rulesBox.Name = "rulesBox";
			this.rulesBox.Size = new System.Drawing.Size(347, 41);
			this.rulesBox.TabIndex = 1;
			this.rulesBox.SelectedIndexChanged += new System.EventHandler(this.rulesBox_SelectedIndexChanged);
			// 
			// ruleNameLabel
			// 
			this.ruleNameLabel.Location = new System.Drawing.Point(3, 97);
			this.ruleNameLabel.Name = "ruleNameLabel";
			this.ruleNameLabel.Size = new System.Drawing.Size(150, 40);
			this.ruleNameLabel.Text = "Rule name:";
			// 
			// ruleName
			// 
			this.ruleName.Location = new System.Drawing.Point(159, 96);
			this.ruleName.Name = "ruleName";
			this.ruleName.Size = new System.Drawing.Size(297, 41);
			this.ruleName.TabIndex = 2;
			this.ruleName.TextChanged += new System.EventHandler(this.ruleName_TextChanged);
			// 
			// matchType
			// 
			this.matchType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.matchType.Location = new System.Drawing.Point(3, 143);
			this.matchType.Name = "matchType";
			this.matchType.Size = new System.Drawing.Size(190, 41);
			this.matchType.TabIndex = 3;
			this.matchType.SelectedIndexChanged += new System.EventHandler(this.matchType_SelectedIndexChanged);
			// 
			// windowText
			// 
			this.windowText.Location = new System.Drawing.Point(199, 143);
			this.windowText.Name = "windowText";
			this.windowText.Size = new System.Drawing.Size(257, 41);
			this.windowText.TabIndex = 4;
			this.windowText.TextChanged += new System.EventHandler(this.windowText_TextChanged);
			// 
			// keyModeLabel
			// 
			this.keyModeLabel.Location = new System.Drawing.Point(3, 191);
			this.keyModeLabel.Name = "keyModeLabel";
			this.keyModeLabel.Size = new System.Drawing.Size(150, 40);
			this.keyModeLabel.Text = "Key mode:";
			// 
			// keyMode
			// 
			this.keyMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.keyMode.Location = new System.Drawing.Point(159, 190);
			this.keyMode.Name = "keyMode";
			this.keyMode.Size = new System.Drawing.Size(297, 41);
			this.keyMode.TabIndex = 5;
			this.keyMode.SelectedIndexChanged += new System.EventHandler(this.keyMode_SelectedIndexChanged);
			// 
			// mappingPanel
			// 
			this.mappingPanel.Controls.Add(this.cbRepeatKey);
			this.mappingPanel.Location = new System.Drawing.Point(0, 238);
			this.mappingPanel.Name = "mappingPanel";
			this.mappingPanel.Size = new System.Drawing.Size(459, 280);
			// 
			// cbRepeatKey
			// 
			this.cbRepeatKey.Location = new System.Drawing.Point(3, 235);
			this.cbRepeatKey.Name = "cbRepeatKey";
			this.cbRepeatKey.Size = new System.Drawing.Size(453, 40);
			this.cbRepeatKey.TabIndex = 6;
			this.cbRepeatKey.Text = "Repeat key while held";
			this.cbRepeatKey.CheckStateChanged += new System.EventHandler(this.cbRepeatKey_CheckStateChanged);
			// 
			// actionsPanel
			// 
			this.actionsPanel.Controls.Add(this.cbRepeatActions);
			this.actionsPanel.Controls.Add(this.actionHost);
			this.actionsPanel.Controls.Add(this.actionType);
			this.actionsPanel.Controls.Add(this.actionTypeLabel);
			this.actionsPanel.Controls.Add(this.actionsList);
			this.actionsPanel.Controls.Add(this.actionsLabel);
			this.actionsPanel.Controls.Add(this.eventBox);
			this.actionsPanel.Controls.Add(this.eventLabel);
			this.actionsPanel.Location = new System.Drawing.Point(0, 238);
			this.actionsPanel.Name = "actionsPanel";
			this.actionsPanel.Size = new System.Drawing.Size(459, 550);
			// 
			// eventLabel
			// 
			this.eventLabel.Location = new System.Drawing.Point(3, 0);
			this.eventLabel.Name = "eventLabel";
			this.eventLabel.Size = new System.Drawing.Size(150, 40);
			this.eventLabel.Text = "Event:";
			// 
			// eventBox
			// 
			this.eventBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.eventBox.Location = new System.Drawing.Point(159, 0);
			this.eventBox.Name = "eventBox";
			this.eventBox.Size = new System.Drawing.Size(297, 41);
			this.eventBox.TabIndex = 7;
			this.eventBox.SelectedIndexChanged += new System.EventHandler(this.eventBox_SelectedIndexChanged);
			// 
			// actionsLabel
			// 
			this.actionsLabel.Location = new System.Drawing.Point(3, 47);
			this.actionsLabel.Name = "actionsLabel";
			this.actionsLabel.Size = new System.Drawing.Size(453, 40);
			this.actionsLabel.Text = "Actions:";
			// 
			// actionsList
			// 
			this.actionsList.ContextMenu = this.actionMenu;
			this.actionsList.Location = new System.Drawing.Point(3, 90);
			this.actionsList.Name = "actionsList";
			this.actionsList.Size = new System.Drawing.Size(453, 120);
			this.actionsList.TabIndex = 8;
			this.actionsList.SelectedIndexChanged += new System.EventHandler(this.actionsList_SelectedIndexChanged);
			// 
			// actionTypeLabel
			// 
			this.actionTypeLabel.Location = new System.Drawing.Point(3, 216);
			this.actionTypeLabel.Name = "actionTypeLabel";
			this.actionTypeLabel.Size = new System.Drawing.Size(150, 40);
			this.actionTypeLabel.Text = "Action type:";
			// 
			// actionType
			// 
			this.actionType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.actionType.Location = new System.Drawing.Point(159, 215);
			this.actionType.Name = "actionType";
			this.actionType.Size = new System.Drawing.Size(297, 41);
			this.actionType.TabIndex = 9;
			this.actionType.SelectedIndexChanged += new System.EventHandler(this.actionType_SelectedIndexChanged);
			// 
			// actionHost
			// 
			this.actionHost.Location = new System.Drawing.Point(3, 262);
			this.actionHost.Name = "actionHost";
			this.actionHost.Size = new System.Drawing.Size(453, 240);
			this.actionHost.TabIndex = 10;
			// 
			// cbRepeatActions
			// 
			this.cbRepeatActions.Location = new System.Drawing.Point(3, 505);
			this.cbRepeatActions.Name = "cbRepeatActions";
			this.cbRepeatActions.Size = new System.Drawing.Size(453, 40);
			this.cbRepeatActions.TabIndex = 11;
			this.cbRepeatActions.Text = "Repeat actions while key is held";
			this.cbRepeatActions.CheckStateChanged += new System.EventHandler(this.cbRepeatActions_CheckStateChanged);
			// 
			// KeyEditForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(192F, 192F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(480, 536);
			this.Controls.Add(this.actionsPanel);
			this.Controls.Add(this.mappingPanel);
			this.Controls.Add(this.keyMode);
			this.Controls.Add(this.keyModeLabel);
			this.Controls.Add(this.windowText);
			this.Controls.Add(this.matchType);
			this.Controls.Add(this.ruleName);
			this.Controls.Add(this.ruleNameLabel);
			this.Controls.Add(this.rulesBox);
			this.Controls.Add(this.ruleLabel);
			this.Controls.Add(this.keyName);
			this.Controls.Add(this.keyLabel);
			this.Location = new System.Drawing.Point(0, 52);
			this.Menu = this.mainMenu1;
			this.MinimizeBox = false;
			this.Name = "KeyEditForm";
			this.Text = "Edit key";
			this.mappingPanel.ResumeLayout(false);
			this.actionsPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
