/*
 * xUnit tests that drive MainForm's save and load handlers and SelectFileDlg. Each test works in
 * its own temporary folder, which the constructor creates and Dispose deletes along with
 * everything in it. The tests click handlers by name through the Ui helpers and fill in the
 * dialogs those handlers open. They then check the message texts shown, the keys, the list and the
 * settings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace kbdconfig.Tests
{
    /// <summary>
    /// Menu > Config > Save and Load, through SelectFileDlg.
    /// </summary>
    public class ConfigFileTests : IDisposable
    {
        /// <summary>
        /// xUnit builds one instance per test, so the new GUID keeps each test's files apart.
        /// </summary>
        readonly string folder = Path.Combine(Path.GetTempPath(), "kbdconfig-tests-" + Guid.NewGuid().ToString("N"));

        public ConfigFileTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        static MainForm FormWithSampleKeys()
        {
            // Gives each saved setting a distinct value, so the round trip in the first test can
            // check every one of them.
            MainForm form = MainFormTests.StartWithSampleKeys();
            Settings settings = Ui.Get<Settings>(form, "settings");
            settings.KeyPressTimeout = 900;
            settings.VibrateOnAction = true;
            settings.WindowClassExceptions.Add("Desktop");
            settings.ProcessExceptions.Add("tmail.exe");
            return form;
        }

        [Fact]
        public void SaveThenLoadAfterRemovingAllKeysBringsEverythingBack()
        {
            MainForm form = FormWithSampleKeys();
            string shownName = null;
            // The name box is read before a path is chosen, to check the default name the form
            // offers.
            List<string> messages = Ui.Answer(() => Ui.Click(form, "btnSave_Click"), f =>
            {
                shownName = Ui.Get<TextBox>(f, "fileName").Text;
                Ui.Choose(Path.Combine(folder, "config"))(f);
            }, Ui.OK);
            Assert.Equal("KeyboardConfig.xml", shownName);
            Assert.Equal(new[] { Localization.GetString("Msg_ConfigSaveSuccess") }, messages);
            // The name was typed as "config" with no extension, and the file lands as config.xml,
            // so saving adds the extension.
            string file = Path.Combine(folder, "config.xml");
            Assert.True(File.Exists(file));

            Ui.Answer(() => Ui.Click(form, "removeAll_Click"), Ui.Yes);
            // These are cleared by hand so the load must bring "Desktop" back from the file rather
            // than find it left over.
            Ui.Get<Settings>(form, "settings").WindowClassExceptions.Clear();
            messages = Ui.Answer(() => Ui.Click(form, "btnLoad_Click"), Ui.Choose(file), Ui.OK);
            Assert.Equal(new[] { Localization.GetString("Msg_ConfigLoadSuccess") }, messages);

            Assert.Equal(MainFormTests.SampleKeys().Select(k => k.Name), Ui.Keys(form).Select(k => k.Name));
            MainFormTests.AssertSameKeys(MainFormTests.SampleKeys(), Ui.Keys(form));
            // The keys list is checked as well, so the load must refresh the list and not only the
            // data.
            Assert.Equal(2, Ui.KeysList(form).Items.Count);
            Settings settings = Ui.Get<Settings>(form, "settings");
            Assert.Equal(900, settings.KeyPressTimeout);
            Assert.True(settings.VibrateOnAction);
            Assert.Equal(new[] { "Desktop" }, settings.WindowClassExceptions);
            Assert.Equal(new[] { "tmail.exe" }, settings.ProcessExceptions);
            form.Close();
        }

        [Fact]
        public void SavingOverAFileAsksFirst()
        {
            MainForm form = FormWithSampleKeys();
            string file = Path.Combine(folder, "KeyboardConfig.xml");
            // Any existing file triggers the prompt; its content doesn't matter.
            File.WriteAllText(file, "old");
            bool keptOpen = false;
            Ui.Answer(() => Ui.Click(form, "btnSave_Click"), f =>
            {
                Ui.Get<TextBox>(f, "fileName").Text = file;
                // After No the dialog's DialogResult isn't OK, so the dialog is still open for the
                // second click, where Yes lets the save go ahead.
                Ui.Answer(() => Ui.Click(f, "btnOK_Click"), Ui.No);
                keptOpen = f.DialogResult != DialogResult.OK;
                Ui.Answer(() => Ui.Click(f, "btnOK_Click"), Ui.Yes);
            }, Ui.OK);
            Assert.True(keptOpen);
            // The old text is replaced by the saved keys, one of which has key code 65.
            Assert.Contains("<KeyCode>65</KeyCode>", File.ReadAllText(file));
            form.Close();
        }

        static List<string> Load(MainForm form, string file, string text)
        {
            File.WriteAllText(file, text);
            // Writes the given text to the file, loads it through the dialog and returns the
            // messages the load shows.
            return Ui.Answer(() => Ui.Click(form, "btnLoad_Click"), Ui.Choose(file), Ui.OK);
        }

        [Fact]
        public void ANewerOrBrokenFileIsRefusedAndTheKeysStay()
        {
            MainForm form = FormWithSampleKeys();
            List<KeyData> before = Ui.Keys(form).ToList();
            string file = Path.Combine(folder, "other.xml");

            // A version above the program's own is refused with the version message.
            List<string> messages = Load(form, file, "<Config><Version>99.0</Version><Keys/></Config>");
            Assert.Equal(new[] { Localization.GetString("Msg_ConfigVersionMistmatch") }, messages);
            Assert.Equal(before, Ui.Keys(form));

            // A key code that isn't a number and a file cut off inside an element both give the
            // load error and leave the keys as they were.
            messages = Load(form, file, "<Config><Version>1.0</Version><Keys><Key><KeyCode>x</KeyCode></Key></Keys></Config>");
            Assert.Equal(new[] { Localization.GetString("Msg_ConfigLoadError") }, messages);
            messages = Load(form, file, "<Config><Version>1.0</Version><Keys><Key>");
            Assert.Equal(new[] { Localization.GetString("Msg_ConfigLoadError") }, messages);
            Assert.Equal(before, Ui.Keys(form));
            Assert.Equal(2, Ui.KeysList(form).Items.Count);
            form.Close();
        }

        [Fact]
        public void AnOlderFileIsRead()
        {
            MainForm form = Ui.StartMainForm();
            // A version 0.9 file in the old layout, with Modifier as a bool, the rule's fields
            // flat under Rule and the action directly under Click.
            List<string> messages = Load(form, Path.Combine(folder, "old.xml"),
                "<Config><Version>0.9</Version><Keys><Key><KeyCode>65</KeyCode><Modifier>true</Modifier><Active>true</Active><Rules>" +
                "<Rule><Name>calc</Name><ProcessKey>true</ProcessKey><WindowText>Calc</WindowText><MatchType>Text</MatchType>" +
                "<KeyMapCode>13</KeyMapCode><RepeatKey>true</RepeatKey><KeyRepeatInterval>200</KeyRepeatInterval>" +
                "<Click><ActionType>RunProgram</ActionType><Path>/bin/sh</Path><Argument>-c</Argument></Click>" +
                "</Rule></Rules></Key></Keys></Config>");
            Assert.Equal(new[] { Localization.GetString("Msg_ConfigLoadSuccess") }, messages);

            KeyData kd = Assert.Single(Ui.Keys(form));
            Assert.Equal(ModifierType.FN, kd.Modifier);
            // The loaded key holds a "*" rule ahead of the file's one rule, so the file's rule is
            // at index 1.
            Assert.Equal(new[] { "*", "calc" }, kd.Windows.Select(w => w.Name));
            WindowKeyDefinition rule = kd.Windows[1];
            Assert.Equal(WindowKeyDefinition.WindowMatchType.Text, rule.MatchType);
            // KeyMapCode, RepeatKey and the Click action land in the rule's KeyMapping and in its
            // first event's sequence.
            Assert.Equal(13, rule.KeyMapping.Action.KeyCode);
            Assert.True(rule.KeyMapping.Repeat);
            RunProgramAction run = Assert.IsType<RunProgramAction>(Assert.Single(rule.Events[0].Sequence));
            Assert.Equal("/bin/sh", run.Path);
            form.Close();
        }

        [Fact]
        public void TheFileDialogListsFoldersAndMatchingFilesAndCancels()
        {
            Directory.CreateDirectory(Path.Combine(folder, "sub"));
            File.WriteAllText(Path.Combine(folder, "a.xml"), "");
            File.WriteAllText(Path.Combine(folder, "b.txt"), "");
            SelectFileDlg dlg = new SelectFileDlg();
            dlg.Filters.Add("*.xml");
            DialogResult result = DialogResult.None;
            string[] listed = null;
            Ui.Answer(() => result = dlg.ShowDialog(), f =>
            {
                // Typing the folder itself and pressing OK opens that folder instead of closing
                // the dialog, which is how the test reaches it.
                Ui.Get<TextBox>(f, "fileName").Text = folder;
                Ui.Click(f, "btnOK_Click");
                listed = Ui.Get<ListView>(f, "filesList").Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
                Ui.Get<TextBox>(f, "fileName").Text = "sub";
                Ui.Click(f, "btnCancel_Click");
            });
            // b.txt is left out by the filter, and ".." appears because the temporary folder has a
            // parent.
            Assert.Equal(new[] { "..", "sub", "a.xml" }, listed);
            Assert.Equal(DialogResult.Cancel, result);
            // Cancel leaves Path empty even with "sub" typed.
            Assert.Equal("", dlg.Path);
        }

        [Fact]
        public void OpenModeTakesTheNameAsTyped()
        {
            SelectFileDlg dlg = new SelectFileDlg();
            dlg.DefaultExt = ".xml";
            // DefaultExt is set, but open mode doesn't add it.
            Ui.Answer(() => dlg.ShowDialog(), Ui.Choose(Path.Combine(folder, "config")));
            Assert.Equal(Path.Combine(folder, "config"), dlg.Path);
        }
    }
}
