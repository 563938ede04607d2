/*
 * A drop-down list of numeric key codes, each shown with a name, that callers read and set by code
 * rather than by list position. The constructor fills the list once with KeyInfo items, and each
 * item's ToString supplies the text the box shows. SelectedCode and ContainsKey both rely on
 * FindKeyInfo, a linear scan that returns -1 when no item matches, so -1 means "no key" throughout
 * the class.
 */
using System;
using System.Windows.Forms;

namespace kbdconfig
{
    /// <summary>
    /// Inherits all ComboBox behaviour; only the item list and the code-based lookup are added
    /// here.
    /// </summary>
    public class KeyCodesControl : ComboBox
    {
        /// <summary>
        /// Holds one code and its display name; both are set only in the constructor and never
        /// change afterwards.
        /// </summary>
        private class KeyInfo
        {
            private int keyCode;
            private string name;

            public int KeyCode
            {
                get { return keyCode; }
            }

            /// <summary>
            /// Display text is the decimal code padded to five characters, then a space, then the
            /// name, so names line up in the list; for example code 0x0D (13) becomes "13   " and
            /// the result is "13    Enter".
            /// </summary>
            public override string ToString()
            {
                string ret = keyCode.ToString();

                // Codes that already have five or more digits are not padded; every code in
                // InitList has at most three digits.
                while (ret.Length < 5)
                    ret += " ";

                return ret + " " + name;
            }

            public KeyInfo(int keyCode, string name)
            {
                this.keyCode = keyCode;
                this.name = name;
            }
        }

        /// <summary>
        /// Exposes the selection as a key code, using -1 for "nothing selected".
        /// </summary>
        public int SelectedCode
        {
            get
            {
                // Returns -1 when nothing is selected, and also when the selected item is not a
                // KeyInfo, such as an item added to Items from outside this class.
                if (SelectedIndex == -1 || !(SelectedItem is KeyInfo))
                    return -1;

                return (SelectedItem as KeyInfo).KeyCode;
            }
            set
            {
                // An unknown code makes FindKeyInfo return -1, and ComboBox treats -1 as clearing
                // the selection, so reading SelectedCode afterwards gives -1 rather than the value
                // that was set.
                SelectedIndex = FindKeyInfo(value);
            }
        }

        /// <summary>
        /// True only if some KeyInfo item in the list has exactly this code.
        /// </summary>
        public bool ContainsKey(int code)
        {
            return FindKeyInfo(code) != -1;
        }

        /// <summary>
        /// Returns the index of the first matching KeyInfo, or -1. Items of other types are
        /// skipped, and if a code appears twice only the first index is found. The cost grows with
        /// the number of items.
        /// </summary>
        private int FindKeyInfo(int code)
        {
            for (int c = 0; c < Items.Count; c++)
            {
                if (Items[c] is KeyInfo && (Items[c] as KeyInfo).KeyCode == code)
                    return c;
            }

            return -1;
        }

        /// <summary>
        /// InitializeComponent runs first so the components container exists before anything else.
        /// The list is then filled here, so every instance has its items before it is shown.
        /// </summary>
        public KeyCodesControl()
        {
            InitializeComponent();
            InitList();
        }

        /// <summary>
        /// Appends the fixed table in ascending code order and does not clear Items first. Calling
        /// it a second time would duplicate every entry, and lookups would then find only the first
        /// copy.
        /// </summary>
        private void InitList()
        {
            Items.Add(new KeyInfo(0x03, "Cancel"));
            Items.Add(new KeyInfo(0x08, "Backspace"));
            Items.Add(new KeyInfo(0x09, "Tab"));
            Items.Add(new KeyInfo(0x0C, "Clear"));
            Items.Add(new KeyInfo(0x0D, "Enter"));
            Items.Add(new KeyInfo(0x10, "Shift"));
            Items.Add(new KeyInfo(0x11, "Control"));
            Items.Add(new KeyInfo(0x12, "Alt"));
            Items.Add(new KeyInfo(0x13, "Pause"));
            Items.Add(new KeyInfo(0x14, "CAPS Lock"));
            Items.Add(new KeyInfo(0x1B, "Escape"));
            Items.Add(new KeyInfo(0x20, "Space"));
            Items.Add(new KeyInfo(0x21, "Page up"));
            Items.Add(new KeyInfo(0x22, "Page down"));
            Items.Add(new KeyInfo(0x23, "End"));
            Items.Add(new KeyInfo(0x24, "Home"));
            Items.Add(new KeyInfo(0x25, "Left"));
            Items.Add(new KeyInfo(0x26, "Up"));
            Items.Add(new KeyInfo(0x27, "Right"));
            Items.Add(new KeyInfo(0x28, "Down"));
            Items.Add(new KeyInfo(0x29, "Select"));
            Items.Add(new KeyInfo(0x2B, "Execute"));
            Items.Add(new KeyInfo(0x2C, "Print screen"));
            Items.Add(new KeyInfo(0x2D, "Insert"));
            Items.Add(new KeyInfo(0x2E, "Delete"));
            Items.Add(new KeyInfo(0x2F, "Help"));
            Items.Add(new KeyInfo(0x30, "0 key"));
            Items.Add(new KeyInfo(0x31, "1 key"));
            Items.Add(new KeyInfo(0x32, "2 key"));
            Items.Add(new KeyInfo(0x33, "3 key"));
            Items.Add(new KeyInfo(0x34, "4 key"));
            Items.Add(new KeyInfo(0x35, "5 key"));
            Items.Add(new KeyInfo(0x36, "6 key"));
            Items.Add(new KeyInfo(0x37, "7 key"));
            Items.Add(new KeyInfo(0x38, "8 key"));
            Items.Add(new KeyInfo(0x39, "9 key"));
            Items.Add(new KeyInfo(0x41, "A key"));
            Items.Add(new KeyInfo(0x42, "B key"));
            Items.Add(new KeyInfo(0x43, "C key"));
            Items.Add(new KeyInfo(0x44, "D key"));
            Items.Add(new KeyInfo(0x45, "E key"));
            Items.Add(new KeyInfo(0x46, "F key"));
            Items.Add(new KeyInfo(0x47, "G key"));
            Items.Add(new KeyInfo(0x48, "H key"));
            Items.Add(new KeyInfo(0x49, "I key"));
            Items.Add(new KeyInfo(0x4A, "J key"));
            Items.Add(new KeyInfo(0x4B, "K key"));
            Items.Add(new KeyInfo(0x4C, "L key"));
            Items.Add(new KeyInfo(0x4D, "M key"));
            Items.Add(new KeyInfo(0x4E, "N key"));
            Items.Add(new KeyInfo(0x4F, "O key"));
            Items.Add(new KeyInfo(0x50, "P key"));
            Items.Add(new KeyInfo(0x51, "Q key"));
            Items.Add(new KeyInfo(0x52, "R key"));
            Items.Add(new KeyInfo(0x53, "S key"));
            Items.Add(new KeyInfo(0x54, "T key"));
            Items.Add(new KeyInfo(0x55, "U key"));
            Items.Add(new KeyInfo(0x56, "V key"));
            Items.Add(new KeyInfo(0x57, "W key"));
            Items.Add(new KeyInfo(0x58, "X key"));
            Items.Add(new KeyInfo(0x59, "Y key"));
            Items.Add(new KeyInfo(0x5A, "Z key"));
            Items.Add(new KeyInfo(0x5B, "Left Win key"));
            Items.Add(new KeyInfo(0x5C, "Right Win key"));
            Items.Add(new KeyInfo(0x5D, "App key"));
            Items.Add(new KeyInfo(0x60, "Num keypad 0 key"));
            Items.Add(new KeyInfo(0x61, "Num keypad 1 key"));
            Items.Add(new KeyInfo(0x62, "Num keypad 2 key"));
            Items.Add(new KeyInfo(0x63, "Num keypad 3 key"));
            Items.Add(new KeyInfo(0x64, "Num keypad 4 key"));
            Items.Add(new KeyInfo(0x65, "Num keypad 5 key"));
            Items.Add(new KeyInfo(0x66, "Num keypad 6 key"));
            Items.Add(new KeyInfo(0x67, "Num keypad 7 key"));
            Items.Add(new KeyInfo(0x68, "Num keypad 8 key"));
            Items.Add(new KeyInfo(0x69, "Num keypad 9 key"));
            Items.Add(new KeyInfo(0x6A, "* key"));
            Items.Add(new KeyInfo(0x6B, "+ key"));
            Items.Add(new KeyInfo(0x6C, "Separator"));
            Items.Add(new KeyInfo(0x6D, "- key"));
            Items.Add(new KeyInfo(0x6E, ". key"));
            Items.Add(new KeyInfo(0x6F, "/ key"));
            // The text after a function key's number is only a display label. SelectedCode returns
            // the numeric code alone.
            Items.Add(new KeyInfo(0x70, "F1 - Left Softkey"));
            Items.Add(new KeyInfo(0x71, "F2 - Right Softkey"));
            Items.Add(new KeyInfo(0x72, "F3 - CALL"));
            Items.Add(new KeyInfo(0x73, "F4 - END CALL"));
            Items.Add(new KeyInfo(0x74, "F5"));
            Items.Add(new KeyInfo(0x75, "F6 - VOL UP"));
            Items.Add(new KeyInfo(0x76, "F7 - VOL DOWN"));
            Items.Add(new KeyInfo(0x77, "F8 - * key"));
            Items.Add(new KeyInfo(0x78, "F9 - # key"));
            Items.Add(new KeyInfo(0x79, "F10 - Record"));
            Items.Add(new KeyInfo(0x7A, "F11 - SYM key"));
            Items.Add(new KeyInfo(0x7B, "F12"));
            Items.Add(new KeyInfo(0x7C, "F13"));
            Items.Add(new KeyInfo(0x7D, "F14"));
            Items.Add(new KeyInfo(0x7E, "F15 - Disconnect data"));
            Items.Add(new KeyInfo(0x7F, "F16 - Speakerphone toggle"));
            Items.Add(new KeyInfo(0x80, "F17 - Flip"));
            Items.Add(new KeyInfo(0x81, "F18 - Power"));
            Items.Add(new KeyInfo(0x82, "F19"));
            Items.Add(new KeyInfo(0x83, "F20"));
            Items.Add(new KeyInfo(0x84, "F21"));
            Items.Add(new KeyInfo(0x85, "F22 - Device lock"));
            Items.Add(new KeyInfo(0x86, "F23 - Action"));
            Items.Add(new KeyInfo(0x87, "F24"));
            Items.Add(new KeyInfo(0x90, "NUM Lock"));
            Items.Add(new KeyInfo(0x91, "SCROLL Lock"));
            Items.Add(new KeyInfo(0xA0, "Left Shift"));
            Items.Add(new KeyInfo(0xA1, "Right Shift"));
            Items.Add(new KeyInfo(0xA2, "Left Control"));
            Items.Add(new KeyInfo(0xA3, "Right Control"));
            Items.Add(new KeyInfo(0xA4, "Left Alt"));
            Items.Add(new KeyInfo(0xA5, "Right Alt"));
            Items.Add(new KeyInfo(0xC1, "App 1"));
            Items.Add(new KeyInfo(0xC2, "App 2"));
            Items.Add(new KeyInfo(0xC3, "App 3"));
            Items.Add(new KeyInfo(0xC4, "App 4"));
            Items.Add(new KeyInfo(0xC5, "App 5"));
            Items.Add(new KeyInfo(0xC6, "App 6")); 
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is disposed only on explicit disposal (disposing is true), not during
            // finalization. The null check covers the case where InitializeComponent never ran.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion

        /// <summary>
        /// Container created by InitializeComponent and released in Dispose. Nothing in this class
        /// adds components to it.
        /// </summary>
        private System.ComponentModel.IContainer components;
    }
}
