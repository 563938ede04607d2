/*
 * Holds the ordered actions for one key event, together with a repeat flag and a repeat interval.
 * Copy returns a new instance whose list is separate from this one.
 */
using System.Collections.Generic;

namespace kbdconfig
{
    public class ActionsSequence
    {
        private List<ActionInfo> sequence = new List<ActionInfo>();
        /// <summary>
        /// Defaults to 100. The code here sets no unit or range.
        /// </summary>
        private int repeatInterval = 100;
        private bool repeat = false;

        /// <summary>
        /// There is no setter, so callers build the sequence by adding to or editing this list in
        /// place.
        /// </summary>
        public List<ActionInfo> Sequence
        {
            get { return sequence; }
        }

        public int RepeatInterval
        {
            get { return repeatInterval; }
            set { repeatInterval = value; }
        }

        public bool Repeat
        {
            get { return repeat; }
            set { repeat = value; }
        }

        /// <summary>
        /// Each entry is replaced by its own Copy(). Adding or removing entries in the result
        /// leaves this instance's list unchanged.
        /// </summary>
        public ActionsSequence Copy()
        {
            ActionsSequence c = new ActionsSequence();
            c.RepeatInterval = repeatInterval;
            c.Repeat = repeat;
            foreach (ActionInfo si in sequence)
            {
                c.Sequence.Add(si.Copy());
            }
            return c;
        }
    }
}
