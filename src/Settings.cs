/*
 * Keeps driver options as plain fields with fixed defaults, and keeps the FN and Shift key codes
 * as statics shared by the whole process. Each property reads or writes its field directly, with
 * no checks. The three exception lists can be read but not replaced, so they are edited in place.
 */
using System.Collections.Generic;

namespace kbdconfig
{
    /// <summary>
    /// Driver settings kept in the registry and in saved files, and the FN and Shift key codes
    /// that the driver reports.
    /// </summary>
    public class Settings
    {
        /// <summary>
        /// Filled by MainForm_Load from the driver; 0 while no driver has answered.
        /// </summary>
        public static int FunctionKeyCode = 0;
        /// <summary>
        /// This is static like FunctionKeyCode, so every Settings instance sees the same value. It
        /// starts at 0.
        /// </summary>
        public static int ShiftKeyCode = 0;

        /// <summary>
        /// The timeout setters do no range check, so 0 or a negative number is stored as given.
        /// </summary>
        private int keyPressTimeout = 500;
        private int doubleClickTimeout = 300;
        private bool vibrateOnKeyPress = false;
        private bool vibrateOnAction = false;
        private bool processOnLock = false;
        /// <summary>
        /// Each instance creates its own empty lists, so two Settings objects never share exception
        /// entries.
        /// </summary>
        private List<string> windowClassExceptions = new List<string>();
        private List<string> windowTextExceptions = new List<string>();
        private List<string> processExceptions = new List<string>();

        public int KeyPressTimeout
        {
            get { return keyPressTimeout; }
            set { keyPressTimeout = value; }
        }

        public int DoubleClickTimeout
        {
            get { return doubleClickTimeout; }
            set { doubleClickTimeout = value; }
        }

        public bool VibrateOnKeyPress
        {
            get { return vibrateOnKeyPress; }
            set { vibrateOnKeyPress = value; }
        }

        public bool VibrateOnAction
        {
            get { return vibrateOnAction; }
            set { vibrateOnAction = value; }
        }

        public bool ProcessOnLock
        {
            get { return processOnLock; }
            set { processOnLock = value; }
        }

        /// <summary>
        /// There is no setter, so callers add or remove entries on the returned list itself, and
        /// the reference never changes.
        /// </summary>
        public List<string> WindowClassExceptions
        {
            get { return windowClassExceptions; }
        }

        public List<string> WindowTextExceptions
        {
            get { return windowTextExceptions; }
        }

        public List<string> ProcessExceptions
        {
            get { return processExceptions; }
        }
    }
}
