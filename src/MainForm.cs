/*
 * Keeps a list of key bindings, each a key code with an optional FN or Shift modifier, an active
 * flag and window rules that hold per-event action sequences, together with global timeouts, flags
 * and window-exception lists. LoadSettings reads that configuration from the registry into
 * keyDataList and settings when the form is built. The list view mirrors keyDataList row for row,
 * with each item's Tag holding its KeyData, and the add, edit and remove handlers change both
 * together. SaveSettings writes the whole tree back to the registry, after which the update menu
 * signals the keyboard control window through a registered message. The same data can also be
 * exported to an XML file and imported from one. On load the form asks that window for the FN and
 * Shift key codes and for key names; the names arrive later as WM_COPYDATA in WndProc.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.IO;
using System.Xml;
using System.Reflection;

namespace kbdconfig
{
    /// <summary>
    /// Derives from FormExt and overrides its WndProc hook to receive the key names that the
    /// keyboard control window sends back.
    /// </summary>
    public class MainForm : FormExt
    {
        /// <summary>
        /// The standard Win32 number for WM_COPYDATA, whose lParam points to a COPYDATASTRUCT;
        /// WndProc matches it to receive the key-name reply.
        /// </summary>
        private const uint WM_COPYDATA = 0x004A;

        /// <summary>
        /// Holds the bindings in the same order as keysList.Items, so index i of this list is the
        /// KeyData tagged on row i. editKey_Click and AddKey rely on that when they write back by
        /// item Index. LoadSettings rebuilds it in place and btnLoad_Click replaces it whole.
        /// </summary>
        List<KeyData> keyDataList = new List<KeyData>();
        /// <summary>
        /// Global options and the three window-exception lists. LoadSettings and btnLoad_Click
        /// replace it with a new object, SettingsForm and WindowExceptionsForm are given it, and
        /// SaveSettings and btnSave_Click write from it.
        /// </summary>
        Settings        settings  = new Settings();
        IntPtr oldWindowProc = IntPtr.Zero;
        /// <summary>
        /// Set in MainForm_Load from FindWindow; updateConfig_Click and AddKey look the window up
        /// again on each call instead of reading this field.
        /// </summary>
        IntPtr kbdControlWnd = IntPtr.Zero;

        /// <summary>
        /// These ids come from RegisterWindowMessage in the constructor, so the same names give the
        /// same ids in this process and in the keyboard control window. A zero id means
        /// registration failed, and updateConfig_Click checks its own id for that.
        /// </summary>
        uint updateSettingsMsg;
        uint requestKeyNamesMsg;
        uint requestFnMsg;
        uint requestShiftMsg;

        /// <summary>
        /// components is never assigned by InitializeComponent, so the null check keeps Dispose
        /// from touching it before the base form is disposed.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.MenuItem updateConfig;
        private System.Windows.Forms.MenuItem menu;
        private System.Windows.Forms.MenuItem about;
        private System.Windows.Forms.MenuItem exit;
        private System.Windows.Forms.ListView keysList;
        private System.Windows.Forms.ColumnHeader keysColumn;
        private System.Windows.Forms.ColumnHeader rulesColumn;
        private System.Windows.Forms.ContextMenu listContextMenu;
        private System.Windows.Forms.MenuItem addKey;
        private System.Windows.Forms.MenuItem menuItem5;
        private System.Windows.Forms.MenuItem removeAll;
        private System.Windows.Forms.ContextMenu keyContextMenu;
        private System.Windows.Forms.MenuItem editKey;
        private System.Windows.Forms.MenuItem menuItem3;
        private System.Windows.Forms.MenuItem removeKey;
        private System.Windows.Forms.MenuItem addNewKey;
        private System.Windows.Forms.MenuItem removeAllKeysBtn;
        private System.Windows.Forms.MenuItem menuItem7;
        private System.Windows.Forms.MenuItem btnSettings;
        private System.Windows.Forms.MenuItem btnWindowExceptions;
        private System.Windows.Forms.MenuItem menuItem4;
        private System.Windows.Forms.MenuItem menuItem6;
        private System.Windows.Forms.MenuItem menuConfig;
        private System.Windows.Forms.MenuItem btnLoad;
        private System.Windows.Forms.MenuItem btnSave;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.updateConfig = new System.Windows.Forms.MenuItem();
            this.menu = new System.Windows.Forms.MenuItem();
            this.addNewKey = new System.Windows.Forms.MenuItem();
            this.removeAllKeysBtn = new System.Windows.Forms.MenuItem();
            this.menuItem7 = new System.Windows.Forms.MenuItem();
            this.btnWindowExceptions = new System.Windows.Forms.MenuItem();
            this.menuConfig = new System.Windows.Forms.MenuItem();
            this.btnLoad = new System.Windows.Forms.MenuItem();
            this.btnSave = new System.Windows.Forms.MenuItem();
            this.btnSettings = new System.Windows.Forms.MenuItem();
            this.menuItem4 = new System.Windows.Forms.MenuItem();
            this.about = new System.Windows.Forms.MenuItem();
            this.menuItem6 = new System.Windows.Forms.MenuItem();
            this.exit = new System.Windows.Forms.MenuItem();
            this.keysList = new System.Windows.Forms.ListView();
            this.keysColumn = new System.Windows.Forms.ColumnHeader();
            this.rulesColumn = new System.Windows.Forms.ColumnHeader();
            this.listContextMenu = new System.Windows.Forms.ContextMenu();
            this.addKey = new System.Windows.Forms.MenuItem();
            this.menuItem5 = new System.Windows.Forms.MenuItem();
            this.removeAll = new System.Windows.Forms.MenuItem();
            this.keyContextMenu = new System.Windows.Forms.ContextMenu();
            this.editKey = new System.Windows.Forms.MenuItem();
            this.menuItem3 = new System.Windows.Forms.MenuItem();
            this.removeKey = new System.Windows.Forms.MenuItem();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.updateConfig);
            this.mainMenu1.MenuItems.Add(this.menu);
            // 
            // updateConfig
            // 
            resources.ApplyResources(this.updateConfig, "updateConfig");
            this.updateConfig.Click += new System.EventHandler(this.updateConfig_Click);
            // 
            // menu
            // 
            this.menu.MenuItems.Add(this.addNewKey);
            this.menu.MenuItems.Add(this.removeAllKeysBtn);
            this.menu.MenuItems.Add(this.menuItem7);
            this.menu.MenuItems.Add(this.btnWindowExceptions);
            this.menu.MenuItems.Add(this.menuConfig);
            this.menu.MenuItems.Add(this.btnSettings);
            this.menu.MenuItems.Add(this.menuItem4);
            this.menu.MenuItems.Add(this.about);
            this.menu.MenuItems.Add(this.menuItem6);
            this.menu.MenuItems.Add(this.exit);
            resources.ApplyResources(this.menu, "menu");
            // 
            // addNewKey
            // 
            resources.ApplyResources(this.addNewKey, "addNewKey");
            this.addNewKey.Click += new System.EventHandler(this.addKey_Click);
            // 
            // removeAllKeysBtn
            // 
            resources.ApplyResources(this.removeAllKeysBtn, "removeAllKeysBtn");
            this.removeAllKeysBtn.Click += new System.EventHandler(this.removeAll_Click);
            // 
            // menuItem7
            // 
            resources.ApplyResources(this.menuItem7, "menuItem7");
            // 
            // btnWindowExceptions
            // 
            resources.ApplyResources(this.btnWindowExceptions, "btnWindowExceptions");
            this.btnWindowExceptions.Click += new System.EventHandler(this.btnWindowExceptions_Click);
            // 
            // menuConfig
            // 
            this.menuConfig.MenuItems.Add(this.btnLoad);
            this.menuConfig.MenuItems.Add(this.btnSave);
            resources.ApplyResources(this.menuConfig, "menuConfig");
            // 
            // btnLoad
            // 
            resources.ApplyResources(this.btnLoad, "btnLoad");
            this.btnLoad.Click += new System.EventHandler(this.btnLoad_Click);
            // 
            // btnSave
            // 
            resources.ApplyResources(this.btnSave, "btnSave");
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnSettings
            // 
            resources.ApplyResources(this.btnSettings, "btnSettings");
            this.btnSettings.Click += new System.EventHandler(this.btnSettings_Click);
            // 
            // menuItem4
            // 
            resources.ApplyResources(this.menuItem4, "menuItem4");
            // 
            // about
            // 
            resources.ApplyResources(this.about, "about");
            this.about.Click += new System.EventHandler(this.about_Click);
            // 
            // menuItem6
            // 
            resources.ApplyResources(this.menuItem6, "menuItem6");
            // 
            // exit
            // 
            resources.ApplyResources(this.exit, "exit");
            this.exit.Click += new System.EventHandler(this.exit_Click);
            // 
            // keysList
            // 
            this.keysList.CheckBoxes = true;
            this.keysList.Columns.Add(this.keysColumn);
            this.keysList.Columns.Add(this.rulesColumn);
            this.keysList.ContextMenu = this.listContextMenu;
            resources.ApplyResources(this.keysList, "keysList");
            this.keysList.FullRowSelect = true;
            this.keysList.Name = "keysList";
            this.keysList.View = System.Windows.Forms.View.Details;
            this.keysList.SelectedIndexChanged += new System.EventHandler(this.keysList_SelectedIndexChanged);
            this.keysList.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.keysList_ItemCheck);
            // 
            // keysColumn
            // 
            resources.ApplyResources(this.keysColumn, "keysColumn");
            // 
            // rulesColumn
            // 
            resources.ApplyResources(this.rulesColumn, "rulesColumn");
            // 
            // listContextMenu
            // 
            this.listContextMenu.MenuItems.Add(this.addKey);
            this.listContextMenu.MenuItems.Add(this.menuItem5);
            this.listContextMenu.MenuItems.Add(this.removeAll);
            // 
            // addKey
            // 
            resources.ApplyResources(this.addKey, "addKey");
            this.addKey.Click += new System.EventHandler(this.addKey_Click);
            // 
            // menuItem5
            // 
            resources.ApplyResources(this.menuItem5, "menuItem5");
            // 
            // removeAll
            // 
            resources.ApplyResources(this.removeAll, "removeAll");
            this.removeAll.Click += new System.EventHandler(this.removeAll_Click);
            // 
            // keyContextMenu
            // 
            this.keyContextMenu.MenuItems.Add(this.editKey);
            this.keyContextMenu.MenuItems.Add(this.menuItem3);
            this.keyContextMenu.MenuItems.Add(this.removeKey);
            // 
            // editKey
            // 
            resources.ApplyResources(this.editKey, "editKey");
            this.editKey.Click += new System.EventHandler(this.editKey_Click);
            // 
            // menuItem3
            // 
            resources.ApplyResources(this.menuItem3, "menuItem3");
            // 
            // removeKey
            // 
            resources.ApplyResources(this.removeKey, "removeKey");
            this.removeKey.Click += new System.EventHandler(this.removeKey_Click);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(192F, 192F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.keysList);
            this.Menu = this.mainMenu1;
            this.Name = "MainForm";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// InitializeComponent must run first, because the localized texts below overwrite the
        /// resource texts it applies and LoadSettings ends in FillList, which fills keysList.
        /// </summary>
        public MainForm()
        {
            InitializeComponent();

            // Each visible string is fetched from Localization by key. The add and remove-all keys
            // are read twice because the main menu and the empty-list context menu have separate
            // items with the same text.
            keysColumn.Text = Localization.GetString("MainForm_ListRowKeys");
            rulesColumn.Text = Localization.GetString("MainForm_ListRowRules");
 
            updateConfig.Text = Localization.GetString("MainForm_UpdateConfig");
            menu.Text = Localization.GetString("MainForm_Menu");
            addNewKey.Text = Localization.GetString("MainForm_MenuAddKey");
            removeAllKeysBtn.Text = Localization.GetString("MainForm_MenuRemoveAll");
            btnWindowExceptions.Text = Localization.GetString("MainForm_MenuExceptions");
            menuConfig.Text = Localization.GetString("MainForm_MenuConfig");
            btnSettings.Text = Localization.GetString("MainForm_MenuSettings");
            about.Text = Localization.GetString("MainForm_MenuAbout");
            exit.Text = Localization.GetString("MainForm_MenuExit");

            addKey.Text = Localization.GetString("MainForm_MenuAddKey");
            removeAll.Text = Localization.GetString("MainForm_MenuRemoveAll");

            editKey.Text = Localization.GetString("MainForm_KeyMenuEdit");
            removeKey.Text = Localization.GetString("MainForm_KeyMenuRemove");

            btnLoad.Text = Localization.GetString("MainForm_MenuConfigLoad");
            btnSave.Text = Localization.GetString("MainForm_MenuConfigSave");

            Text = Localization.GetString("MainForm_Title");

            // Registered before the form loads, since MainForm_Load sends the FN, Shift and
            // key-name requests with these ids.
            updateSettingsMsg = WinSDK.RegisterWindowMessage("_KBD_CNTRL_SETTINGS_CHANGED_MESSAGE_");
            requestKeyNamesMsg = WinSDK.RegisterWindowMessage("_KBD_CNTRL_REQUEST_KEY_NAMES_");
            requestFnMsg = WinSDK.RegisterWindowMessage("_KBD_CNTRL_GET_FN_KEY_CODE_");
            requestShiftMsg = WinSDK.RegisterWindowMessage("_KBD_CNTRL_GET_SHIFT_KEY_CODE_");

            // Reads the saved configuration and fills the list, so the form opens showing what the
            // registry holds.
            LoadSettings();
        }

        void exit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        void about_Click(object sender, EventArgs e)
        {
            AboutForm dlg = new AboutForm();
            dlg.ShowDialog();
            GC.Collect();
        }

        /// <summary>
        /// Writes the current configuration to the registry and tells the keyboard control window
        /// to reload it. If the settings-changed message could not be registered, nothing happens
        /// at all, not even the save.
        /// </summary>
        void updateConfig_Click(object sender, EventArgs e)
        {
            if( updateSettingsMsg != 0 )
            {
                // Saved before the message is sent, so the window finds the new values when it
                // handles it; SendMessage waits until the message has been handled.
                bool saved = SaveSettings();

                IntPtr wnd = WinSDK.FindWindow(WinSDK.KbdCntrlWndClass, null);
                // With no driver window the save still happens and its outcome is still shown. The
                // driver only picks up the change when it next reads the registry.
                if( wnd != IntPtr.Zero )
                    WinSDK.SendMessage(wnd, updateSettingsMsg, 0, 0);
                // The result shown reflects only the registry write and does not depend on whether
                // the window was found.
                MessageBox.Show(Localization.GetString(saved ? "Msg_ConfigUpdateSuccess" : "Msg_ConfigUpdateError"), Localization.GetString("MainForm_Title"), MessageBoxButtons.OK, saved ? MessageBoxIcon.Asterisk : MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// Copies a checkbox toggle into the tagged KeyData's Active flag. e.NewValue is used
        /// because the item's Checked state has not changed yet when ItemCheck is raised.
        /// </summary>
        private void keysList_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            ListViewItem item = keysList.Items[e.Index];
            KeyData kd = item.Tag as KeyData;
            kd.Active = (e.NewValue == CheckState.Checked);
        }

        private void removeAll_Click(object sender, EventArgs e)
        {
            RemoveAllKeys();
        }

        private void addKey_Click(object sender, EventArgs e)
        {
            AddKey();
        }

        /// <summary>
        /// Removes only the first selected row, after a Yes/No prompt that defaults to No. The row
        /// and its KeyData are removed together, so row indexes and keyDataList indexes stay
        /// aligned.
        /// </summary>
        private void removeKey_Click(object sender, EventArgs e)
        {
            if( keysList.SelectedIndices.Count == 0 )
                return;
            ListViewItem item = keysList.Items[keysList.SelectedIndices[0]];
            KeyData kd = item.Tag as KeyData;
            // The prompt ends with the key's display name on its own line.
            string strMessage = Localization.GetString("Msg_RemoveKey") + "\r\n" + kd.Name;
            if( MessageBox.Show(strMessage, Localization.GetString("MainForm_Title"), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes )
            {
                keysList.Items.Remove(item);
                keyDataList.Remove(kd);
            }
        }

        /// <summary>
        /// Learns a key from the user and then opens the editor for it. The keyboard control window
        /// must exist before learning starts; without it the user is told and nothing changes.
        /// </summary>
        private void AddKey()
        {
            IntPtr wnd = WinSDK.FindWindow(WinSDK.KbdCntrlWndClass, null);
            if( wnd == IntPtr.Zero )
            {
                MessageBox.Show(Localization.GetString("Msg_DriverNotFound") + "\r\n" + Localization.GetString("Msg_UnableToStartLearn"), Localization.GetString("MainForm_Title"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                return;
            }

            // -1 marks that no key was learned. It stays -1 when the learn dialog returns anything
            // but OK, and the rest of the method is then skipped.
            int keyCode = -1;
            ModifierType modifier = ModifierType.None;

            KeyLearnForm lrnKeyForm = new KeyLearnForm();
            if( lrnKeyForm.ShowDialog() == DialogResult.OK )
            {
                keyCode = lrnKeyForm.KeyCode;
                modifier = lrnKeyForm.Modifier;
            }
            lrnKeyForm.Dispose();
            WinSDK.SetForegroundWindow(this.Handle);
            GC.Collect();
            if( keyCode != -1 )
            {
                // Looks for a row with the same key code and modifier. For example, learning code
                // 57 with FN when a row FN+57 exists opens that row for editing, while 57 with no
                // modifier is a different binding and adds a new row.
                ListViewItem existingItem = null;
                KeyData kdtmp;
                foreach( ListViewItem item in keysList.Items )
                {
                    kdtmp = item.Tag as KeyData;
                    if( kdtmp.KeyCode == keyCode && kdtmp.Modifier == modifier )
                    {
                        existingItem = item;
                        break;
                    }
                }

                bool addNew = (existingItem == null);
                KeyData kd = null;
                if( addNew )
                {
                    // A new binding starts active with one catch-all rule named "*", the same
                    // first rule that LoadSettings and btnLoad_Click make sure every key has.
                    kd = new KeyData(keyCode, modifier);
                    kd.Windows.Add(new WindowKeyDefinition("*"));
                    kd.Active = true;
                }
                else
                {
                    // An existing binding is edited through Copy(), and the stored KeyData is
                    // replaced only on OK, so cancelling the editor leaves it in place.
                    kd = (existingItem.Tag as KeyData).Copy();
                }

                KeyEditForm dlg = new KeyEditForm(kd);
                if( dlg.ShowDialog() == DialogResult.OK)
                {
                    if( addNew )
                    {
                        // New rows get a second subitem because UpdateItem writes the rule count
                        // into SubItems[1]. The KeyData is appended to keyDataList at the same
                        // time, so the new row's index equals its list index.
                        existingItem = keysList.Items.Add(new ListViewItem(kd.Name));
                        existingItem.SubItems.Add(new ListViewItem.ListViewSubItem());
                        keyDataList.Add(kd);
                    }
                    else
                    {
                        // Replaces the entry at the row's Index, which relies on rows and
                        // keyDataList being in the same order.
                        keyDataList[existingItem.Index] = kd;
                    }
                    // The Tag is set before UpdateItem, because UpdateItem and the ItemCheck
                    // handler both read the KeyData from it.
                    existingItem.Tag = kd;
                    UpdateItem(existingItem);
                    existingItem.Selected = true;
                    existingItem.Focused = true;
                }
                dlg.Dispose();
                WinSDK.SetForegroundWindow(this.Handle);
            }
        }

        /// <summary>
        /// Does nothing, not even prompt, when the list is empty. Otherwise it asks with No as the
        /// default and clears rows and data together.
        /// </summary>
        private void RemoveAllKeys()
        {
            if( keyDataList.Count == 0)
                return;
            if( MessageBox.Show(Localization.GetString("Msg_RemoveAllKeys"), Localization.GetString("MainForm_Title"), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes )
            {
                keysList.Items.Clear();
                keyDataList.Clear();
            }
        }

        /// <summary>
        /// Edits the first selected row through a copy. Only on OK is the copy stored, in both the
        /// Tag and keyDataList at the same index, and the row refreshed.
        /// </summary>
        private void editKey_Click(object sender, EventArgs e)
        {
            if( keysList.SelectedIndices.Count == 0 )
                return;
            ListViewItem existingItem = keysList.Items[keysList.SelectedIndices[0]];
            KeyData kd = (existingItem.Tag as KeyData).Copy();
            KeyEditForm dlg = new KeyEditForm(kd);
            if( dlg.ShowDialog() == DialogResult.OK )
            {
                existingItem.Tag = kd;
                keyDataList[existingItem.Index] = kd;
                UpdateItem(existingItem);
            }
            dlg.Dispose();
            WinSDK.SetForegroundWindow(this.Handle);
        }

        /// <summary>
        /// Swaps keysList.ContextMenu: the per-key menu (edit, remove) while a row is selected, and
        /// the add/remove-all menu otherwise.
        /// </summary>
        private void keysList_SelectedIndexChanged(object sender, EventArgs e)
        {
            if( keysList.SelectedIndices.Count == 0 )
                keysList.ContextMenu = listContextMenu;
            else
                keysList.ContextMenu = keyContextMenu;
        }

        /// <summary>
        /// Redraws a row from its tagged KeyData: the name, the rule count in the second column,
        /// and the checkbox. For example, a binding holding only the "*" rule shows 1. The row must
        /// already have two subitems.
        /// </summary>
        private void UpdateItem( ListViewItem item )
        {
            KeyData kd = item.Tag as KeyData;
            item.Text = kd.Name;
            item.SubItems[1].Text = kd.Windows.Count.ToString();
            item.Checked = kd.Active;
        }

        /// <summary>
        /// Rebuilds keyDataList and settings from HKEY_LOCAL_MACHINE\Software\KeyboardConfig, then
        /// refreshes the list. Every level has its own try, so a part that cannot be read is
        /// skipped and the rest still loads.
        /// </summary>
        private void LoadSettings()
        {
            keyDataList.Clear();

            Microsoft.Win32.RegistryKey appKey = null;
            try 
            {
                appKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software\\KeyboardConfig");
                if( appKey != null ) 
                {
                    // settings is replaced only when the application key exists. Each value falls
                    // back to the default of the fresh Settings object when it is missing.
                    settings = new Settings();
                    settings.KeyPressTimeout = (int)appKey.GetValue("KeyPressTimeout", settings.KeyPressTimeout);
                    settings.DoubleClickTimeout = (int)appKey.GetValue("DoubleClickTimeout", settings.DoubleClickTimeout );
                    settings.VibrateOnKeyPress = RegGetBool(appKey, "VibrateOnKeyPress", settings.VibrateOnKeyPress);
                    settings.VibrateOnAction = RegGetBool(appKey, "VibrateOnAction", settings.VibrateOnAction);
                    settings.ProcessOnLock = RegGetBool(appKey, "ProcessOnLock", settings.ProcessOnLock);

                    Microsoft.Win32.RegistryKey exceptionsKey = null;
                    try
                    {
                        // Exceptions are stored as value names under these subkeys, with the data
                        // unused, matching how SaveSettings writes them; each subkey's value names
                        // become one list.
                        exceptionsKey = appKey.OpenSubKey("WindowExceptions\\Class");
                        if( exceptionsKey != null )
                        {
                            settings.WindowClassExceptions.AddRange(exceptionsKey.GetValueNames());
                        }
                    }
                    catch( Exception exc )
                    { 
                    }
                    finally
                    {
                        if( exceptionsKey != null )
                            exceptionsKey.Close();
                    }
                    try
                    {
                        exceptionsKey = appKey.OpenSubKey("WindowExceptions\\Text");
                        if( exceptionsKey != null )
                        {
                            settings.WindowTextExceptions.AddRange(exceptionsKey.GetValueNames());
                        }
                    }
                    catch( Exception exc )
                    { 
                    }
                    finally
                    {
                        if( exceptionsKey != null )
                            exceptionsKey.Close();
                    }
                    try
                    {
                        exceptionsKey = appKey.OpenSubKey("WindowExceptions\\Process");
                        if( exceptionsKey != null )
                        {
                            settings.ProcessExceptions.AddRange(exceptionsKey.GetValueNames());
                        }
                    }
                    catch( Exception exc )
                    { 
                    }
                    finally
                    {
                        if( exceptionsKey != null )
                            exceptionsKey.Close();
                    }

                    Microsoft.Win32.RegistryKey keysKey = null;
                    try
                    {
                        // Each subkey of Keys is one binding, named by its key code with an
                        // optional modifier prefix, as SaveSettings builds it. When Keys is
                        // absent, GetSubKeyNames throws, the catch below ends the loop, and no
                        // bindings load.
                        keysKey = appKey.OpenSubKey("Keys");
                        string[] arrKeyIDs = keysKey.GetSubKeyNames();
                        int id;
                        ModifierType modifier;
                        foreach( string strKeyID in arrKeyIDs )
                        {
                            // id stays -1 when the name cannot be parsed, and that binding is then
                            // skipped.
                            id = -1;
                            modifier = ModifierType.None;

                            try
                            {
                                // Examples: "FN+57" gives FN and 57; "shift+12" gives Shift and
                                // 12, since the prefix is compared in lower case; "42" gives no
                                // modifier and 42; "Alt+3" throws on the unknown prefix, so id
                                // stays -1.
                                int iPos = strKeyID.IndexOf('+');
                                if( iPos != -1 )
                                {
                                    String strModifier = strKeyID.Substring(0, iPos);
                                    String strCode = strKeyID.Substring(iPos + 1);
                                    switch( strModifier.ToLower() ) 
                                    {
                                        case "fn":
                                            modifier = ModifierType.FN;
                                            break;
                                        case "shift":
                                            modifier = ModifierType.Shift;
                                            break;
                                        default:
                                            throw new System.ArgumentException();
                                    }
                                    id = int.Parse(strCode);
                                }
                                else
                                {
                                    id = int.Parse(strKeyID.Trim());
                                }
                            }
                            catch( Exception exc )
                            {
                            }

                            if( id != -1 )
                            {
                                Microsoft.Win32.RegistryKey keyKey = null;
                                try
                                {
                                    keyKey = keysKey.OpenSubKey(strKeyID);
                                    KeyData kd = new KeyData(id, modifier);
                                    // A binding without an Active value loads as inactive.
                                    kd.Active = RegGetBool(keyKey, "Active", false);
                                    string[] arrRuleKeys = keyKey.GetSubKeyNames();
                                    // Search for an always execute rule
                                    int clmIdx = Array.IndexOf(arrRuleKeys, "*");
                                    // With no "*" subkey, a default "*" rule is added here, ahead
                                    // of any other rule, since kd.Windows is still empty. If "*"
                                    // sits elsewhere, it is swapped to the front of the name array
                                    // so it loads first; for example ["A","*","B"] becomes
                                    // ["*","A","B"].
                                    if( clmIdx == -1 )
                                        kd.Windows.Add(new WindowKeyDefinition("*"));
                                    else if( clmIdx != 0 )
                                    {
                                        String strTmp = arrRuleKeys[0];
                                        arrRuleKeys[0] = "*";
                                        arrRuleKeys[clmIdx] = strTmp;
                                    }
                                    foreach( string strRuleKey in arrRuleKeys )
                                    {
                                        Microsoft.Win32.RegistryKey rulekey = null;
                                        try
                                        {
                                            // WindowText and MatchType have no default. A rule
                                            // without MatchType fails the unboxing cast, the catch
                                            // below drops that rule, and the key keeps its other
                                            // rules.
                                            rulekey = keyKey.OpenSubKey(strRuleKey);
                                            WindowKeyDefinition wnd = new WindowKeyDefinition(strRuleKey);
                                            wnd.Text = (String)rulekey.GetValue("WindowText");
                                            int matchType = (int)rulekey.GetValue("MatchType");
                                            wnd.MatchType = (WindowKeyDefinition.WindowMatchType)matchType;
                                            wnd.ProcessKey = RegGetBool(rulekey, "ProcessKey", false);
                                            // A missing KeyMode reads as 0 cast to the enum.
                                            int keyMode = (int)rulekey.GetValue("KeyMode", 0);
                                            wnd.KeyMode = (WindowKeyDefinition.KeyProcessMode) keyMode;
                                            
                                            Microsoft.Win32.RegistryKey tmpKey = null;
                                            try
                                            {
                                                // The mapping action is stored without an ActionType
                                                // value, because SaveAction writes it with saveType
                                                // false, so the type is passed here as
                                                // EmulateKeyPress. Repeat and RepeatInterval keep
                                                // the rule's defaults when absent.
                                                tmpKey = rulekey.OpenSubKey("KeyMapping");
                                                if( tmpKey != null )
                                                {
                                                    wnd.KeyMapping.Repeat = RegGetBool(tmpKey, "Repeat", wnd.KeyMapping.Repeat);
                                                    wnd.KeyMapping.RepeatInterval = (int)tmpKey.GetValue("RepeatInterval", wnd.KeyMapping.RepeatInterval);
                                                }
                                                wnd.KeyMapping.Action = (EmulateKeyPressAction)LoadAction(tmpKey, ActionInfo.ActionType.EmulateKeyPress);
                                            }
                                            catch( Exception e )
                                            {
                                            }
                                            finally
                                            {
                                                if( tmpKey != null )
                                                    tmpKey.Close();
                                            }

                                            // One sequence is stored per entry of
                                            // KeyData.EventTypes, by index, even when the event
                                            // subkey is missing or unreadable, so every slot of
                                            // wnd.Events ends up holding a sequence, possibly
                                            // empty.
                                            for( int n = 0; n < KeyData.EventTypes.Length; n++ )
                                            {
                                                Microsoft.Win32.RegistryKey eventKey = null;
                                                ActionsSequence seq = new ActionsSequence();

                                                try
                                                {
                                                    eventKey = rulekey.OpenSubKey(KeyData.EventTypes[n]);
                                                    seq.RepeatInterval = (int)eventKey.GetValue("RepeatInterval", seq.RepeatInterval);
                                                    seq.Repeat = RegGetBool(eventKey, "Repeat", seq.Repeat);

                                                    // Action subkeys are named by 1-based position. They
                                                    // are parsed to numbers and sorted, so names "1",
                                                    // "10", "2" load in the order 1, 2, 10 rather than
                                                    // string order; names that are not numbers are
                                                    // dropped.
                                                    List<String> subKeysList = new List<string>(eventKey.GetSubKeyNames());
                                                    List<int> subKeysIntList = new List<int>();
                                                    foreach (string subKey in subKeysList)
                                                    {
                                                        try
                                                        {
                                                            subKeysIntList.Add(int.Parse(subKey));
                                                        }
                                                        catch (Exception)
                                                        {}
                                                    }
                                                    subKeysIntList.Sort();

                                                    foreach( int actIdx in subKeysIntList )
                                                    {
                                                        Microsoft.Win32.RegistryKey actKey = null;
                                                        try
                                                        {
                                                            actKey = eventKey.OpenSubKey(actIdx.ToString());
                                                            if( actKey != null )
                                                            {
                                                                // The action type comes from the subkey's ActionType
                                                                // value. A type with no case gives null, and that
                                                                // action is left out.
                                                                ActionInfo act = LoadAction(actKey, ActionInfo.ActionType.None);
                                                                if (act != null)
                                                                    seq.Sequence.Add(act);
                                                            }
                                                        }
                                                        catch( Exception e )
                                                        {
                                                        }
                                                        finally
                                                        {
                                                            if( actKey != null )
                                                                actKey.Close();
                                                        }
                                                    }
                                                }
                                                catch( Exception e )
                                                {
                                                }
                                                finally
                                                {
                                                    if( eventKey != null )
                                                        eventKey.Close();
                                                }
                                                wnd.Events[n] = seq;
                                            }

                                            kd.Windows.Add(wnd);
                                        }
                                        catch( Exception e )
                                        {
                                        }
                                        finally
                                        {
                                            if( rulekey != null )
                                                rulekey.Close();
                                        }
                                    }
                                    // Added only if opening the key and reading Active and its
                                    // rule names did not throw; a failure inside a single rule
                                    // drops only that rule.
                                    keyDataList.Add(kd);
                                }
                                catch( Exception e ) {}
                                finally
                                {
                                    if( keyKey != null )
                                        keyKey.Close();
                                }
                            }
                        }

                    }
                    catch( Exception e )
                    {
                    }
                    finally
                    {
                        if( keysKey != null )
                            keysKey.Close();
                    }

                }
            } 
            catch( Exception e )
            {
            }
            finally 
            {
                if( appKey != null )
                    appKey.Close();
            }

            // Runs after all reading, including when the application key is missing; in that case
            // the list shows empty, since keyDataList was cleared at the start.
            FillList();
        }

        /// <summary>
        /// Builds one action from a registry key. With type None the type is read from the key's
        /// ActionType value; the KeyMapping load passes EmulateKeyPress instead, because that key
        /// has no ActionType. A type with no case gives null, and a created action gets the type
        /// that was used.
        /// </summary>
        private ActionInfo LoadAction(Microsoft.Win32.RegistryKey key, ActionInfo.ActionType type)
        {
            ActionInfo act = null;

            if( type == ActionInfo.ActionType.None )
                type = (ActionInfo.ActionType)key.GetValue("ActionType");
            switch( type )
            {
                case ActionInfo.ActionType.RunProgram:
                    act = new RunProgramAction();
                    (act as RunProgramAction).Path = (String)key.GetValue("Path", "");
                    (act as RunProgramAction).Argument = (String)key.GetValue("Argument", "");
                    break;
                case ActionInfo.ActionType.EmulateKeyPress:
                    act = new EmulateKeyPressAction();
                    (act as EmulateKeyPressAction).KeyCode = (int)key.GetValue("KeyCode");
                    (act as EmulateKeyPressAction).SendTarget = (EmulateKeyPressAction.Target)key.GetValue("Target");
                    (act as EmulateKeyPressAction).Ctrl = RegGetBool(key, "Ctrl", false);
                    (act as EmulateKeyPressAction).Shift = RegGetBool(key, "Shift", false);
                    (act as EmulateKeyPressAction).Alt = RegGetBool(key, "Alt", false);
                    (act as EmulateKeyPressAction).LWin = RegGetBool(key, "Win", false);
                    (act as EmulateKeyPressAction).RWin = RegGetBool(key, "RWin", false);
                    (act as EmulateKeyPressAction).Action = RegGetBool(key, "Action", false);
                    break;
                case ActionInfo.ActionType.SendText:
                    act = new SendTextAction();
                    // The two-character sequences backslash r and backslash n in the stored text
                    // are turned into a carriage return and a line feed.
                    String str = (String)key.GetValue("Text");
                    str = str.Replace("\\r", "\r");
                    str = str.Replace("\\n", "\n");
                    (act as SendTextAction).Text = str;
                    (act as SendTextAction).Method = (SendTextAction.SendMethod)key.GetValue("Method");
                    break;
                case ActionInfo.ActionType.SwitchToWindow:
                    act = new SwitchToWindowAction();
                    (act as SwitchToWindowAction).Text = (String)key.GetValue("Text", "");
                    (act as SwitchToWindowAction).Class = (String)key.GetValue("Class", "");
                    break;
                case ActionInfo.ActionType.CloseWindow:
                    act = new CloseWindowAction();
                    (act as CloseWindowAction).Minimize = RegGetBool(key, "Minimize", false);
                    break;
                case ActionInfo.ActionType.BTToggle:
                    act = new BTToggleAction();
                    (act as BTToggleAction).Discoverable = RegGetBool(key, "Discoverable", false);
                    break;
                case ActionInfo.ActionType.WIFIToggle:
                    // WIFIToggle and TerminateDataConnection actions carry no values here, so only
                    // the object is created.
                    act = new WIFIToggleAction();
                    break;
                case ActionInfo.ActionType.PowerManagement:
                    act = new PowerManagementAction();
                    (act as PowerManagementAction).PowerActionType = (PowerManagementAction.PowerType)key.GetValue("PowerType");
                    break;
                case ActionInfo.ActionType.ScreenRotation:
                    act = new ScreenRotationAction();
                    (act as ScreenRotationAction).RotationType = (ScreenRotationAction.ScreenRotationType)key.GetValue("RotationType");
                    (act as ScreenRotationAction).RotationAngle = (ScreenRotationAction.ScreenRotationAngle)key.GetValue("RotationAngle");
                    break;
                case ActionInfo.ActionType.TerminateDataConnection:
                    act = new TerminateDataConnectionAction();
                    break;
                case ActionInfo.ActionType.DefaultKeyAction:
                    act = new DefaultKeyBehaviourAction();
                    (act as DefaultKeyBehaviourAction).KeyCode = (int)key.GetValue("KeyCode", -1);
                    (act as DefaultKeyBehaviourAction).ExtendedEmulation = RegGetBool(key, "ExtendedEmulation", false);
                    break;
            }

            if( act != null )
                act.Type = type;

            return act;
        }

        /// <summary>
        /// Rebuilds all rows from keyDataList in order, which keeps row i paired with
        /// keyDataList[i]. Each row gets its second subitem and its Tag before UpdateItem reads
        /// them.
        /// </summary>
        private void FillList()
        {
            keysList.Items.Clear();
            foreach( KeyData kd in keyDataList )
            {
                ListViewItem item = keysList.Items.Add(new ListViewItem());
                item.SubItems.Add(new ListViewItem.ListViewSubItem());
                item.Tag = kd;
                UpdateItem(item);
            }
        }

        /// <summary>
        /// The whole tree is deleted first so that keys, rules and exceptions removed in the UI do
        /// not linger. The catch covers the first save, when the tree is absent. If the later
        /// writes fail, the old configuration is already gone. Returns false when any write
        /// failed.
        /// </summary>
        private bool SaveSettings()
        {
            bool saved = true;
            try 
            {
                // The path is under HKEY_LOCAL_MACHINE, so writing here needs rights to that hive.
                // A failure at any level skips that part, goes on with the rest and makes the
                // result false.
                Microsoft.Win32.Registry.LocalMachine.DeleteSubKeyTree("Software\\KeyboardConfig");
            }
            catch( Exception e )
            {
            }

            Microsoft.Win32.RegistryKey key = null;
            try 
            {
                key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey("Software\\KeyboardConfig");
                if( key != null ) 
                {
                    // Timeouts are written as integers and flags through RegSetBool, in the forms
                    // that LoadSettings reads back.
                    key.SetValue("KeyPressTimeout", settings.KeyPressTimeout);
                    key.SetValue("DoubleClickTimeout", settings.DoubleClickTimeout);
                    RegSetBool(key, "VibrateOnKeyPress", settings.VibrateOnKeyPress);
                    RegSetBool(key, "VibrateOnAction", settings.VibrateOnAction);
                    RegSetBool(key, "ProcessOnLock", settings.ProcessOnLock);

                    Microsoft.Win32.RegistryKey exceptionsKey = null;
                    try
                    {
                        // Each exception is written as a value name with empty data, and
                        // LoadSettings reads back only the value names. Equal entries collapse
                        // into one value, since SetValue on an existing name overwrites it.
                        exceptionsKey = key.CreateSubKey("WindowExceptions\\Class");
                        if( exceptionsKey != null )
                        {
                            foreach( string strExc in settings.WindowClassExceptions )
                            {
                                exceptionsKey.SetValue(strExc, "");
                            }
                        }
                    }
                    catch( Exception exc )
                    { 
                        saved = false;
                    }
                    finally
                    {
                        if( exceptionsKey != null )
                            exceptionsKey.Close();
                    }
                    try
                    {
                        exceptionsKey = key.CreateSubKey("WindowExceptions\\Text");
                        if( exceptionsKey != null )
                        {
                            foreach( string strExc in settings.WindowTextExceptions )
                            {
                                exceptionsKey.SetValue(strExc, "");
                            }
                        }
                    }
                    catch( Exception exc )
                    { 
                        saved = false;
                    }
                    finally
                    {
                        if( exceptionsKey != null )
                            exceptionsKey.Close();
                    }
                    try
                    {
                        exceptionsKey = key.CreateSubKey("WindowExceptions\\Process");
                        if( exceptionsKey != null )
                        {
                            foreach( string strExc in settings.ProcessExceptions )
                            {
                                exceptionsKey.SetValue(strExc, "");
                            }
                        }
                    }
                    catch( Exception exc )
                    { 
                        saved = false;
                    }
                    finally
                    {
                        if( exceptionsKey != null )
                            exceptionsKey.Close();
                    }

                    Microsoft.Win32.RegistryKey keysKey = null;
                    try
                    {
                        // Each binding's subkey name is its key code, with "FN+" or "Shift+" in
                        // front when a modifier is set; for example FN with code 57 gives "FN+57",
                        // which LoadSettings parses back case-insensitively.
                        keysKey = key.CreateSubKey("Keys");
                        foreach( KeyData kd in keyDataList )
                        {
                            Microsoft.Win32.RegistryKey keyKey = null;
                            try
                            {
                                string strID = "";
                                if( kd.Modifier != ModifierType.None )
                                {
                                    if( kd.Modifier == ModifierType.FN )
                                        strID = "FN+";
                                    else if( kd.Modifier == ModifierType.Shift )
                                        strID = "Shift+";
                                }
                                strID += kd.KeyCode.ToString();
                                keyKey = keysKey.CreateSubKey(strID);
                                if( keyKey != null )
                                {
                                    RegSetBool(keyKey, "Active", kd.Active);

                                    foreach( WindowKeyDefinition wnd in kd.Windows )
                                    {
                                        Microsoft.Win32.RegistryKey tmpKey = null;
                                        try
                                        {
                                            // The rule's subkey is named by its Name, so the
                                            // catch-all rule becomes a subkey named "*", which
                                            // LoadSettings looks for.
                                            tmpKey = keyKey.CreateSubKey(wnd.Name);

                                            RegSetBool(tmpKey, "ProcessKey", wnd.ProcessKey);
                                            tmpKey.SetValue("WindowText", wnd.Text);
                                            tmpKey.SetValue("MatchType", (int)wnd.MatchType);
                                            tmpKey.SetValue("KeyMode", (int)wnd.KeyMode);

                                            Microsoft.Win32.RegistryKey actKey = null;
                                            try
                                            {
                                                actKey = tmpKey.CreateSubKey("KeyMapping");
                                                if( actKey != null )
                                                {
                                                    RegSetBool(actKey, "Repeat", wnd.KeyMapping.Repeat);
                                                    actKey.SetValue("RepeatInterval", wnd.KeyMapping.RepeatInterval);
                                                    // saveType is false because the mapping action is
                                                    // always an emulate-key action, and LoadSettings
                                                    // supplies that type when it reads KeyMapping back.
                                                    SaveAction(wnd.KeyMapping.Action, actKey, false);
                                                }
                                            }
                                            catch( Exception e )
                                            {
                                                saved = false;
                                            }
                                            finally
                                            {
                                                if( actKey != null )
                                                    actKey.Close();
                                            }

                                            for( int n = 0; n < KeyData.EventTypes.Length; n++ )
                                            {
                                                Microsoft.Win32.RegistryKey eventsKey = null;
                                                try
                                                {
                                                    // The event subkey is created before the null check,
                                                    // so an event with no sequence still leaves an empty
                                                    // subkey; continue still runs the finally that
                                                    // closes it.
                                                    eventsKey = tmpKey.CreateSubKey(KeyData.EventTypes[n]);
                                                    if( wnd.Events[n] == null ) continue;
                                                    eventsKey.SetValue("RepeatInterval", wnd.Events[n].RepeatInterval);
                                                    RegSetBool(eventsKey, "Repeat", wnd.Events[n].Repeat);

                                                    for( int i = 0; i < wnd.Events[n].Sequence.Count; i++ )
                                                    {
                                                        Microsoft.Win32.RegistryKey idxKey = null;
                                                        try
                                                        {
                                                            // Actions are written under 1-based index subkeys,
                                                            // so a three-step sequence gives "1", "2", "3",
                                                            // which LoadSettings sorts numerically to rebuild
                                                            // the order. These get their ActionType because,
                                                            // unlike the mapping action, they can be of any
                                                            // type.
                                                            idxKey = eventsKey.CreateSubKey((i + 1).ToString());
                                                            if( idxKey != null )
                                                            {
                                                                ActionInfo act = wnd.Events[n].Sequence[i];
                                                                SaveAction(act, idxKey, true);
                                                            }
                                                        }
                                                        catch( Exception e )
                                                        {
                                                            saved = false;
                                                        }
                                                        finally
                                                        {
                                                            if( idxKey != null )
                                                                idxKey.Close();
                                                        }
                                                    }
                                                }
                                                catch( Exception e )
                                                {
                                                    saved = false;
                                                }
                                                finally
                                                {
                                                    if( eventsKey != null )
                                                        eventsKey.Close();
                                                }
                                            }
                                        }
                                        catch( Exception e )
                                        {
                                            saved = false;
                                        }
                                        finally
                                        {
                                            if( tmpKey != null )
                                                tmpKey.Close();
                                        }
                                    }
                                }
                            } 
                            catch( Exception e )
                            {
                                saved = false;
                            }
                            finally
                            {
                                if( keyKey != null )
                                    keyKey.Close();
                            }
                        }
                    }
                    catch( Exception e )
                    {
                        saved = false;
                    }
                    finally
                    {
                        if( keysKey != null )
                            keysKey.Close();
                    }
                }
            } 
            catch( Exception e )
            {
                saved = false;
            }
            finally 
            {
                if( key != null )
                    key.Close();
            }
            return saved;
        }

        /// <summary>
        /// Writes an action's fields as registry values; the value names and number types match
        /// what the registry LoadAction reads. ActionType is written only when saveType is true.
        /// Types with no case here, such as WIFIToggle and TerminateDataConnection, get no other
        /// values.
        /// </summary>
        private void SaveAction(ActionInfo act, Microsoft.Win32.RegistryKey actKey, bool saveType)
        {
            if( saveType )
                actKey.SetValue("ActionType", (int)act.Type);

            switch( act.Type )
            {
                case ActionInfo.ActionType.RunProgram:
                    RunProgramAction runAct = act as RunProgramAction;
                    actKey.SetValue("Path", runAct.Path);
                    actKey.SetValue("Argument", runAct.Argument);
                    break;
                case ActionInfo.ActionType.EmulateKeyPress:
                    EmulateKeyPressAction emuAct = act as EmulateKeyPressAction;
                    actKey.SetValue("KeyCode", emuAct.KeyCode);
                    actKey.SetValue("Target", (int)emuAct.SendTarget);
                    RegSetBool(actKey, "Ctrl", emuAct.Ctrl);
                    RegSetBool(actKey, "Shift", emuAct.Shift);
                    RegSetBool(actKey, "Alt", emuAct.Alt);
                    RegSetBool(actKey, "Win", emuAct.LWin);
                    RegSetBool(actKey, "RWin", emuAct.RWin);
                    RegSetBool(actKey, "Action", emuAct.Action);
                    break;
                case ActionInfo.ActionType.SendText:
                    SendTextAction sndAct = act as SendTextAction;
                    string strText = sndAct.Text;
                    // Backslash r, backslash n and backslash t sequences in the text are turned
                    // into the matching control characters before writing.
                    strText = strText.Replace("\\r", "\r");
                    strText = strText.Replace("\\n", "\n");
                    strText = strText.Replace("\\t", "\t");
                    actKey.SetValue("Text", strText);
                    actKey.SetValue("Method", (int)sndAct.Method);
                    break;
                case ActionInfo.ActionType.SwitchToWindow:
                    SwitchToWindowAction swAct = act as SwitchToWindowAction;
                    actKey.SetValue("Text", swAct.Text);
                    actKey.SetValue("Class", swAct.Class);
                    break;
                case ActionInfo.ActionType.CloseWindow:
                    CloseWindowAction clAct = act as CloseWindowAction;
                    RegSetBool(actKey, "Minimize", clAct.Minimize);
                    break;
                case ActionInfo.ActionType.BTToggle:
                    BTToggleAction btAct = act as BTToggleAction;
                    RegSetBool(actKey, "Discoverable", btAct.Discoverable);
                    break;
                case ActionInfo.ActionType.PowerManagement:
                    PowerManagementAction powAct = act as PowerManagementAction;
                    actKey.SetValue("PowerType", (int)powAct.PowerActionType);
                    break;
                case ActionInfo.ActionType.ScreenRotation:
                    ScreenRotationAction scrAct = act as ScreenRotationAction;
                    actKey.SetValue("RotationType", (int)scrAct.RotationType);
                    actKey.SetValue("RotationAngle", (int)scrAct.RotationAngle);
                    break;
                case ActionInfo.ActionType.DefaultKeyAction:
                    DefaultKeyBehaviourAction bhvAct = act as DefaultKeyBehaviourAction;
                    actKey.SetValue("KeyCode", bhvAct.KeyCode);
                    RegSetBool(actKey, "ExtendedEmulation", bhvAct.ExtendedEmulation);
                    break;
            }
        }

        /// <summary>
        /// Opens the settings dialog on the current settings object. The dialog result is not
        /// checked, and nothing reaches the registry until updateConfig_Click saves.
        /// </summary>
        private void btnSettings_Click(object sender, EventArgs e)
        {
            SettingsForm dlg = new SettingsForm(settings);
            dlg.ShowDialog();
        }

        /// <summary>
        /// Reads a DWORD flag where only the stored value 1 counts as true, so 0, 2 or any other
        /// number gives false. A null default counts as false, a missing value yields the default,
        /// and a value of another registry type fails the int cast.
        /// </summary>
        private bool RegGetBool(Microsoft.Win32.RegistryKey key, string valueName, bool? defaultValue)
        {
            int defval = (defaultValue == true) ? 1 : 0;
            int value = (int)key.GetValue(valueName, defval);
            return (value == 1);
        }

        /// <summary>
        /// Flags are stored as the integers 1 and 0, the form RegGetBool reads.
        /// </summary>
        private void RegSetBool(Microsoft.Win32.RegistryKey key, string valueName, bool value)
        {
            int intValue = value ? 1 : 0;
            key.SetValue(valueName, intValue);
        }

        /// <summary>
        /// Edits the exception lists held in settings; as with the settings dialog, the change is
        /// written only by a later save.
        /// </summary>
        private void btnWindowExceptions_Click(object sender, EventArgs e)
        {
            WindowExceptionsForm dlg = new WindowExceptionsForm(settings);
            dlg.ShowDialog();
            WinSDK.SetForegroundWindow(this.Handle);
        }

        /// <summary>
        /// Imports a configuration from an XML file the user picks. Everything is parsed into
        /// temporaries first, so an exception before settings is replaced shows the load-error
        /// message and leaves the current bindings and settings as they were. The import fills only
        /// the form; the registry changes when updateConfig_Click is used.
        /// </summary>
        private void btnLoad_Click(object sender, EventArgs e)
        {
            SelectFileDlg dlg = new SelectFileDlg();
            dlg.Filters.Add("*.xml");
            dlg.Text = Localization.GetString("Msg_SelectConfigFile");
            if( dlg.ShowDialog() != DialogResult.OK )
                return;
            try
            {
                // Load the document from the file.
                XmlDocument doc = new XmlDocument();
                // With no resolver, loading does not fetch external DTDs or entities that the file
                // refers to.
                doc.XmlResolver = null;
                doc.Load(dlg.Path);
                
                XmlNode trueDoc = doc.SelectSingleNode("Config");
                string entryVersion = GetValue(trueDoc, "Version");
                // The version is read as major.minor and packed as major*65536 + minor, the same
                // packing applied to the assembly version. A file at "1.2" gives 65538; an
                // application at 1.3 gives 65539 and accepts it, while a file at "2.0" gives
                // 131072 and is refused. A missing or one-part version throws and ends in the
                // load-error message.
                string[] versionDigits = entryVersion.Split('.');
                Version appVer = Assembly.GetExecutingAssembly().GetName().Version;
                int entryVer = (int.Parse(versionDigits[0])<<16) + int.Parse(versionDigits[1]);
                if( entryVer > (appVer.Major<<16) + appVer.Minor )
                {
                    MessageBox.Show(Localization.GetString("Msg_ConfigVersionMistmatch"), Localization.GetString("MainForm_Title"), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    return;
                }

                List<KeyData> tmpKds = new List<KeyData>();

                // Each Keys/Key element becomes one KeyData, collected in tmpKds rather than
                // keyDataList.
                XmlNodeList keyNodes = trueDoc.SelectNodes("Keys/Key");
                foreach( XmlNode keyNode in keyNodes )
                {
                    // KeyCode and Active are required: a missing or malformed value throws and
                    // fails the whole import.
                    int keyCode = int.Parse(GetValue(keyNode, "KeyCode"));
                    ModifierType modifier = ModifierType.None;
                    try
                    {
                        // Modifier is matched in lower case. The enum names FN and Shift that
                        // btnSave_Click writes map back here, and "true" also means FN. "None",
                        // any other text, or a missing element (whose null ToLower throws and is
                        // caught) give no modifier.
                        switch( GetValue(keyNode, "Modifier").ToLower() )
                        {
                            case "true":
                            case "fn":
                                modifier = ModifierType.FN;
                                break;
                            case "shift":
                                modifier = ModifierType.Shift;
                                break;
                        }
                    }
                    catch( Exception )
                    {		
                    }

                    KeyData kd = new KeyData(keyCode, modifier);
                    kd.Active = Boolean.Parse(GetValue(keyNode, "Active"));

                    XmlNodeList ruleNodes = keyNode.SelectNodes("Rules/Rule");
                    foreach( XmlNode ruleNode in ruleNodes )
                    {
                        // Name and ProcessKey are required as well; Boolean.Parse accepts only the
                        // texts true and false, in any letter case.
                        WindowKeyDefinition wnd = new WindowKeyDefinition(GetValue(ruleNode, "Name"));
                        wnd.ProcessKey = Boolean.Parse(GetValue(ruleNode, "ProcessKey"));
                        wnd.Text = GetValue(ruleNode, "WindowText");
                        try
                        {
                            // KeyMode is optional: unknown text or a missing element leaves the
                            // rule's default mode.
                            switch( GetValue(ruleNode, "KeyMode").ToLower() )
                            {
                                case "separateactions":
                                    wnd.KeyMode = WindowKeyDefinition.KeyProcessMode.SeparateActions;
                                    break;
                                case "keymapping":
                                    wnd.KeyMode = WindowKeyDefinition.KeyProcessMode.KeyMapping;
                                    break;
                            }
                        }
                        catch( Exception )
                        { }

                        
                        // MatchType has no local catch, so a rule without it ends the import
                        // through the outer catch; unknown text keeps the default match type.
                        switch( GetValue(ruleNode, "MatchType").ToLower() )
                        {
                            case "class":
                                wnd.MatchType = WindowKeyDefinition.WindowMatchType.Class;
                                break;
                            case "text":
                                wnd.MatchType = WindowKeyDefinition.WindowMatchType.Text;
                                break;
                            case "process":
                                wnd.MatchType = WindowKeyDefinition.WindowMatchType.Process;
                                break;
                        }

                        // A KeyMapping element holds the emulate-key fields that btnSave_Click
                        // writes without ActionType, so the type is passed in.
                        XmlNode mappingNode = ruleNode.SelectSingleNode("KeyMapping");
                        if (mappingNode != null)
                        {
                            wnd.KeyMapping.Action = (EmulateKeyPressAction)LoadAction(mappingNode, ActionInfo.ActionType.EmulateKeyPress);
                            wnd.KeyMapping.Repeat = bool.Parse(GetValue(mappingNode, "Repeat"));
                            wnd.KeyMapping.RepeatInterval = int.Parse(GetValue(mappingNode, "RepeatInterval"));
                        }
                        else
                        {
                            // Compatibility with the older format
                            try{
                            // That layout kept the mapping directly on the rule as KeyMapCode,
                            // RepeatKey and KeyRepeatInterval. They are applied in that order into
                            // wnd.KeyMapping, and a missing one stops the rest without failing the
                            // import.
                            wnd.KeyMapping.Action.KeyCode = int.Parse(GetValue(ruleNode, "KeyMapCode"));
                            wnd.KeyMapping.Repeat = Boolean.Parse(GetValue(ruleNode, "RepeatKey"));
                            wnd.KeyMapping.RepeatInterval = int.Parse(GetValue(ruleNode, "KeyRepeatInterval"));
                            } catch (Exception)
                            {}
                        }

                        for( int i = 0; i < KeyData.EventTypes.Length; i++ )
                        {
                            // Each event is looked up by its name in KeyData.EventTypes; an absent
                            // element leaves that slot of wnd.Events as the rule created it.
                            XmlNode actionNode = ruleNode.SelectSingleNode(KeyData.EventTypes[i]);
                            if( actionNode != null )
                            {
                                ActionsSequence seq = new ActionsSequence();
                                try
                                {
                                    // Repeat and RepeatInterval are optional; if Repeat fails,
                                    // RepeatInterval is not read either, because both share one
                                    // try.
                                    seq.Repeat = Boolean.Parse(GetValue(actionNode, "Repeat"));
                                    seq.RepeatInterval = int.Parse(GetValue(actionNode, "RepeatInterval"));
                                }
                                catch (Exception)
                                {}

                                XmlNodeList actNodes = actionNode.SelectNodes("Action");
                                // Each Action child gives one action, in document order. Without
                                // any, the event element itself is read as a single action, for
                                // files where the action fields sit directly under the event.
                                if (actNodes.Count != 0)
                                {
                                    foreach( XmlNode actNode in actNodes )
                                    {
                                        ActionInfo act = LoadAction(actNode, ActionInfo.ActionType.None);
                                        if (act != null)
                                            seq.Sequence.Add(act);
                                    }
                                }
                                else
                                {
                                    ActionInfo act = LoadAction(actionNode, ActionInfo.ActionType.None);
                                    if (act != null)
                                        seq.Sequence.Add(act);
                                }

                                wnd.Events[i] = seq;
                            }
                        }

                        kd.Windows.Add(wnd);
                    }

                    // The "*" rule must exist and come first, the same as in the registry load. It
                    // is added first when absent and swapped to index 0 when it sits elsewhere. The
                    // order of the other rules changes only by that swap.
                    int idx = -1;
                    for (int n = 0; n < kd.Windows.Count; n ++)
                        if (kd.Windows[n].Name == "*")
                        {
                            idx = n;
                            break;
                        }

                    if (idx == -1)
                        kd.Windows.Insert(0, new WindowKeyDefinition("*"));
                    else if (idx != 0)
                    {
                        WindowKeyDefinition tmpWnd = kd.Windows[0];
                        kd.Windows[0] = kd.Windows[idx];
                        kd.Windows[idx] = tmpWnd;
                    }

                    tmpKds.Add(kd);
                }

                // Exceptions are collected from all matching elements under any WindowExceptions
                // element, since btnSave_Click writes a separate WindowExceptions element for each
                // of the three kinds.
                List<string> classExceptions = new List<string>();
                List<string> textExceptions = new List<string>();
                List<string> procExceptions = new List<string>();

                {
                    XmlNodeList exceptions = trueDoc.SelectNodes("WindowExceptions/Class");
                    foreach( XmlNode exception in exceptions )
                    {
                        classExceptions.Add(exception.InnerText);
                    }
                }
                {
                    XmlNodeList exceptions = trueDoc.SelectNodes("WindowExceptions/Text");
                    foreach( XmlNode exception in exceptions )
                    {
                        textExceptions.Add(exception.InnerText);
                    }
                }
                {
                    XmlNodeList exceptions = trueDoc.SelectNodes("WindowExceptions/Process");
                    foreach( XmlNode exception in exceptions )
                    {
                        procExceptions.Add(exception.InnerText);
                    }
                }

                // From here the global settings are replaced. Each value keeps the fresh object's
                // default when missing or malformed, because every parse has its own catch.
                settings = new Settings();
                try
                {
                    settings.KeyPressTimeout = int.Parse(GetValue(trueDoc, "KeyPressTimeout")); 
                } catch( Exception )
                {
                }
                try
                {
                    settings.DoubleClickTimeout = int.Parse(GetValue(trueDoc, "DoubleClickTimeout"));
                } catch( Exception )
                {
                }

                try
                {
                    settings.VibrateOnKeyPress = bool.Parse(GetValue(trueDoc, "VibrateOnKeyPress"));
                }catch( Exception )
                {
                }
                try
                {
                    settings.VibrateOnAction = bool.Parse(GetValue(trueDoc, "VibrateOnAction"));
                }catch( Exception )
                {
                }
                try
                {
                    settings.ProcessOnLock = bool.Parse(GetValue(trueDoc, "ProcessOnLock"));
                }
                catch (Exception)
                {}
                settings.WindowClassExceptions.Clear();
                settings.WindowClassExceptions.AddRange(classExceptions.ToArray());
                settings.WindowTextExceptions.Clear();
                settings.WindowTextExceptions.AddRange(textExceptions.ToArray()); 
                settings.ProcessExceptions.Clear();
                settings.ProcessExceptions.AddRange(procExceptions.ToArray()); 

                // The new list is swapped in only after everything has parsed, and FillList
                // rebuilds the rows from it.
                keyDataList = tmpKds;
                FillList();
            }
            catch( Exception )
            {
                MessageBox.Show(Localization.GetString("Msg_ConfigLoadError"), Localization.GetString("MainForm_Title"), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                return;
            }

            MessageBox.Show(Localization.GetString("Msg_ConfigLoadSuccess"), Localization.GetString("MainForm_Title"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
        }

        /// <summary>
        /// A non-None actionType, as the KeyMapping import passes, is created as given; with None
        /// the type is read from the node, and a node without one gives null.
        /// </summary>
        private ActionInfo LoadAction(XmlNode node, ActionInfo.ActionType actionType)
        {
            // Each child's name and text go into a dictionary that ActionsFactory and the action's
            // Load read. Two children with the same name make Dictionary.Add throw, and
            // btnLoad_Click turns that into the load-error message.
            ActionInfo act = null;
            Dictionary<string, string> data = new Dictionary<string, string>();
            foreach (XmlNode child in node.ChildNodes)
            {
                data.Add(child.Name, child.InnerText);
            }

            if (actionType == ActionInfo.ActionType.None && data.ContainsKey("ActionType"))
            {
                actionType = ActionsFactory.GetActionType(data["ActionType"]);
            }
            if (actionType != ActionInfo.ActionType.None)
                act = ActionsFactory.CreateAction(actionType);

            if (act != null)
                act.Load(data);

            return act;
        }

        /// <summary>
        /// Exports the current bindings and settings to an XML file laid out as btnLoad_Click reads
        /// it: a Config root holding Version, the global values, the exception lists and
        /// Keys/Key/Rules/Rule entries. Any exception before doc.Save shows the save-error message,
        /// and no file is written.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            SelectFileDlg dlg = new SelectFileDlg();
            dlg.Filters.Add("*.xml");
            dlg.DefaultExt = ".xml";
            dlg.DefaultName = "KeyboardConfig.xml";
            dlg.SaveMode = true;
            dlg.Text = Localization.GetString("Msg_SelectConfigFile");
            if( dlg.ShowDialog() != DialogResult.OK )
                return;
            try
            {
                XmlDocument doc = new XmlDocument();
                XmlDeclaration xmldecl = doc.CreateXmlDeclaration("1.0", "utf-8", null);
                doc.AppendChild(xmldecl);
            
                XmlNode docElem  = doc.CreateElement("Config");
                doc.AppendChild(docElem);

                Version appVer = Assembly.GetExecutingAssembly().GetName().Version;
                // Only major and minor are written, which is what the version check on import
                // compares.
                SetValue(doc, docElem, "Version", appVer.Major.ToString() + "." + appVer.Minor.ToString());
                SetValue(doc, docElem, "KeyPressTimeout", settings.KeyPressTimeout);
                SetValue(doc, docElem, "DoubleClickTimeout", settings.DoubleClickTimeout);
                SetValue(doc, docElem, "VibrateOnKeyPress", settings.VibrateOnKeyPress);
                SetValue(doc, docElem, "VibrateOnAction", settings.VibrateOnAction);
                SetValue(doc, docElem, "ProcessOnLock", settings.ProcessOnLock);
                SetArray(doc, docElem, "WindowExceptions", "Class", settings.WindowClassExceptions);
                SetArray(doc, docElem, "WindowExceptions", "Text", settings.WindowTextExceptions);
                SetArray(doc, docElem, "WindowExceptions", "Process", settings.ProcessExceptions);

                XmlNode keys = doc.CreateElement("Keys");
                docElem.AppendChild(keys);

                foreach( KeyData kd in keyDataList )
                {
                    XmlNode node = doc.CreateElement("Key");
                    keys.AppendChild(node);
                    SetValue(doc, node, "KeyCode", kd.KeyCode);
                    // Enums are written through ToString, so Modifier, MatchType and KeyMode
                    // appear as their enum names, which the import matches in lower case.
                    SetValue(doc, node, "Modifier", kd.Modifier);
                    SetValue(doc, node, "Active", kd.Active);

                    XmlNode rules = doc.CreateElement("Rules");
                    node.AppendChild(rules);

                    foreach( WindowKeyDefinition wnd in kd.Windows )
                    {
                        XmlNode ruleNode = doc.CreateElement("Rule");
                        rules.AppendChild(ruleNode);
                        SetValue(doc, ruleNode, "Name", wnd.Name);
                        SetValue(doc, ruleNode, "ProcessKey", wnd.ProcessKey);
                        SetValue(doc, ruleNode, "WindowText", wnd.Text);
                        SetValue(doc, ruleNode, "MatchType", wnd.MatchType);
                        SetValue(doc, ruleNode, "KeyMode", wnd.KeyMode);

                        XmlNode mappingNode = doc.CreateElement("KeyMapping");
                        ruleNode.AppendChild(mappingNode);
                        SetValue(doc, mappingNode, "Repeat", wnd.KeyMapping.Repeat);
                        SetValue(doc, mappingNode, "RepeatInterval", wnd.KeyMapping.RepeatInterval);
                        Dictionary<string, string> dataHash = new Dictionary<string,string>();
                        // The mapping action's values are written directly under KeyMapping, next
                        // to Repeat and RepeatInterval. ActionType is removed because the import
                        // always treats this action as an emulate-key action.
                        wnd.KeyMapping.Action.Save(dataHash);
                        dataHash.Remove("ActionType");
                        foreach (KeyValuePair<string, string> pair in dataHash)
                        {
                            SetValue(doc, mappingNode, pair.Key, pair.Value);
                        }

                        for( int n = 0; n < KeyData.EventTypes.Length; n ++ )
                        {
                            // An element is written for every event type, even when the sequence
                            // is null. Such an element is empty; on import it has no ActionType,
                            // so LoadAction gives null and the sequence stays empty.
                            XmlNode actionsNode = doc.CreateElement(KeyData.EventTypes[n]);
                            ruleNode.AppendChild(actionsNode);

                            ActionsSequence seq = wnd.Events[n];
                            if( seq != null )
                            {
                                SetValue(doc, actionsNode, "RepeatInterval", seq.RepeatInterval);
                                SetValue(doc, actionsNode, "Repeat", seq.Repeat);
                                foreach (ActionInfo act in seq.Sequence)
                                {
                                    XmlNode actNode = doc.CreateElement("Action");
                                    actionsNode.AppendChild(actNode);

                                    // The same dictionary is reused, so it is cleared before each
                                    // action writes its values; each entry becomes a child element
                                    // of Action.
                                    dataHash.Clear();
                                    act.Save(dataHash);
                                    foreach (KeyValuePair<string, string> pair in dataHash)
                                    {
                                        SetValue(doc, actNode, pair.Key, pair.Value);
                                    }
                                }
                            }
                        }
                    }
                }

                doc.Save(dlg.Path);
            }
            catch( Exception exc )
            {
                MessageBox.Show(Localization.GetString("Msg_ConfigSaveError"), Localization.GetString("MainForm_Title"), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                return;
            }
            MessageBox.Show(Localization.GetString("Msg_ConfigSaveSuccess"), Localization.GetString("MainForm_Title"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
        }

        /// <summary>
        /// Appends a child element named strName with value.ToString() as its text. Exceptions are
        /// swallowed: a null value throws after the element is already appended, which leaves an
        /// empty element, and a name that is not a valid XML name adds nothing.
        /// </summary>
        private void SetValue(XmlDocument doc, XmlNode parent, string strName, object value)
        {
            try 
            {
                // add element
                XmlNode newNode;
                newNode = doc.CreateElement(strName);
                parent.AppendChild(newNode);

                // add new text node
                XmlNode newText = doc.CreateTextNode(value.ToString());
                newNode.AppendChild (newText);
            }
            catch( Exception e )
            {
            }
        }

        /// <summary>
        /// Appends one element named tag holding one elementName child per string; calling it three
        /// times with the same tag gives three sibling elements.
        /// </summary>
        private void SetArray(XmlDocument doc, XmlNode parent, string tag, string elementName, List<string> array)
        {
            try
            {
                XmlElement values = doc.CreateElement(tag);
                parent.AppendChild(values);
            
                foreach( string strElement in array )
                {
                    XmlElement e = doc.CreateElement(elementName);
                    e.InnerText = strElement;
                    values.AppendChild(e);
                }
            }
            catch( Exception exc )
            {
            }
        }

        /// <summary>
        /// Returns the inner text of the first child matching name, or null when there is none or
        /// node itself is null, because the null dereference is caught. Callers treat null as
        /// missing: parsing it or calling ToLower on it throws.
        /// </summary>
        private string GetValue(XmlNode node, string name)
        {
            string strRet = null;
            try 
            {
                XmlNode item = node.SelectSingleNode(name);
                strRet = item.InnerText;
            }
            catch( Exception e )
            {
            }
            return strRet;
        }

        /// <summary>
        /// If the keyboard control window is running, asks it for the FN and Shift key codes, which
        /// SendMessage returns synchronously and which are stored in static Settings members. The
        /// key names are requested with PostMessage, passing this form's handle so the window can
        /// answer with WM_COPYDATA, which WndProc handles. With no window, none of this happens and
        /// those values stay as they were.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            kbdControlWnd = WinSDK.FindWindow(WinSDK.KbdCntrlWndClass, null);
            if( kbdControlWnd != IntPtr.Zero )
            {
                IntPtr id = WinSDK.SendMessage(kbdControlWnd, requestFnMsg, 0, 0);
                Settings.FunctionKeyCode = id.ToInt32();
                IntPtr shift = WinSDK.SendMessage(kbdControlWnd, requestShiftMsg, 0, 0);
                Settings.ShiftKeyCode = shift.ToInt32();

                WinSDK.PostMessage(kbdControlWnd, requestKeyNamesMsg, 0, this.Handle.ToInt32());
            }
        }

        /// <summary>
        /// Handles only WM_COPYDATA, treating it as the key-name list. lParam points to a
        /// COPYDATASTRUCT whose lpData and cbData give the bytes, which are copied into a managed
        /// array before parsing.
        /// </summary>
        protected override bool WndProc(IntPtr wnd, uint message, uint wParam, int lParam, ref IntPtr result)
        {
            if (message == WM_COPYDATA)
            {
                // Lets get access to the copy data
                WinSDK.COPYDATASTRUCT cds = (WinSDK.COPYDATASTRUCT)Marshal.PtrToStructure(new IntPtr(lParam), typeof(WinSDK.COPYDATASTRUCT));

                // Copy the data into a managed byte array
                byte[] arrKeyNames = new byte[cds.cbData];
                Marshal.Copy(cds.lpData, arrKeyNames, 0, (int)cds.cbData);

                // Collect the key names
                KeyData.KeyNames.Clear();
                String tmp = "";
                // Each byte is taken as one character: byte 1 ends a name, byte 0 is skipped, and
                // names are trimmed. For example, the bytes of "Up", 1, "Down", 1 give
                // ["Up","Down"]; text after the last 1 is still added, while an empty tail is not.
                for (int i = 0; i < arrKeyNames.Length; i++)
                {
                    char ch = (char)arrKeyNames[i];
                    if (ch == 1)
                    {
                        KeyData.KeyNames.Add(tmp.Trim());
                        tmp = "";
                        continue;
                    }
                    if (ch == 0)
                        continue;
                    tmp += ch;
                }
                if (tmp.Length != 0)
                    KeyData.KeyNames.Add(tmp.Trim());

                // Every row is refreshed so that its text is rebuilt from its KeyData after the
                // names change.
                foreach (ListViewItem item in keysList.Items)
                {
                    UpdateItem(item);
                }
                // Returning true tells the caller that the message was handled here.
                return true;
            }

            return false;
        }
    }
}
