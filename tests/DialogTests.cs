/*
 * Drives the settings, window-exception, window-selection and About dialogs and the translation
 * loader through their click handlers. Each test checks both what a dialog keeps and the message
 * texts it raises. Several tests call Ui.Foreground with a class, a text and a process id before
 * checking which window a dialog picks. They call it again with null and 0 in a finally block, so
 * the next test does not start from that setting. Dialog answers are passed to Ui.Answer as form
 * callbacks, and the strings it returns are compared with localized message texts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace kbdconfig.Tests
{
    /// <summary>
    /// Settings, window exceptions, window selection, About and translations.
    /// </summary>
    public class DialogTests
    {
        /// <summary>
        /// Fills both timeout boxes, then presses OK with Ui.OK as the answer. It returns the list
        /// Ui.Answer gives back, which callers compare with the single message for the field that
        /// is out of range.
        /// </summary>
        static List<string> PressOK(SettingsForm dlg, string longPress, string doubleClick)
        {
            Ui.Get<TextBox>(dlg, "keyPressTimeout").Text = longPress;
            Ui.Get<TextBox>(dlg, "doubleClickTimeout").Text = doubleClick;
            return Ui.Answer(() => Ui.Click(dlg, "btnOK_Click"), Ui.OK);
        }

        [Fact]
        public void SettingsAreCheckedAgainstTheirRangesThenKept()
        {
            Settings settings = new Settings();
            SettingsForm dlg = new SettingsForm(settings);
            dlg.Show();
            string longPress = Localization.GetString("Msg_SettingsLongPressDuration");
            string doubleClick = Localization.GetString("Msg_SettingsDoubleClickTimeout");

            // Long press must lie in 100..1000: 99 and 1001 fall just outside, and "abc" does not
            // parse, so each gives the long-press message while the double-click value 300 is
            // valid.
            Assert.Equal(new[] { longPress }, PressOK(dlg, "99", "300"));
            Assert.Equal(new[] { longPress }, PressOK(dlg, "1001", "300"));
            Assert.Equal(new[] { longPress }, PressOK(dlg, "abc", "300"));
            // With long press at its bounds 100 and 1000, the double-click message shows for 199
            // and for 2001, so its range is 200..2000.
            Assert.Equal(new[] { doubleClick }, PressOK(dlg, "100", "199"));
            Assert.Equal(new[] { doubleClick }, PressOK(dlg, "1000", "2001"));
            // A rejected OK leaves the dialog open, which is why the same instance can be reused
            // for every attempt.
            Assert.True(dlg.Visible);

            Ui.Get<CheckBox>(dlg, "cbVibrateOnKeyPress").Checked = true;
            Ui.Get<CheckBox>(dlg, "cbVibrateOnAction").Checked = true;
            Ui.Get<CheckBox>(dlg, "cbProcessOnLock").Checked = true;
            // Both upper bounds, 1000 and 2000, are accepted, and OK then copies the values and
            // the three check boxes into the Settings object given to the constructor.
            Ui.Get<TextBox>(dlg, "keyPressTimeout").Text = "1000";
            Ui.Get<TextBox>(dlg, "doubleClickTimeout").Text = "2000";
            Ui.Click(dlg, "btnOK_Click");
            Assert.Equal(1000, settings.KeyPressTimeout);
            Assert.Equal(2000, settings.DoubleClickTimeout);
            Assert.True(settings.VibrateOnKeyPress && settings.VibrateOnAction && settings.ProcessOnLock);
            Assert.Equal(DialogResult.OK, dlg.DialogResult);
        }

        /// <summary>Selects the row alone, as a tap does.</summary>
        static void Select(ListView rows, int index)
        {
            // ListView allows several selected rows by default, so setting one item without
            // clearing first would add to the selection instead of replacing it.
            rows.SelectedItems.Clear();
            rows.Items[index].Selected = true;
        }

        [Fact]
        public void WindowExceptionsAreAddedEditedAndRemovedAndKeptOnlyOnOK()
        {
            // The class list starts with "Desktop", so the test can show that the dialog loads
            // existing entries and that Cancel leaves them untouched.
            Settings settings = new Settings();
            settings.WindowClassExceptions.Add("Desktop");
            Ui.Foreground("Calculator", "Calc", System.Diagnostics.Process.GetCurrentProcess().Id);
            try
            {
                WindowExceptionsForm dlg = new WindowExceptionsForm(settings);
                dlg.Show();
                ListView rows = Ui.Get<ListView>(dlg, "windowsList");
                ComboBox lists = Ui.Get<ComboBox>(dlg, "activeList");

                // Two Catch answers on the class list add Calculator only once: the rows are
                // Desktop from settings plus a single Calculator.
                Ui.Answer(() => Ui.Click(dlg, "btnAdd_Click"), Ui.Catch);
                Ui.Answer(() => Ui.Click(dlg, "btnAdd_Click"), Ui.Catch);
                Assert.Equal(new[] { "Desktop", "Calculator" }, rows.Items.Cast<ListViewItem>().Select(i => i.Text));

                // Index 1 switches to the text list. Its first add catches "Calc", and the second
                // is answered with btnManual_Click. The box named windowClass then renames
                // selected row 1 to Notes, and removing row 0 leaves only Notes.
                lists.SelectedIndex = 1;
                Ui.Answer(() => Ui.Click(dlg, "btnAdd_Click"), Ui.Catch);
                Ui.Answer(() => Ui.Click(dlg, "btnAdd_Click"), Ui.Handler("btnManual_Click"));
                Select(rows, 1);
                Ui.Get<TextBox>(dlg, "windowClass").Text = "Notes";
                Select(rows, 0);
                Ui.Click(dlg, "btnRemove_Click");
                Assert.Equal("Notes", Assert.Single(rows.Items.Cast<ListViewItem>()).Text);

                // Index 2 is the process list, where a Catch adds one row with a non-empty name.
                lists.SelectedIndex = 2;
                Ui.Answer(() => Ui.Click(dlg, "btnAdd_Click"), Ui.Catch);
                Assert.Single(rows.Items);
                Assert.NotEqual("", rows.Items[0].Text);
                // Remove all asks first: No keeps the row and Yes clears it.
                Ui.Answer(() => Ui.Click(dlg, "btnRemoveAll_Click"), Ui.No);
                Assert.Single(rows.Items);
                Ui.Answer(() => Ui.Click(dlg, "btnRemoveAll_Click"), Ui.Yes);
                Assert.Empty(rows.Items);

                // Cancel drops every edit made in the dialog, so settings still hold only Desktop.
                lists.SelectedIndex = 0;
                Ui.Click(dlg, "btnCancel_Click");
                Assert.Equal(new[] { "Desktop" }, settings.WindowClassExceptions);

                // A fresh dialog shows that OK keeps edits: Catch adds Calculator to the class
                // list and Calc to the text list, while the process list stays empty.
                dlg = new WindowExceptionsForm(settings);
                dlg.Show();
                Ui.Answer(() => Ui.Click(dlg, "btnAdd_Click"), Ui.Catch);
                Ui.Get<ComboBox>(dlg, "activeList").SelectedIndex = 1;
                Ui.Answer(() => Ui.Click(dlg, "btnAdd_Click"), Ui.Catch);
                Ui.Get<ComboBox>(dlg, "activeList").SelectedIndex = 1;
                Ui.Click(dlg, "btnOK_Click");
                Assert.Equal(new[] { "Desktop", "Calculator" }, settings.WindowClassExceptions);
                Assert.Equal(new[] { "Calc" }, settings.WindowTextExceptions);
                Assert.Empty(settings.ProcessExceptions);
            }
            finally
            {
                Ui.Foreground(null, null, 0);
            }
        }

        /// <summary>
        /// The selection dialog, answered as given, picks the window in front with its class,
        /// text and process name.
        /// </summary>
        static void AssertPicksTheWindowInFront(Action<Form> answer)
        {
            // A separate sleep process gives the window in front a known process name, "sleep",
            // and is killed in finally.
            System.Diagnostics.Process sleeper = System.Diagnostics.Process.Start("sleep", "30");
            Ui.Foreground("Calculator", "Calc", sleeper.Id);
            try
            {
                WindowSelectionForm wsf = new WindowSelectionForm();
                DialogResult result = DialogResult.None;
                // ShowDialog blocks until the dialog closes, so its result is captured inside the
                // action and checked afterwards.
                Ui.Answer(() => result = wsf.ShowDialog(), answer);
                Assert.Equal(DialogResult.OK, result);
                Assert.Equal("Calculator", wsf.ClassName);
                Assert.Equal("Calc", wsf.WindowText);
                Assert.Equal("sleep", wsf.ProcessName);
            }
            finally
            {
                Ui.Foreground(null, null, 0);
                sleeper.Kill();
            }
        }

        [Fact]
        public void CatchNamesTheProcessOfTheWindowInFront()
        {
            AssertPicksTheWindowInFront(Ui.Catch);
        }

        [Fact]
        public void StylusOutAndInPicksTheWindowInFront()
        {
            AssertPicksTheWindowInFront(f =>
            {
                // Instead of catching, the answer starts a thread that sets StylusOutStatus to 1,
                // then 0 after 300 ms, then deletes it. The thread lets ShowDialog keep running
                // while the value changes, and the out-then-in change is expected to pick the
                // window.
                new Thread(() =>
                {
                    using (RegistryKey keybd = Registry.CurrentUser.CreateSubKey(@"ControlPanel\Keybd"))
                    {
                        keybd.SetValue("StylusOutStatus", 1);
                        Thread.Sleep(300);
                        keybd.SetValue("StylusOutStatus", 0);
                        Thread.Sleep(300);
                        keybd.DeleteValue("StylusOutStatus", false);
                    }
                }).Start();
            });
        }

        [Fact]
        public void CatchWithNoOtherWindowInFrontCancels()
        {
            WindowSelectionForm wsf = new WindowSelectionForm();
            // With a zero handle as foreground, Catch finds no window to pick and the dialog
            // returns Cancel.
            WinSDK.SetForegroundWindow(IntPtr.Zero);
            DialogResult result = DialogResult.None;
            Ui.Answer(() => result = wsf.ShowDialog(), Ui.Catch);
            Assert.Equal(DialogResult.Cancel, result);
        }

        [Fact]
        public void AboutShowsTheTitleVersionAndDevice()
        {
            MainForm form = Ui.StartMainForm();
            string[] texts = null;
            // The texts are read from the live About controls before Close is clicked.
            Ui.Answer(() => Ui.Click(form, "about_Click"), f =>
            {
                texts = f.Controls.Cast<Control>().Select(c => c.Text).ToArray();
                Ui.Click(f, "btnClose_Click");
            });
            Assert.Contains(Localization.GetString("MainForm_Title"), texts);
            // The version shows as "1.0". The device line starts with the localized Msg_Device
            // prefix and contains the kernel release read from /proc.
            Assert.Contains("1.0", texts);
            string device = texts.Single(t => t.StartsWith(Localization.GetString("Msg_Device")));
            Assert.Contains(File.ReadAllText("/proc/sys/kernel/osrelease").Trim(), device);
            // Closing About leaves the main window open.
            Assert.True(form.Visible);
            form.Close();
        }

        [Fact]
        public void ATranslationFileOverridesTheBuiltInTexts()
        {
            string file = Path.GetTempFileName();
            try
            {
                // The lines cover a comment, a key in other letter case that still matches
                // MainForm_Title, and a value split only at its first '=' with \n turned into a
                // newline. The last line has no '=' and must not stop loading.
                File.WriteAllLines(file, new[] { "# comment", "MAINFORM_TITLE=Tastatur", "Msg_RemoveKey=a=b\\nc", "no equals sign" });
                Localization.LoadFile(file);
                Assert.Equal("a=b\nc", Localization.GetString("Msg_RemoveKey"));
                // Keys absent from the file keep their built-in text.
                Assert.Equal("Settings", Localization.GetString("Settings_Title"));
                MainForm form = Ui.StartMainForm();
                Assert.Equal("Tastatur", form.Text);
                form.Close();
            }
            finally
            {
                // Loading a file that does not exist brings back the built-in texts, as the
                // assertion after the finally block checks.
                Localization.LoadFile(file + ".missing");
                File.Delete(file);
            }
            Assert.Equal("Keyboard Config", Localization.GetString("MainForm_Title"));
        }
    }
}
