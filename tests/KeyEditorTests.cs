/*
 * Drives KeyEditForm through its rule, key-mode, event and action controls and checks what each
 * edit writes into the KeyData it was given. The first test starts from the main window, learns a
 * key and saves it through update config. It then starts a new main window to read the key back.
 * The other tests build a KeyData in memory, open the editor on it and inspect the same object
 * after each change. AddAction is the shared step that appends an action to the shown event and
 * picks its type.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace kbdconfig.Tests
{
    public class KeyEditorTests
    {
        public KeyEditorTests()
        {
            // The program starts with the action names and the driver's key names.
            Ui.StartMainForm().Close();
        }

        static T Control<T>(object owner, string name) where T : Control
        {
            return Ui.Get<T>(owner, name);
        }

        /// <summary>Adds an action to the shown event and gives it the type.</summary>
        static KeyActionControl AddAction(KeyEditForm editor, ActionInfo.ActionType type)
        {
            // The new action goes to the event chosen in eventBox. Setting actionType from the
            // enum value relies on the combo's items following ActionType order. The returned
            // actionControl is that type's editor, which is null for types with no options.
            Ui.Click(editor, "btnAddAction_Click");
            Control<ComboBox>(editor, "actionType").SelectedIndex = (int)type;
            return Ui.Get<KeyActionControl>(editor, "actionControl");
        }

        [Fact]
        public void AKeyGetsARuleForAnotherWindowADirectMappingAndAClickSequence()
        {
            // An empty registry means the single key read back later is the one added here.
            Ui.ClearRegistry();
            Process sleeper = Process.Start("sleep", "30");
            Ui.Foreground("Calculator", "Calc", sleeper.Id);
            try
            {
                MainForm form = Ui.StartMainForm();
                // The learn dialog gets an empty answer and the editor gets the second one; key 70
                // then appears in the list as "F [70]".
                Ui.Learn("70");
                Ui.Answer(() => Ui.Click(form, "addKey_Click"), f => { }, f =>
                {
                    KeyEditForm editor = (KeyEditForm)f;
                    // Catch fills the rule text with the window's class. matchType index 2,
                    // Process, replaces it with the process name "sleep". Typing a rule name
                    // renames the entry in rulesBox.
                    Ui.Answer(() => Ui.Click(editor, "btnAddRule_Click"), Ui.Catch);
                    Assert.Equal("Calculator", Control<TextBox>(editor, "windowText").Text);
                    Control<ComboBox>(editor, "matchType").SelectedIndex = 2;
                    Assert.Equal("sleep", Control<TextBox>(editor, "windowText").Text);
                    Control<TextBox>(editor, "ruleName").Text = "calc";
                    Assert.Equal("calc", Control<ComboBox>(editor, "rulesBox").Text);

                    // keyMode index 1 is KeyMapping, which shows the mapping panel. The mapped
                    // code 13 and the repeat box go to this rule's KeyMapping.
                    Control<ComboBox>(editor, "keyMode").SelectedIndex = 1;
                    Assert.True(Control<Panel>(editor, "mappingPanel").Visible);
                    Control<TextBox>(Ui.Get<EmulateKeyPressActionControl>(editor, "mappingControl"), "keyCodeText").Text = "13";
                    Control<CheckBox>(editor, "cbRepeatKey").CheckState = CheckState.Checked;

                    // Back on rule 0, "*", the actions go to event 0, since eventBox is never
                    // changed here.
                    Control<ComboBox>(editor, "rulesBox").SelectedIndex = 0;
                    KeyActionControl run = AddAction(editor, ActionInfo.ActionType.RunProgram);
                    // Browse is answered by choosing /bin/sh, which becomes the RunProgram path.
                    Ui.Answer(() => Ui.Click(run, "btnBrowse_Click"), Ui.Choose("/bin/sh"));
                    Control<TextBox>(run, "argument").Text = "-c true";
                    KeyActionControl send = AddAction(editor, ActionInfo.ActionType.SendText);
                    Control<TextBox>(send, "text").Text = "hello";
                    // method index 1 is KeyEmulation, as checked after the reload.
                    Control<ComboBox>(send, "method").SelectedIndex = 1;
                    Control<CheckBox>(editor, "cbRepeatActions").CheckState = CheckState.Checked;
                    Ui.Click(editor, "btnOK_Click");
                });
                // One row carries the learned key and a rule count of 2, for "*" and "calc".
                ListViewItem row = Assert.Single(Ui.KeysList(form).Items.Cast<ListViewItem>());
                Assert.Equal("F [70]", row.Text);
                Assert.Equal("2", row.SubItems[1].Text);
                // Update config writes the registry and its success message is answered with OK. A
                // new main window then reads the values back.
                Ui.Answer(() => Ui.Click(form, "updateConfig_Click"), Ui.OK);
                form.Close();
            }
            finally
            {
                Ui.Foreground(null, null, 0);
                sleeper.Kill();
            }

            MainForm started = Ui.StartMainForm();
            KeyData kd = Assert.Single(Ui.Keys(started));
            WindowKeyDefinition any = kd.Windows[0], calc = kd.Windows[1];
            // The "*" rule comes first, then the added one.
            Assert.Equal(new[] { "*", "calc" }, kd.Windows.Select(w => w.Name));
            Assert.Equal(WindowKeyDefinition.WindowMatchType.Process, calc.MatchType);
            Assert.Equal("sleep", calc.Text);
            Assert.Equal(WindowKeyDefinition.KeyProcessMode.KeyMapping, calc.KeyMode);
            Assert.Equal(13, calc.KeyMapping.Action.KeyCode);
            Assert.True(calc.KeyMapping.Repeat, "repeat key");
            Assert.True(any.Events[0].Repeat, "repeat actions");
            RunProgramAction runAct = Assert.IsType<RunProgramAction>(any.Events[0].Sequence[0]);
            Assert.Equal("/bin/sh", runAct.Path);
            Assert.Equal("-c true", runAct.Argument);
            SendTextAction sendAct = Assert.IsType<SendTextAction>(any.Events[0].Sequence[1]);
            Assert.Equal("hello", sendAct.Text);
            Assert.Equal(SendTextAction.SendMethod.KeyEmulation, sendAct.Method);
            started.Close();
        }

        static KeyEditForm ShowEditor(KeyData kd)
        {
            KeyEditForm editor = new KeyEditForm(kd);
            editor.Show();
            return editor;
        }

        [Fact]
        public void EachActionTypeEditsItsOwnOptions()
        {
            // Key 65 with only the "*" rule, which the editor shows by default.
            KeyData kd = new KeyData(65, ModifierType.None);
            kd.Windows.Add(new WindowKeyDefinition("*"));
            KeyEditForm editor = ShowEditor(kd);
            // Event 3 is chosen so the test also shows that actions land in the selected event,
            // not only the first.
            Control<ComboBox>(editor, "eventBox").SelectedIndex = 3;

            KeyActionControl c = AddAction(editor, ActionInfo.ActionType.EmulateKeyPress);
            Control<TextBox>(c, "keyCodeText").Text = "38";
            Control<CheckBox>(c, "cbAlt").CheckState = CheckState.Checked;
            c = AddAction(editor, ActionInfo.ActionType.SwitchToWindow);
            Control<TextBox>(c, "windowClass").Text = "Dialog";
            Control<CheckBox>(AddAction(editor, ActionInfo.ActionType.CloseWindow), "cbMinimize").CheckState = CheckState.Checked;
            Control<CheckBox>(AddAction(editor, ActionInfo.ActionType.BTToggle), "cbDiscoverable").CheckState = CheckState.Checked;
            // Types with no options give no editor control, so AddAction returns null while the
            // action still joins the sequence.
            Assert.Null(AddAction(editor, ActionInfo.ActionType.WIFIToggle));
            Control<ComboBox>(AddAction(editor, ActionInfo.ActionType.PowerManagement), "powerType").SelectedIndex = 1;
            c = AddAction(editor, ActionInfo.ActionType.ScreenRotation);
            Control<ComboBox>(c, "rotationType").SelectedIndex = 1;
            Control<ComboBox>(c, "angle").SelectedIndex = 2;
            Assert.Null(AddAction(editor, ActionInfo.ActionType.TerminateDataConnection));
            c = AddAction(editor, ActionInfo.ActionType.DefaultKeyAction);
            Control<CheckBox>(c, "cbExtended").CheckState = CheckState.Checked;
            Ui.Click(editor, "btnOK_Click");

            var seq = kd.Windows[0].Events[3].Sequence;
            // The sequence keeps the adding order, one action per type.
            Assert.Equal(new[] { ActionInfo.ActionType.EmulateKeyPress, ActionInfo.ActionType.SwitchToWindow, ActionInfo.ActionType.CloseWindow,
                ActionInfo.ActionType.BTToggle, ActionInfo.ActionType.WIFIToggle, ActionInfo.ActionType.PowerManagement,
                ActionInfo.ActionType.ScreenRotation, ActionInfo.ActionType.TerminateDataConnection, ActionInfo.ActionType.DefaultKeyAction },
                seq.Select(a => a.Type).ToArray());
            EmulateKeyPressAction emu = (EmulateKeyPressAction)seq[0];
            // Only the checked box is set, so Ctrl stays off.
            Assert.True(emu.KeyCode == 38 && emu.Alt && !emu.Ctrl);
            Assert.Equal("Dialog", ((SwitchToWindowAction)seq[1]).Class);
            Assert.True(((CloseWindowAction)seq[2]).Minimize);
            Assert.True(((BTToggleAction)seq[3]).Discoverable);
            // powerType index 1 maps to Suspend, rotationType 1 to Round and angle 2 to Angle180.
            Assert.Equal(PowerManagementAction.PowerType.Suspend, ((PowerManagementAction)seq[5]).PowerActionType);
            ScreenRotationAction rot = (ScreenRotationAction)seq[6];
            Assert.Equal(ScreenRotationAction.ScreenRotationType.Round, rot.RotationType);
            Assert.Equal(ScreenRotationAction.ScreenRotationAngle.Angle180, rot.RotationAngle);
            DefaultKeyBehaviourAction def = (DefaultKeyBehaviourAction)seq[8];
            // No other key was chosen, so the code stays -1, the value that rbThis_Click sets in
            // the next test.
            Assert.Equal(-1, def.KeyCode);
            Assert.True(def.ExtendedEmulation);
        }

        [Fact]
        public void TheDefaultActionTargetsThisKeyOrALearnedOne()
        {
            KeyData kd = new KeyData(65, ModifierType.None);
            kd.Windows.Add(new WindowKeyDefinition("*"));
            KeyEditForm editor = ShowEditor(kd);
            KeyActionControl c = AddAction(editor, ActionInfo.ActionType.DefaultKeyAction);
            // The action is read straight from the KeyData, so later asserts see each change the
            // control makes to it.
            DefaultKeyBehaviourAction act = (DefaultKeyBehaviourAction)kd.Windows[0].Events[0].Sequence[0];
            // A newly added default action names the current key.
            Assert.Equal(Localization.GetString("DefAct_SelectedCurrent"), Control<Label>(c, "selectedKey").Text);

            // rbOther_Click opens the learn dialog, whose cbModifier must be hidden here. The
            // learned 67 is then stored and shown as "C [67]".
            Ui.Learn("67");
            bool modifiersShown = true;
            Ui.Answer(() => Ui.Click(c, "rbOther_Click"), f => modifiersShown = Control<ComboBox>(f, "cbModifier").Visible);
            Assert.False(modifiersShown);
            Assert.Equal(67, act.KeyCode);
            Assert.Equal("C [67]", Control<Label>(c, "selectedKey").Text);

            // An empty learn ended with Cancel keeps the earlier code 67 and leaves Other checked.
            Ui.Learn("");
            Ui.Answer(() => Ui.Click(c, "rbOther_Click"), Ui.Handler("btnCancel_Click"));
            Assert.Equal(67, act.KeyCode);
            Assert.True(Control<RadioButton>(c, "rbOther").Checked);

            // Choosing This sets the code back to -1.
            Ui.Click(c, "rbThis_Click");
            Assert.Equal(-1, act.KeyCode);
            editor.Close();
        }

        [Fact]
        public void RulesModesAndActionsFollowTheirRules()
        {
            KeyData kd = new KeyData(65, ModifierType.None);
            kd.Windows.Add(new WindowKeyDefinition("*"));
            // A second rule with two actions on event 1 gives the editor something to switch,
            // replace and remove.
            WindowKeyDefinition notes = new WindowKeyDefinition("notes");
            notes.Events[1].Sequence.Add(new CloseWindowAction());
            notes.Events[1].Sequence.Add(new WIFIToggleAction());
            kd.Windows.Add(notes);
            KeyEditForm editor = ShowEditor(kd);

            // "*" is kept: no rename, no match, no removal.
            Assert.False(Control<TextBox>(editor, "ruleName").Enabled);
            Ui.Click(editor, "btnRemoveRule_Click");
            Assert.Equal(2, kd.Windows.Count);

            Control<ComboBox>(editor, "rulesBox").SelectedIndex = 1;
            Assert.True(Control<TextBox>(editor, "ruleName").Enabled);
            // keyMode index 2 turns processing off and hides both panels; index 0 turns it back on
            // in SeparateActions mode.
            Control<ComboBox>(editor, "keyMode").SelectedIndex = 2;
            Assert.False(notes.ProcessKey);
            Assert.False(Control<Panel>(editor, "actionsPanel").Visible || Control<Panel>(editor, "mappingPanel").Visible);
            Control<ComboBox>(editor, "keyMode").SelectedIndex = 0;
            Assert.True(notes.ProcessKey);
            Assert.Equal(WindowKeyDefinition.KeyProcessMode.SeparateActions, notes.KeyMode);

            Control<ComboBox>(editor, "eventBox").SelectedIndex = 1;
            ListBox actions = Control<ListBox>(editor, "actionsList");
            Assert.Equal(2, actions.Items.Count);
            // Selecting the first action shows the editor for its type.
            actions.SelectedIndex = 0;
            Assert.IsType<CloseWindowActionControl>(Ui.Get<KeyActionControl>(editor, "actionControl"));
            // Changing the type puts a new action of that type in the sequence. The list item is
            // that same object, so list and sequence stay in step.
            Control<ComboBox>(editor, "actionType").SelectedIndex = (int)ActionInfo.ActionType.BTToggle;
            Assert.IsType<BTToggleAction>(notes.Events[1].Sequence[0]);
            Assert.Same(notes.Events[1].Sequence[0], actions.Items[0]);
            // Remove takes out the selected action and leaves the WIFIToggle, while event 0 stays
            // empty.
            Ui.Click(editor, "btnRemoveAction_Click");
            Assert.IsType<WIFIToggleAction>(Assert.Single(notes.Events[1].Sequence));
            Assert.Empty(notes.Events[0].Sequence);

            // With "notes" selected, Remove deletes it and the rule box falls back to index 0, the
            // "*" rule.
            Ui.Click(editor, "btnRemoveRule_Click");
            Assert.Equal("*", Assert.Single(kd.Windows).Name);
            Assert.Equal(0, Control<ComboBox>(editor, "rulesBox").SelectedIndex);
            editor.Close();
        }
    }
}
