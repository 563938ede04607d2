/*
 * Describes one key by its code and modifier, and holds its list of per-window definitions. Two
 * static tables are shared by every instance: eventTypes fixes how many action slots each
 * WindowKeyDefinition gets, and keyNames supplies display names. Name combines a modifier prefix
 * with a lookup in keyNames. Copy duplicates each window definition through that definition's own
 * Copy().
 */
using System;
using System.Collections.Generic;


namespace kbdconfig
{
    public class KeyData
    {
        /// <summary>
        /// Both constructors overwrite this, so -1 never survives construction.
        /// </summary>
        private int keyCode = -1;
        private ModifierType modifier;
        private bool active = true;
        private List<WindowKeyDefinition> windowDefinitions = new List<WindowKeyDefinition>();

        /// <summary>
        /// The order matches WindowKeyDefinition.KeyEvent. WindowKeyDefinition creates one
        /// ActionsSequence per entry, so a position here is also an index into its Events list.
        /// </summary>
        private static string[] eventTypes = { "Click", "DoubleClick", "TripleClick", "LongPress" };
        /// <summary>
        /// Indexed by key code. It starts empty and can only be filled through the KeyNames list,
        /// so every lookup gives "" until entries are added.
        /// </summary>
        private static List<string> keyNames = new List<string>();

        public static string[] EventTypes
        {
            get
            {
                return eventTypes;
            }
        }

        public static List<string> KeyNames
        {
            get
            {
                return keyNames;
            }
        }
        
        /// <summary>
        /// A negative code, or one at or past the list's end, returns "" rather than throwing. For
        /// example, code 5 against a 3-item list returns "".
        /// </summary>
        public static string GetKeyName(int keyCode)
        {
            string name = "";

            if (keyCode >= 0 && keyCode < keyNames.Count)
            {
                name = keyNames[keyCode];
            }

            return name;
        }

        public int KeyCode
        {
            get
            {
                return keyCode;
            }
        }

        public ModifierType Modifier
        {
            get
            {
                return modifier;
            }
        }

        public bool Active
        {
            get
            {
                return active;
            }
            set
            {
                active = value;
            }
        }

        public List<WindowKeyDefinition> Windows
        {
            get
            {
                return windowDefinitions;
            }
        }

        /// <summary>
        /// Only FN and Shift add a prefix. With FN, code 30 and keyNames[30] = "A", this returns
        /// "FN + A [30]". With no stored name it returns "FN + 30".
        /// </summary>
        public string Name
        {
            get
            {
                string name = "";
                switch (modifier)
                {
                    case ModifierType.FN:
                        name = "FN + ";
                        break;
                    case ModifierType.Shift:
                        name = "Shift + ";
                        break;
                    default:
                        break;
                }

                string keyname = KeyData.GetKeyName(keyCode);
                if (!string.IsNullOrEmpty(keyname))
                {
                    name += keyname + " [" + keyCode.ToString() + "]";
                }
                else
                {
                    name += keyCode.ToString();
                }
                return name;
            }
        }

        /// <summary>
        /// Active keeps its default of true with this overload.
        /// </summary>
        public KeyData(int keyCode, ModifierType modifier)
        {
            this.keyCode = keyCode;
            this.modifier = modifier;
        }

        public KeyData(int keyCode, ModifierType modifier, bool active)
        {
            this.keyCode = keyCode;
            this.modifier = modifier;
            this.active = active;
        }

        /// <summary>
        /// The new list holds copies, so edits to the copy's window definitions do not reach this
        /// key.
        /// </summary>
        public KeyData Copy()
        {
            KeyData k = new KeyData(keyCode, modifier, active);
            foreach (WindowKeyDefinition wi in windowDefinitions)
            {
                k.Windows.Add(wi.Copy());
            }
            return k;
        }
    }
}
