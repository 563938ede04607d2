/*
 * Holds one emulated key press plus a repeat flag and interval. Copy duplicates the action through
 * its Copy() method and copies both settings.
 */
using System;

namespace kbdconfig
{
    public class KeyMapping
    {
        /// <summary>
        /// Starts as a new action, so Action is never null unless a caller sets it to null.
        /// </summary>
        private EmulateKeyPressAction action = new EmulateKeyPressAction();
        private bool repeat;
        private int repeatInterval = 100;

        public EmulateKeyPressAction Action
        {
            set { action = value; }
            get { return action; }
        }

        public int RepeatInterval
        {
            set { repeatInterval = value; }
            get { return repeatInterval; }
        }

        public bool Repeat
        {
            set { repeat = value; }
            get { return repeat; }
        }

        public KeyMapping Copy()
        {
            KeyMapping k = new KeyMapping();
            // The cast requires action.Copy() to return an EmulateKeyPressAction instance.
            k.Action = (EmulateKeyPressAction)action.Copy();
            k.Repeat = repeat;
            k.RepeatInterval = repeatInterval;
            return k;
        }
    }
}
