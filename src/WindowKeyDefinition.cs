/*
 * Describes how a key behaves in windows matched by class, text or process. It records whether the
 * key is processed, a list of per-event action sequences, a single key mapping, and a KeyMode
 * naming which of the two applies. The constructor creates one empty ActionsSequence per entry in
 * KeyData.EventTypes, so Events has a slot for each event in that order. Copy builds a new
 * instance through the same constructor and then fills in the settings and the copied slots.
 */
using System.Collections.Generic;

namespace kbdconfig
{
    public class WindowKeyDefinition
    {
        private string windowText = "";
        private bool processKey = true;
        private string name = "";
        private List<ActionsSequence> events = new List<ActionsSequence>();
        /// <summary>
        /// Matching is by class unless MatchType is changed.
        /// </summary>
        private WindowMatchType windowMatchType = WindowMatchType.Class;
        private KeyProcessMode keyMode = KeyProcessMode.SeparateActions;
        private KeyMapping keyMapping = new KeyMapping();

        /// <summary>
        /// Its order matches KeyData.EventTypes, so casting a value gives its slot in Events. For
        /// example, (int)KeyEvent.LongPress is 3, which indexes Events[3].
        /// </summary>
        public enum KeyEvent { Click, DoubleClick, TripleClick, LongPress };
        public enum WindowMatchType { Class, Text, Process };
        public enum KeyProcessMode { SeparateActions, KeyMapping };

        public WindowMatchType MatchType
        {
            set
            {
                windowMatchType = value;
            }
            get
            {
                return windowMatchType;
            }
        }

        public string Text
        {
            set
            {
                windowText = value;
            }

            get
            {
                return windowText;
            }
        }

        public bool ProcessKey
        {
            set
            {
                processKey = value;
            }

            get
            {
                return processKey;
            }
        }

        public KeyProcessMode KeyMode
        {
            set
            {
                keyMode = value;
            }

            get
            {
                return keyMode;
            }
        }

        public string Name
        {
            get
            {
                return name;
            }

            set
            {
                name = value;
            }
        }

        /// <summary>
        /// There is no setter. The slot count comes from the constructor, and callers replace or
        /// edit the entries in place.
        /// </summary>
        public List<ActionsSequence> Events
        {
            get
            {
                return events;
            }
        }

        public KeyMapping KeyMapping
        {
            get
            {
                return keyMapping;
            }
            set
            {
                keyMapping = value;
            }
        }

        /// <summary>
        /// With the four event types, events ends up holding four empty sequences. The loop
        /// variable is not used; only the count of event types matters.
        /// </summary>
        public WindowKeyDefinition(string name)
        {
            this.name = name;
            foreach (string ev in KeyData.EventTypes)
            {
                events.Add(new ActionsSequence());
            }
        }

        public WindowKeyDefinition Copy()
        {
            // The constructor has already created a slot for each event type, so the index
            // assignments below replace existing entries instead of adding new ones.
            WindowKeyDefinition winInfo = new WindowKeyDefinition(name);
            winInfo.Text = windowText;
            winInfo.ProcessKey = processKey;
            winInfo.MatchType = windowMatchType;
            winInfo.KeyMode = keyMode;
            winInfo.KeyMapping = keyMapping.Copy();
            
            for (int i = 0; i < events.Count; i++)
            {
                // A null slot in the source is skipped, and the copy keeps the fresh empty
                // sequence the constructor made for that slot.
                if (events[i] != null)
                {
                    winInfo.Events[i] = events[i].Copy();
                }
            }
            
            return winInfo;
        }
    }
}
