/*
 * Edits a KeyData in place through three linked levels: the rule selected in rulesBox, that rule's
 * key mode, and the action sequence for the selected event. Selecting a rule reloads the name,
 * match, mode and mapping controls, then the actions of the first event. Selecting an event or an
 * action reloads only the levels below it. The fields rule, sequence, mappingControl and
 * actionControl hold the current selection at each level, and the handlers write straight into
 * those objects.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace kbdconfig
{
	/// <summary>
	/// Edits a key in place: its rules per window ("*" first), each rule's key mode, and in
	/// separate-actions mode the sequence of actions for each event. The caller hands in a copy
	/// and keeps it only when the dialog returns OK.
	/// </summary>
	public partial class KeyEditForm : Form
	{
		/// <summary>
		/// keyData.Windows and rulesBox.Items are kept at the same indexes, and every rule handler
		/// looks up rules by rulesBox.SelectedIndex.
		/// </summary>
		KeyData keyData;
		WindowKeyDefinition rule;
		/// <summary>
		/// This is the sequence for the selected event within rule. FillActions replaces it
		/// whenever the rule or the event changes.
		/// </summary>
		ActionsSequence sequence;
		EmulateKeyPressActionControl mappingControl;
		/// <summary>
		/// Null when no action is selected or the selected action's type has no options control.
		/// </summary>
		KeyActionControl actionControl;

		/// <summary>
		/// The window each added rule was made from, so that its text follows the match type.
		/// </summary>
		Dictionary<WindowKeyDefinition, WindowSelectionForm> pickedWindows = new Dictionary<WindowKeyDefinition, WindowSelectionForm>();

		/// <summary>
		/// Set while the controls are filled from the data, so their handlers write nothing back.
		/// </summary>
		bool updating = false;

		public KeyEditForm(KeyData keyData)
		{
			InitializeComponent();

			this.Text = Localization.GetString("KeyEdit_Title");
			keyLabel.Text = Localization.GetString("KeyEdit_KeyLabel");
			ruleLabel.Text = Localization.GetString("KeyEdit_RuleLabel");
			ruleNameLabel.Text = Localization.GetString("KeyEdit_RuleNameLabel");
			keyModeLabel.Text = Localization.GetString("KeyEdit_KeyModeLabel");
			cbRepeatKey.Text = Localization.GetString("KeyEdit_RepeatKeyLabel");
			eventLabel.Text = Localization.GetString("KeyEdit_EventLabel");
			actionsLabel.Text = Localization.GetString("KeyEdit_ActionsLabel");
			actionTypeLabel.Text = Localization.GetString("KeyEdit_ActionTypeLabel");
			cbRepeatActions.Text = Localization.GetString("KeyEdit_RepeatActionsLabel");
			btnAddRule.Text = btnAddAction.Text = Localization.GetString("Exceptions_MenuAdd");
			btnRemoveRule.Text = btnRemoveAction.Text = Localization.GetString("Exceptions_MenuRemove");
			btnOK.Text = Localization.GetString("OK");
			btnCancel.Text = Localization.GetString("Cancel");

			// Items follow WindowMatchType, the key modes and KeyData.EventTypes, as the indexes
			// stand for them.
			matchType.Items.Add(Localization.GetString("KeyEdit_MatchClass"));
			matchType.Items.Add(Localization.GetString("KeyEdit_MatchText"));
			matchType.Items.Add(Localization.GetString("KeyEdit_MatchProcess"));
			keyMode.Items.Add(Localization.GetString("KeyEdit_ModeActions"));
			keyMode.Items.Add(Localization.GetString("KeyEdit_ModeDirectMapping"));
			keyMode.Items.Add(Localization.GetString("KeyEdit_ModeDontRemap"));
			eventBox.Items.Add(Localization.GetString("KeyEdit_EventClick"));
			eventBox.Items.Add(Localization.GetString("KeyEdit_EventDoubleClick"));
			eventBox.Items.Add(Localization.GetString("KeyEdit_EventTripleClick"));
			eventBox.Items.Add(Localization.GetString("KeyEdit_EventLongPress"));
			actionType.Items.AddRange(ActionInfo.ActionNames);

			this.keyData = keyData;
			keyName.Text = keyData.Name;
			foreach (WindowKeyDefinition wnd in keyData.Windows)
			{
				rulesBox.Items.Add(wnd.Name);
			}
			// This raises SelectedIndexChanged, which loads the first rule. keyData.Windows must
			// hold at least one rule, or this throws.
			rulesBox.SelectedIndex = 0;
		}

		#region Rules

		private void rulesBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (updating || rulesBox.SelectedIndex == -1)
				return;

			rule = keyData.Windows[rulesBox.SelectedIndex];
			// Without the flag, setting matchType below would run its handler, and for a picked
			// window that handler would overwrite rule.Text.
			updating = true;

			// The "*" rule matches every window: it keeps its name and can't be removed.
			bool anyWindow = (rule.Name == "*");
			ruleName.Text = rule.Name;
			matchType.SelectedIndex = (int)rule.MatchType;
			windowText.Text = rule.Text;
			ruleName.Enabled = matchType.Enabled = windowText.Enabled = btnRemoveRule.Enabled = !anyWindow;

			// Index 2 ("don't remap") is shown whenever ProcessKey is false, whatever KeyMode
			// holds. Otherwise the KeyMode value is itself the index: 0 for actions, 1 for direct
			// mapping.
			keyMode.SelectedIndex = rule.ProcessKey ? (int)rule.KeyMode : 2;
			cbRepeatKey.Checked = rule.KeyMapping.Repeat;
			// The previous rule's mapping control is removed and disposed before a new one is
			// bound to this rule's KeyMapping.Action.
			if (mappingControl != null)
			{
				mappingPanel.Controls.Remove(mappingControl);
				mappingControl.Dispose();
			}
			mappingControl = new EmulateKeyPressActionControl(rule.KeyMapping.Action);
			mappingControl.Dock = DockStyle.Top;
			mappingPanel.Controls.Add(mappingControl);

			updating = false;
			ShowKeyMode();

			// Setting an index that is already 0 raises no change event, so FillActions is called
			// directly. On first load eventBox has index -1, so the else branch runs, and its
			// change event calls FillActions.
			if (eventBox.SelectedIndex == 0)
				FillActions();
			else
				eventBox.SelectedIndex = 0;
		}

		/// <summary>
		/// Adds a rule made from the window picked in WindowSelectionForm, matched by class until
		/// another match type is chosen.
		/// </summary>
		private void btnAddRule_Click(object sender, EventArgs e)
		{
			WindowSelectionForm wsf = new WindowSelectionForm();
			if (wsf.ShowDialog() == DialogResult.OK)
			{
				// An empty class name falls back to the current rule count. With 3 rules, the new
				// rule is named "3".
				string name = wsf.ClassName.Length != 0 ? wsf.ClassName : keyData.Windows.Count.ToString();
				// Rules are stored under their names, so a name already taken gets a number.
				string uniqueName = name;
				// For example, if "Dialog" is taken this tries "Dialog (2)", then "Dialog (3)",
				// until the name is free.
				for (int n = 2; rulesBox.Items.Contains(uniqueName); n++)
					uniqueName = name + " (" + n.ToString() + ")";

				WindowKeyDefinition wnd = new WindowKeyDefinition(uniqueName);
				wnd.Text = wsf.ClassName;
				keyData.Windows.Add(wnd);
				// The selection form is kept so that later match type changes can read its class,
				// window text and process name.
				pickedWindows[wnd] = wsf;
				rulesBox.Items.Add(wnd.Name);
				rulesBox.SelectedIndex = rulesBox.Items.Count - 1;
			}
			// This runs whether or not a window was picked, so the editor regains the foreground
			// after the dialog.
			WinSDK.SetForegroundWindow(this.Handle);
		}

		private void btnRemoveRule_Click(object sender, EventArgs e)
		{
			int index = rulesBox.SelectedIndex;
			if (index == -1 || rule.Name == "*")
				return;

			keyData.Windows.RemoveAt(index);
			// Dropping the entry releases the kept selection form together with its rule.
			pickedWindows.Remove(rule);
			rulesBox.Items.RemoveAt(index);
			rulesBox.SelectedIndex = index - 1;
		}

		private void ruleName_TextChanged(object sender, EventArgs e)
		{
			if (updating)
				return;

			rule.Name = ruleName.Text;
			// The flag is raised because replacing the item may raise
			// rulesBox.SelectedIndexChanged, which would reload the rule into the controls while
			// the user is typing.
			updating = true;
			rulesBox.Items[rulesBox.SelectedIndex] = rule.Name;
			updating = false;
		}

		private void matchType_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (updating)
				return;

			// The index is cast to WindowMatchType, so the item order in the constructor must
			// follow that enum.
			rule.MatchType = (WindowKeyDefinition.WindowMatchType)matchType.SelectedIndex;
			WindowSelectionForm wsf;
			// Only rules added from a picked window have an entry. Setting windowText here runs
			// windowText_TextChanged, which stores the new text in rule.Text. Rules loaded from
			// the data keep their text.
			if (pickedWindows.TryGetValue(rule, out wsf))
			{
				switch (rule.MatchType)
				{
					case WindowKeyDefinition.WindowMatchType.Class:
						windowText.Text = wsf.ClassName;
						break;
					case WindowKeyDefinition.WindowMatchType.Text:
						windowText.Text = wsf.WindowText;
						break;
					case WindowKeyDefinition.WindowMatchType.Process:
						windowText.Text = wsf.ProcessName;
						break;
				}
			}
		}

		private void windowText_TextChanged(object sender, EventArgs e)
		{
			if (!updating)
				rule.Text = windowText.Text;
		}

		#endregion

		#region Key mode

		/// <summary>
		/// Separate actions and direct mapping both process the key; don't remap leaves it alone.
		/// </summary>
		private void keyMode_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (updating)
				return;

			// Index 2 clears ProcessKey but leaves KeyMode as it was, so switching back to
			// processing restores the earlier mode.
			rule.ProcessKey = (keyMode.SelectedIndex != 2);
			if (rule.ProcessKey)
				rule.KeyMode = (WindowKeyDefinition.KeyProcessMode)keyMode.SelectedIndex;
			ShowKeyMode();
		}

		private void ShowKeyMode()
		{
			// Both panels sit at the same place, so at most one is visible. Don't remap hides
			// both.
			actionsPanel.Visible = (keyMode.SelectedIndex == 0);
			mappingPanel.Visible = (keyMode.SelectedIndex == 1);
		}

		private void cbRepeatKey_CheckStateChanged(object sender, EventArgs e)
		{
			if (!updating)
				rule.KeyMapping.Repeat = cbRepeatKey.Checked;
		}

		#endregion

		#region Actions

		private void eventBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!updating)
				FillActions();
		}

		private void FillActions()
		{
			// Events are indexed in eventBox order: 0 click, 1 double click, 2 triple click, 3
			// long press.
			sequence = rule.Events[eventBox.SelectedIndex];

			// The flag stops the checkbox from writing back and stops the clearing of the list
			// from showing an action.
			updating = true;
			cbRepeatActions.Checked = sequence.Repeat;
			actionsList.Items.Clear();
			foreach (ActionInfo act in sequence.Sequence)
			{
				actionsList.Items.Add(act);
			}
			updating = false;

			// Selecting the first item shows it through the list's change event. An empty list
			// raises no such event, so ShowAction(null) is called here to clear the type box and
			// the options control.
			if (actionsList.Items.Count != 0)
				actionsList.SelectedIndex = 0;
			else
				ShowAction(null);
		}

		private void actionsList_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!updating)
				ShowAction(actionsList.SelectedItem as ActionInfo);
		}

		/// <summary>
		/// Shows the action's type and, below it, the control for its options if it has any.
		/// </summary>
		private void ShowAction(ActionInfo act)
		{
			updating = true;
			// Index -1 clears the type box. The cast assumes ActionNames is ordered like
			// ActionType.
			actionType.SelectedIndex = (act != null) ? (int)act.Type : -1;
			actionType.Enabled = btnRemoveAction.Enabled = (act != null);
			updating = false;

			if (actionControl != null)
			{
				actionHost.Controls.Remove(actionControl);
				actionControl.Dispose();
				actionControl = null;
			}

			if (act == null)
				return;

			// Types without a case here, such as WIFIToggle, TerminateDataConnection or None,
			// leave actionControl null, so only their type is shown.
			switch (act.Type)
			{
				case ActionInfo.ActionType.RunProgram: actionControl = new RunProgramActionControl(act); break;
				case ActionInfo.ActionType.EmulateKeyPress: actionControl = new EmulateKeyPressActionControl(act); break;
				case ActionInfo.ActionType.SendText: actionControl = new SendTextActionControl(act); break;
				case ActionInfo.ActionType.SwitchToWindow: actionControl = new SwitchToWindowActionControl(act); break;
				case ActionInfo.ActionType.CloseWindow: actionControl = new CloseWindowActionControl(act); break;
				case ActionInfo.ActionType.BTToggle: actionControl = new BTToggleActionControl(act); break;
				case ActionInfo.ActionType.PowerManagement: actionControl = new PowerManagementActionControl(act); break;
				case ActionInfo.ActionType.ScreenRotation: actionControl = new ScreenRotationActionControl(act); break;
				case ActionInfo.ActionType.DefaultKeyAction: actionControl = new DefaultKeyBehaviourActionControl(act); break;
			}

			if (actionControl != null)
			{
				actionControl.Dock = DockStyle.Top;
				actionHost.Controls.Add(actionControl);
			}
		}

		/// <summary>
		/// A new type replaces the selected action with a new action of that type.
		/// </summary>
		private void actionType_SelectedIndexChanged(object sender, EventArgs e)
		{
			int index = actionsList.SelectedIndex;
			// Picking the type the action already has does nothing, which keeps its options. A
			// different type replaces the action with a new default one, and the old options are
			// lost.
			if (updating || index == -1 || actionType.SelectedIndex == (int)sequence.Sequence[index].Type)
				return;

			ActionInfo act = ActionsFactory.CreateAction((ActionInfo.ActionType)actionType.SelectedIndex);
			sequence.Sequence[index] = act;
			updating = true;
			// Replacing the list item updates its shown text. The flag keeps the reselection from
			// calling ShowAction a second time before the explicit call below.
			actionsList.Items[index] = act;
			actionsList.SelectedIndex = index;
			updating = false;
			ShowAction(act);
		}

		private void btnAddAction_Click(object sender, EventArgs e)
		{
			// A new action starts as type None. Selecting it shows it through
			// actionsList_SelectedIndexChanged, where the user then picks a type.
			ActionInfo act = ActionsFactory.CreateAction(ActionInfo.ActionType.None);
			sequence.Sequence.Add(act);
			actionsList.Items.Add(act);
			actionsList.SelectedIndex = actionsList.Items.Count - 1;
		}

		private void btnRemoveAction_Click(object sender, EventArgs e)
		{
			int index = actionsList.SelectedIndex;
			if (index == -1)
				return;

			sequence.Sequence.RemoveAt(index);
			actionsList.Items.RemoveAt(index);
			if (actionsList.Items.Count != 0)
				actionsList.SelectedIndex = Math.Max(index - 1, 0);
			else
				ShowAction(null);
		}

		private void cbRepeatActions_CheckStateChanged(object sender, EventArgs e)
		{
			if (!updating)
				sequence.Repeat = cbRepeatActions.Checked;
		}

		#endregion

		private void btnOK_Click(object sender, EventArgs e)
		{
			// Edits are already in keyData by now. OK only reports to the caller that they should
			// be kept.
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}
	}
}
