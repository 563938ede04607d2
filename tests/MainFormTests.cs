/*
 * Tests the main window's key list and its round trip through the registry: saving, loading,
 * adding, editing, removing, enabling keys and writing the configuration. SampleKeys builds a
 * fixed pair of keys with rules in several match types and key modes and an action of each type
 * used in these tests. AssertSameKeys compares two key lists field by field, using each action's
 * own Save output so that every stored property is compared. Most tests start from
 * Ui.ClearRegistry, put keys into the list from Ui.Keys, and call FillList or SaveSettings on the
 * form by name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace kbdconfig.Tests
{
    public class MainFormTests
    {
        /// <summary>Every property of an action, as Save writes them.</summary>
        static string Describe(ActionInfo act)
        {
            // Save fills a name-to-value map. Sorting by key makes the string independent of write
            // order, so two actions with the same stored values give the same text.
            Dictionary<string, string> values = new Dictionary<string, string>();
            act.Save(values);
            return string.Join(";", values.OrderBy(p => p.Key).Select(p => p.Key + "=" + p.Value));
        }

        /// <summary>
        /// Keys are matched by code and modifier, not by position, since the loaded order may
        /// differ. Rules are compared by index after their names are checked in order. For each
        /// rule, the text, match type, processing, key mode, mapping, and every event's repeat flag
        /// and actions must agree.
        /// </summary>
        internal static void AssertSameKeys(List<KeyData> expected, List<KeyData> actual)
        {
            Assert.Equal(expected.Count, actual.Count);
            for (int k = 0; k < expected.Count; k++)
            {
                // Single also fails if actual holds the same key twice.
                KeyData e = expected[k], a = actual.Single(x => x.KeyCode == e.KeyCode && x.Modifier == e.Modifier);
                Assert.Equal(e.Active, a.Active);
                Assert.Equal(e.Windows.Select(w => w.Name), a.Windows.Select(w => w.Name));
                for (int r = 0; r < e.Windows.Count; r++)
                {
                    WindowKeyDefinition ew = e.Windows[r], aw = a.Windows[r];
                    Assert.Equal(ew.Text, aw.Text);
                    Assert.Equal(ew.MatchType, aw.MatchType);
                    Assert.Equal(ew.ProcessKey, aw.ProcessKey);
                    Assert.Equal(ew.KeyMode, aw.KeyMode);
                    Assert.Equal(ew.KeyMapping.Repeat, aw.KeyMapping.Repeat);
                    Assert.Equal(Describe(ew.KeyMapping.Action), Describe(aw.KeyMapping.Action));
                    // Events are walked once per entry of KeyData.EventTypes.
                    for (int n = 0; n < KeyData.EventTypes.Length; n++)
                    {
                        Assert.Equal(ew.Events[n].Repeat, aw.Events[n].Repeat);
                        Assert.Equal(ew.Events[n].Sequence.Select(Describe), aw.Events[n].Sequence.Select(Describe));
                    }
                }
            }
        }

        /// <summary>
        /// Two keys, one with a modifier, with rules in every key mode and every action type
        /// with options set.
        /// </summary>
        internal static List<KeyData> SampleKeys()
        {
            // Shift+A has "*" with actions spread over events 0 to 3. It also has a "calc" rule,
            // matched by process, that maps the key to code 38 with Alt and repeat.
            KeyData shiftA = new KeyData(65, ModifierType.Shift);
            WindowKeyDefinition any = new WindowKeyDefinition("*");
            shiftA.Windows.Add(any);
            any.Events[0].Repeat = true;
            any.Events[0].Sequence.Add(new RunProgramAction { Path = "/usr/bin/calc", Argument = "-x" });
            any.Events[0].Sequence.Add(new SendTextAction { Text = "hello", Method = SendTextAction.SendMethod.KeyEmulation });
            any.Events[1].Sequence.Add(new EmulateKeyPressAction { KeyCode = 13, Ctrl = true, SendTarget = EmulateKeyPressAction.Target.ActiveWindow });
            any.Events[1].Sequence.Add(new SwitchToWindowAction { Class = "Dialog", Text = "Calc" });
            any.Events[2].Sequence.Add(new CloseWindowAction { Minimize = true });
            any.Events[2].Sequence.Add(new BTToggleAction { Discoverable = true });
            any.Events[2].Sequence.Add(new WIFIToggleAction());
            any.Events[3].Sequence.Add(new PowerManagementAction { PowerActionType = PowerManagementAction.PowerType.Reset });
            any.Events[3].Sequence.Add(new ScreenRotationAction { RotationType = ScreenRotationAction.ScreenRotationType.Round, RotationAngle = ScreenRotationAction.ScreenRotationAngle.Angle90 });
            any.Events[3].Sequence.Add(new TerminateDataConnectionAction());
            any.Events[3].Sequence.Add(new DefaultKeyBehaviourAction { KeyCode = 66, ExtendedEmulation = true });
            WindowKeyDefinition mapped = new WindowKeyDefinition("calc");
            mapped.Text = "calc.exe";
            mapped.MatchType = WindowKeyDefinition.WindowMatchType.Process;
            mapped.KeyMode = WindowKeyDefinition.KeyProcessMode.KeyMapping;
            mapped.KeyMapping.Repeat = true;
            mapped.KeyMapping.Action.KeyCode = 38;
            mapped.KeyMapping.Action.Alt = true;
            shiftA.Windows.Add(mapped);

            // FN+B is created inactive, through the third argument false, and gets a second rule
            // matched by text with processing turned off.
            KeyData fnB = new KeyData(66, ModifierType.FN, false);
            fnB.Windows.Add(new WindowKeyDefinition("*"));
            // Rule names are lower case, as Mono's registry gives back its key names.
            WindowKeyDefinition off = new WindowKeyDefinition("notes");
            off.Text = "Notes";
            off.MatchType = WindowKeyDefinition.WindowMatchType.Text;
            off.ProcessKey = false;
            fnB.Windows.Add(off);
            return new List<KeyData> { shiftA, fnB };
        }

        /// <summary>The main window listing the sample keys, over an empty registry.</summary>
        internal static MainForm StartWithSampleKeys()
        {
            Ui.ClearRegistry();
            MainForm form = Ui.StartMainForm();
            Ui.Keys(form).AddRange(SampleKeys());
            // FillList is called so the rows match the keys just added.
            Ui.Call(form, "FillList");
            return form;
        }

        static void SetSampleSettings(Settings settings)
        {
            // VibrateOnAction stays unset, so the check after loading sees one flag off among
            // those on.
            settings.KeyPressTimeout = 800;
            settings.DoubleClickTimeout = 1500;
            settings.VibrateOnKeyPress = true;
            settings.ProcessOnLock = true;
            settings.WindowClassExceptions.Add("Desktop");
            settings.WindowTextExceptions.Add("Phone");
            settings.ProcessExceptions.Add("poutlook.exe");
        }

        static void AssertSampleSettings(Settings settings)
        {
            Assert.Equal(800, settings.KeyPressTimeout);
            Assert.Equal(1500, settings.DoubleClickTimeout);
            Assert.True(settings.VibrateOnKeyPress);
            Assert.False(settings.VibrateOnAction);
            Assert.True(settings.ProcessOnLock);
            Assert.Equal(new[] { "Desktop" }, settings.WindowClassExceptions);
            Assert.Equal(new[] { "Phone" }, settings.WindowTextExceptions);
            Assert.Equal(new[] { "poutlook.exe" }, settings.ProcessExceptions);
        }

        [Fact]
        public void RegistrySaveThenLoadGivesBackKeysRulesEventsActionsAndSettings()
        {
            Ui.ClearRegistry();
            MainForm form = Ui.StartMainForm();
            Ui.Keys(form).AddRange(SampleKeys());
            // The form's own settings object is changed, so it is the one SaveSettings writes.
            SetSampleSettings(Ui.Get<Settings>(form, "settings"));
            // SaveSettings writes both keys and settings; the new form started next reads them
            // back from the registry.
            Ui.Call(form, "SaveSettings");
            form.Close();

            MainForm loaded = Ui.StartMainForm();
            // A fresh SampleKeys list is the expected value, so nothing can pass by sharing
            // references with the saved objects.
            AssertSameKeys(SampleKeys(), Ui.Keys(loaded));
            AssertSampleSettings(Ui.Get<Settings>(loaded, "settings"));
            // "*" comes first whatever order the registry lists the rules in.
            Assert.Equal("*", Ui.Keys(loaded).Single(k => k.KeyCode == 65).Windows[0].Name);
            loaded.Close();
        }

        [Fact]
        public void StartShowsTheRegistryKeysWithTheDriversKeyNamesRuleCountsAndCheckBoxes()
        {
            Ui.ClearRegistry();
            MainForm form = Ui.StartMainForm();
            Ui.Keys(form).AddRange(SampleKeys());
            Ui.Call(form, "SaveSettings");
            form.Close();

            form = Ui.StartMainForm();
            // After start, Settings holds 132 and 16 as the function and shift key codes.
            Assert.Equal(132, Settings.FunctionKeyCode);
            Assert.Equal(16, Settings.ShiftKeyCode);
            // Rows are sorted by text because their list order is not asserted. Each label is
            // modifier, key name and code, the second column is the rule count, and the check box
            // follows Active, so FN+B is unchecked.
            ListViewItem[] rows = Ui.KeysList(form).Items.Cast<ListViewItem>().OrderBy(i => i.Text).ToArray();
            Assert.Equal(new[] { "FN + B [66]", "Shift + A [65]" }, rows.Select(i => i.Text));
            Assert.Equal(new[] { "2", "2" }, rows.Select(i => i.SubItems[1].Text));
            Assert.Equal(new[] { false, true }, rows.Select(i => i.Checked));
            form.Close();
        }

        [Fact]
        public void AMainWindowThatStaysOpenOnCloseStillTakesTheDriversKeyNames()
        {
            MainForm form = Ui.StartMainForm();
            // Cancelling Closing keeps the form alive, so its window still exists when the key
            // names are requested.
            CancelEventHandler stayOpen = (s, e) => e.Cancel = true;
            form.Closing += stayOpen;
            form.Close();
            // After the names are cleared, posting the request message to the keyboard control
            // window must refill KeyData.KeyNames. The form's handle is the last argument.
            KeyData.KeyNames.Clear();
            WinSDK.PostMessage(WinSDK.FindWindow(WinSDK.KbdCntrlWndClass, null), WinSDK.RegisterWindowMessage("_KBD_CNTRL_REQUEST_KEY_NAMES_"), 0, form.Handle.ToInt32());
            Assert.NotEmpty(KeyData.KeyNames);
            // Removing the handler lets the second Close go through.
            form.Closing -= stayOpen;
            form.Close();
        }

        [Fact]
        public void RegistryKeysThatAreNotKeyCodesAreSkipped()
        {
            Ui.ClearRegistry();
            // Of the three subkeys, only "fn+12" becomes a key, as an FN key, although it is
            // written in lower case. "Alt+12" and "abc" are skipped.
            using (RegistryKey keys = Registry.LocalMachine.CreateSubKey("Software\\KeyboardConfig\\Keys"))
            {
                keys.CreateSubKey("Alt+12").Close();
                keys.CreateSubKey("abc").Close();
                keys.CreateSubKey("fn+12").Close();
            }
            MainForm form = Ui.StartMainForm();
            KeyData kd = Assert.Single(Ui.Keys(form));
            Assert.Equal(ModifierType.FN, kd.Modifier);
            // A subkey with no values loads as inactive, with just the "*" rule.
            Assert.False(kd.Active);
            Assert.Equal("*", Assert.Single(kd.Windows).Name);
            form.Close();
        }

        [Fact]
        public void AddKeyLearnsKeyAndModifierThenTheEditorsOkAddsTheRow()
        {
            Ui.ClearRegistry();
            MainForm form = Ui.StartMainForm();
            // cbModifier index 2 in the learn dialog gives Shift, as the row label shows, and the
            // editor's OK adds the key.
            Ui.Learn("66");
            Ui.Answer(() => Ui.Click(form, "addKey_Click"),
                learn => Ui.Get<ComboBox>(learn, "cbModifier").SelectedIndex = 2,
                Ui.Handler("btnOK_Click"));

            ListViewItem row = Assert.Single(Ui.KeysList(form).Items.Cast<ListViewItem>());
            Assert.Equal("Shift + B [66]", row.Text);
            // A new key gets one rule, "*", and starts active.
            Assert.Equal("1", row.SubItems[1].Text);
            Assert.True(row.Checked);
            KeyData kd = Assert.Single(Ui.Keys(form));
            // The row's Tag is the same KeyData that sits in the key list.
            Assert.Same(kd, row.Tag);
            Assert.Equal("*", Assert.Single(kd.Windows).Name);
            form.Close();
        }

        [Fact]
        public void LearningAKeyThatIsListedEditsThatKey()
        {
            Ui.ClearRegistry();
            MainForm form = Ui.StartMainForm();
            KeyData existing = new KeyData(66, ModifierType.None);
            existing.Windows.Add(new WindowKeyDefinition("*"));
            Ui.Keys(form).Add(existing);
            Ui.Call(form, "FillList");

            // Key 66 is already listed, so each of the two add clicks below opens the editor on it
            // instead of adding a key.
            Ui.Learn("66,66");
            // Cancel keeps the very same KeyData.
            Ui.Answer(() => Ui.Click(form, "addKey_Click"), f => { }, Ui.Handler("btnCancel_Click"));
            Assert.Same(existing, Assert.Single(Ui.Keys(form)));

            string shown = null;
            Ui.Answer(() => Ui.Click(form, "addKey_Click"), f => { }, f =>
            {
                shown = Ui.Get<Label>(f, "keyName").Text;
                Ui.Click(f, "btnOK_Click");
            });
            // OK puts a new KeyData in place of the old one, leaving one key and one row.
            Assert.Equal("B [66]", shown);
            KeyData edited = Assert.Single(Ui.Keys(form));
            Assert.NotSame(existing, edited);
            Assert.Equal(66, edited.KeyCode);
            Assert.Single(Ui.KeysList(form).Items);
            form.Close();
        }

        [Fact]
        public void CancelledLearningAddsNothing()
        {
            Ui.ClearRegistry();
            MainForm form = Ui.StartMainForm();
            // An empty learn ended with Cancel adds no key.
            Ui.Learn("");
            Ui.Answer(() => Ui.Click(form, "addKey_Click"), Ui.Handler("btnCancel_Click"));
            Assert.Empty(Ui.Keys(form));
            form.Close();
        }

        [Fact]
        public void AddKeyWithoutTheDriverSaysItIsNotFound()
        {
            MainForm form = Ui.StartMainForm();
            // With KBDSTUB_DRIVER set to "off", adding a key gives one message starting with the
            // driver-not-found text. The variable is cleared in finally so later tests see the
            // driver.
            Environment.SetEnvironmentVariable("KBDSTUB_DRIVER", "off");
            List<string> messages;
            try
            {
                messages = Ui.Answer(() => Ui.Click(form, "addKey_Click"), Ui.OK);
            }
            finally
            {
                Environment.SetEnvironmentVariable("KBDSTUB_DRIVER", null);
            }
            Assert.StartsWith(Localization.GetString("Msg_DriverNotFound"), Assert.Single(messages));
            form.Close();
        }

        [Fact]
        public void EditKeyReplacesTheRowOnOkAndLeavesItOnCancel()
        {
            MainForm form = StartWithSampleKeys();
            ListView list = Ui.KeysList(form);
            list.Items[0].Selected = true;
            KeyData before = Ui.Keys(form)[0];

            // Cancel leaves the original KeyData in the list with both rules.
            Ui.Answer(() => Ui.Click(form, "editKey_Click"), f =>
            {
                Ui.Click(f, "btnRemoveRule_Click");
                Ui.Click(f, "btnCancel_Click");
            });
            Assert.Same(before, Ui.Keys(form)[0]);
            Assert.Equal(2, before.Windows.Count);

            list.Items[0].Selected = true;
            // Removing rule 1 and pressing OK puts a new KeyData in both the list and the row's
            // Tag. The new key keeps only "*", and the rule count becomes 1.
            Ui.Answer(() => Ui.Click(form, "editKey_Click"), f =>
            {
                Ui.Get<ComboBox>(f, "rulesBox").SelectedIndex = 1;
                Ui.Click(f, "btnRemoveRule_Click");
                Ui.Click(f, "btnOK_Click");
            });
            KeyData after = Ui.Keys(form)[0];
            Assert.NotSame(before, after);
            Assert.Same(after, list.Items[0].Tag);
            Assert.Equal("*", Assert.Single(after.Windows).Name);
            Assert.Equal("1", list.Items[0].SubItems[1].Text);
            form.Close();
        }

        [Fact]
        public void RemoveKeyAndRemoveAllAskFirst()
        {
            MainForm form = StartWithSampleKeys();
            ListView list = Ui.KeysList(form);

            list.Items[0].Selected = true;
            Ui.Answer(() => Ui.Click(form, "removeKey_Click"), Ui.No);
            Assert.Equal(2, Ui.Keys(form).Count);
            list.Items[0].Selected = true;
            // The question names the key as its row shows it. Yes removes it, leaving FN+B, code
            // 66.
            List<string> asked = Ui.Answer(() => Ui.Click(form, "removeKey_Click"), Ui.Yes);
            Assert.Contains("Shift + A [65]", Assert.Single(asked));
            Assert.Equal(66, Assert.Single(Ui.Keys(form)).KeyCode);
            Assert.Single(list.Items);

            // Remove all asks too: No keeps the last key, and Yes empties both the key list and
            // the rows.
            Ui.Answer(() => Ui.Click(form, "removeAll_Click"), Ui.No);
            Assert.Single(Ui.Keys(form));
            Ui.Answer(() => Ui.Click(form, "removeAll_Click"), Ui.Yes);
            Assert.Empty(Ui.Keys(form));
            Assert.Empty(list.Items);
            form.Close();
        }

        [Fact]
        public void CheckBoxTurnsTheKeyOnAndOff()
        {
            MainForm form = StartWithSampleKeys();
            ListViewItem row = Ui.KeysList(form).Items[0];
            // Unchecking and checking the row flips Active on its key at once, without a save.
            row.Checked = false;
            Assert.False(Ui.Keys(form)[0].Active);
            row.Checked = true;
            Assert.True(Ui.Keys(form)[0].Active);
            form.Close();
        }

        [Fact]
        public void UpdateConfigWritesTheRegistryAndSaysSo()
        {
            Ui.ClearRegistry();
            MainForm form = Ui.StartMainForm();
            Ui.Keys(form).AddRange(SampleKeys());
            // A successful write gives the success message alone.
            List<string> messages = Ui.Answer(() => Ui.Click(form, "updateConfig_Click"), Ui.OK);
            Assert.Equal(new[] { Localization.GetString("Msg_ConfigUpdateSuccess") }, messages);
            form.Close();

            MainForm loaded = Ui.StartMainForm();
            AssertSameKeys(SampleKeys(), Ui.Keys(loaded));

            // A file where the key's folder goes stops Mono's registry from writing it.
            Ui.ClearRegistry();
            // The registry's folder for Software under LocalMachine, with keyboardconfig in lower
            // case, is where the file goes.
            string blocked = Path.Combine(Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH"), "LocalMachine", "software");
            Directory.CreateDirectory(blocked);
            blocked = Path.Combine(blocked, "keyboardconfig");
            File.WriteAllText(blocked, "");
            try
            {
                // The write fails and the one message is the error text; the file is deleted in
                // finally.
                messages = Ui.Answer(() => Ui.Click(loaded, "updateConfig_Click"), Ui.OK);
            }
            finally
            {
                File.Delete(blocked);
            }
            Assert.Equal(new[] { Localization.GetString("Msg_ConfigUpdateError") }, messages);
            loaded.Close();
        }

        [Fact]
        public void ExitClosesTheMainWindow()
        {
            MainForm form = Ui.StartMainForm();
            Ui.Click(form, "exit_Click");
            // Either outcome passes: the form may be disposed or only hidden.
            Assert.True(form.IsDisposed || !form.Visible);
        }
    }
}
