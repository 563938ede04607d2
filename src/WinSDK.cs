/*
 * Declares Windows CE platform calls: window and message functions from coredll.dll,
 * process-snapshot functions from toolhelp.dll, and SystemParametersInfo, with the constants and
 * structs they take. GetWindowText and GetClassName each have a managed overload that wraps the
 * native call in a fixed-size buffer. A process walk runs CreateToolhelp32Snapshot, then
 * Process32First, then Process32Next until it returns false, and finally CloseToolhelp32Snapshot.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace kbdconfig
{
    class WinSDK
    {
        #region Constants

        /// <summary>
        /// Action codes for SystemParametersInfo's uiAction, which writes its string result into
        /// the pvParam StringBuilder.
        /// </summary>
        public const int SPI_GETPLATFORMTYPE = 257;
        public const int SPI_GETOEMINFO = 258;
        public const int SPI_GETPROJECTNAME = 259;
        public const int SPI_GETPLATFORMNAME = 260;
        public const int SPI_GETBOOTMENAME = 261;
        public const int SPI_GETPLATFORMMANUFACTURER = 262;

        /// <summary>
        /// Index for GetWindowLong/SetWindowLong that reads or replaces a window procedure; the old
        /// pointer SetWindowLong returns is what CallWindowProc takes as prevWndProc.
        /// </summary>
        public const int GWL_WNDPROC = -4;

        /// <summary>
        /// Values for GetWindow's uCmd argument.
        /// </summary>
        public const uint GW_HWNDFIRST = 0;
        public const uint GW_HWNDLAST = 1;
        public const uint GW_HWNDNEXT = 2;
        public const uint GW_HWNDPREV = 3;
        public const uint GW_OWNER = 4;
        public const uint GW_CHILD = 5;

        /// <summary>
        /// With this message, lParam carries a pointer to a COPYDATASTRUCT.
        /// </summary>
        public const uint WM_COPYDATA = 0x004A;

        public const int INVALID_HANDLE_VALUE = -1;
        /// <summary>
        /// A class name in the form FindWindow takes as its windowClass argument.
        /// </summary>
        public static readonly string KbdCntrlWndClass = "_KDB_CNTRL_EVENTS_WND_CLASS_";

        #endregion

        #region Structures

        /// <summary>
        /// Field order follows the native struct; cbData is the byte count of the buffer lpData
        /// points to.
        /// </summary>
        public struct COPYDATASTRUCT
        {
            public uint dwData;
            public uint cbData;
            public IntPtr lpData;
        }

        #endregion

        #region System & Window functions

        [DllImport("coredll.dll", CharSet = CharSet.Unicode)]
        public static extern uint RegisterWindowMessage([MarshalAs(UnmanagedType.LPWStr)] string messageName);

        [DllImport("coredll.dll")]
        public static extern IntPtr CallWindowProc(IntPtr prevWndProc, IntPtr wnd, uint msg, uint wParam, int lParam);

        [DllImport("coredll.dll", SetLastError = true)]
        public static extern IntPtr SetWindowLong(IntPtr hWnd, int nIndex, IntPtr newLong);

        [DllImport("coredll.dll", SetLastError = true)]
        public static extern IntPtr GetWindowLong(IntPtr hWnd, int nIndex);

        /// <summary>
        /// Matches the parameters of CallWindowProc after prevWndProc; a delegate handed to native
        /// code through SetWindowLong must stay referenced, or the garbage collector may free it
        /// while the window still calls it.
        /// </summary>
        public delegate IntPtr WndProcDelegate(IntPtr wnd, uint message, uint wParam, int lParam);
        
        [DllImport("coredll.dll")]
        public static extern IntPtr SendMessage(IntPtr wnd, uint message, uint wParam, int lParam);

        [DllImport("coredll.dll")]
        public static extern IntPtr PostMessage(IntPtr wnd, uint message, uint wParam, int lParam);

        [DllImport("coredll.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr FindWindow([MarshalAs(UnmanagedType.LPWStr)] string windowClass, [MarshalAs(UnmanagedType.LPWStr)] string windowName);

        [DllImport("coredll.dll", CharSet = CharSet.Unicode)]
        public static extern int GetClassName(IntPtr hWnd, [Out] StringBuilder className, int maxCount);

        [DllImport("coredll.dll", CharSet = CharSet.Unicode)]
        public static extern int GetWindowText(IntPtr hWnd, [Out] StringBuilder text, int maxCount);

        /// <summary>
        /// Uses a 1024-character buffer, so a longer title comes back cut short; the native return
        /// value is ignored, and the buffer's contents are returned as they are.
        /// </summary>
        static public string GetWindowText(IntPtr hWnd)
        {
            int chars = 1024;
            StringBuilder buff = new StringBuilder(chars);

            GetWindowText(hWnd, buff, chars);

            return buff.ToString();
        }

        /// <summary>
        /// Same fixed 1024-character buffer as GetWindowText, and the returned length is likewise
        /// ignored.
        /// </summary>
        static public string GetClassName(IntPtr hWnd)
        {
            int chars = 1024;
            StringBuilder buff = new StringBuilder(chars);
            GetClassName(hWnd, buff, chars);
            return buff.ToString();
        }

        [DllImport("coredll.dll")]
        public static extern IntPtr GetForegroundWindow();

        [DllImport("coredll.dll")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("coredll.dll")]
        public static extern IntPtr GetWindow(IntPtr hWnd, uint uCmd);

        [DllImport("coredll.dll")]
        public static extern IntPtr GetWindowThreadProcessId(IntPtr hWnd, out uint processId);

        #endregion

        #region ToolHelp functions

        /// <summary>
        /// Flags combine with bitwise OR; All is 0x1F, the OR of the five low flags 0x1, 0x2, 0x4,
        /// 0x8 and 0x10.
        /// </summary>
        [Flags]
        public enum SnapshotFlags : uint
        {
            HeapList = 0x00000001,
            Process = 0x00000002,
            Thread = 0x00000004,
            Module = 0x00000008,
            Module32 = 0x00000010,
            NoHeaps = 0x40000000,
            Inherit = 0x80000000,
            All = 0x0000001F,
        }

        /// <summary>
        /// Callers set dwSize to this struct's marshalled size before Process32First; szExeFile is
        /// marshalled as an inline buffer of MAX_PATH characters.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct PROCESSENTRY32
        {
            const Int32 MAX_PATH = 260;
            internal UInt32 dwSize;
            internal UInt32 cntUsage;
            internal UInt32 th32ProcessID;
            internal IntPtr th32DefaultHeapID;
            internal UInt32 th32ModuleID;
            internal UInt32 cntThreads;
            internal UInt32 th32ParentProcessID;
            internal Int32 pcPriClassBase;
            internal UInt32 dwFlags;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_PATH)]
            internal string szExeFile;
            internal UInt32 th32MemoryBase;
            internal UInt32 th32AccessKey;
        }

        /// <summary>
        /// On failure this returns a handle equal to INVALID_HANDLE_VALUE (-1), so that is the
        /// value to test for.
        /// </summary>
        [DllImport("toolhelp.dll", SetLastError = true)]
        public static extern IntPtr CreateToolhelp32Snapshot(SnapshotFlags dwFlags, uint th32ProcessID);

        /// <summary>
        /// Fills lppe with the first process in the snapshot and returns false if there is none.
        /// </summary>
        [DllImport("toolhelp.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool Process32First([In] IntPtr hSnapshot, ref PROCESSENTRY32 lppe);

        [DllImport("toolhelp.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool Process32Next([In] IntPtr hSnapshot, ref PROCESSENTRY32 lppe);

        [DllImport("toolhelp.dll")]
        public static extern bool CloseToolhelp32Snapshot([In] IntPtr hSnapshot);

        #endregion

        /// <summary>
        /// Returns nonzero on success, and only then does pvParam hold the requested string.
        /// </summary>
        [DllImport("coredll.dll", SetLastError = true)]
        public static extern int SystemParametersInfo(int uiAction, int uiParam, StringBuilder pvParam, int fWinIni);
    }
}
