/*
 * Lets the user pick another program's window, then exposes that window's title, class name and
 * executable name. On Load it starts two background threads. One polls the foreground window every
 * 50 ms and remembers the last window that is not this form. The other polls a registry value
 * until the stylus has been pulled out and put back, then marshals to the UI thread, stops the
 * polling, takes the current foreground window and runs the Catch handler. Catch reads the
 * remembered window's details, looks up its process in a Toolhelp snapshot and closes with OK, or
 * closes with Cancel if no window was seen.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Threading;

namespace kbdconfig
{
	public partial class WindowSelectionForm : Form
	{
		string text = "";

		public string WindowText
		{
			get { return text; }
		}

		string className = "";

		public string ClassName
		{
			get { return className; }
		}

		string processName = "";

		public string ProcessName
		{
			get { return processName; }
		}
		
		/// <summary>
		/// Taken in the constructor so that the polling thread can compare against it without
		/// touching the form from another thread.
		/// </summary>
		IntPtr wndHandle = IntPtr.Zero;
		/// <summary>
		/// Written by the polling thread and read on the UI thread only after that thread has been
		/// aborted.
		/// </summary>
		IntPtr lastForeground = IntPtr.Zero;
		Thread stylusThread = null;
		Thread wndThread = null;

		public WindowSelectionForm()
		{
			InitializeComponent();
			this.Text = Localization.GetString("WindowSelection_Title");
			tipLabel.Text = Localization.GetString("WindowSelection_TipLabel");
			btnCatch.Text = Localization.GetString("WindowSelection_CatchText");
			btnManual.Text = Localization.GetString("WindowSelection_ManualText");
			btnCancel.Text = Localization.GetString("Cancel");

			//place the form at the middle of the screen
			Rectangle rect = Screen.PrimaryScreen.WorkingArea;
			this.Left = (rect.Width - this.Width) / 2;
			this.Top = (rect.Height - this.Height) / 2;

			wndHandle = this.Handle;
		}

		/// <summary>
		/// With button widths 144 and 130, the pair spans 144 + 5 + 130 = 279 pixels and is centred
		/// by halving the rest of the form width.
		/// </summary>
		public void HideManualButton()
		{
			btnManual.Visible = false;
			int width = btnCatch.Width + 5 + btnCancel.Width;
			btnCatch.Left = (this.Width - width) / 2;
			btnCancel.Left = btnCatch.Right + 5;
		}

		private void btnManual_Click(object sender, EventArgs e)
		{
			// Returns OK with WindowText, ClassName and ProcessName left empty.
			DialogResult = DialogResult.OK;
			Close();
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		private void btnCatch_Click(object sender, EventArgs e)
		{
			// Stops the polling so lastForeground cannot change while it is read, and clearing the
			// field makes Closing skip this thread.
			wndThread.Abort();
			wndThread = null;

			if (lastForeground != IntPtr.Zero)
			{
				text = WinSDK.GetWindowText(lastForeground);
				className = WinSDK.GetClassName(lastForeground);
				uint procId;
				WinSDK.GetWindowThreadProcessId(lastForeground, out procId);

				// Walks every process in a snapshot until the ID matches the window's owner; if
				// the snapshot fails, ProcessName stays empty and the result is still OK.
				IntPtr procsHandle = WinSDK.CreateToolhelp32Snapshot(WinSDK.SnapshotFlags.Process | WinSDK.SnapshotFlags.NoHeaps, 0);
				if (procsHandle.ToInt32() != WinSDK.INVALID_HANDLE_VALUE)
				{
					WinSDK.PROCESSENTRY32 procEntry = new WinSDK.PROCESSENTRY32();
					procEntry.dwSize = (uint)System.Runtime.InteropServices.Marshal.SizeOf(typeof(WinSDK.PROCESSENTRY32));
					if (WinSDK.Process32First(procsHandle, ref procEntry))
						do
						{
							if (procId == procEntry.th32ProcessID)
							{
								// Keeps only the file name after the last backslash; for example,
								// "\Windows\app.exe" becomes "app.exe".
								int index = procEntry.szExeFile.LastIndexOf('\\');
								if (index != -1)
									processName = procEntry.szExeFile.Substring(index + 1);
								else
									processName = procEntry.szExeFile;
								break;
							}
						} while (WinSDK.Process32Next(procsHandle, ref procEntry));
					WinSDK.CloseToolhelp32Snapshot(procsHandle);
				}

				DialogResult = DialogResult.OK;
			}
			else
			{
				// No window other than this form was seen in front since the form loaded.
				DialogResult = DialogResult.Cancel;
			}

			Close();
		}

		private void WindowSelectionForm_Paint(object sender, PaintEventArgs e)
		{
			// Three nested one-pixel rectangles draw a 3-pixel blue frame, since the form has no
			// border style.
			Pen pen = new Pen(Color.Blue);
			e.Graphics.DrawRectangle(pen, 0, 0, this.Width - 2, this.Height - 2);
			e.Graphics.DrawRectangle(pen, 1, 1, this.Width - 4, this.Height - 4);
			e.Graphics.DrawRectangle(pen, 2, 2, this.Width - 6, this.Height - 6);
			pen.Dispose();
		}

		private void WindowSelectionForm_Load(object sender, EventArgs e)
		{
			stylusThread = new Thread(StylusWait);
			stylusThread.Start();

			wndThread = new Thread(ForegroundWndThread);
			wndThread.Start();
		}

		private bool StylusIsOut()
		{
			bool result = false;
			try
			{
				// A StylusOutStatus value of 1 means the stylus is out; a missing key, a missing
				// value or any error counts as in.
				Microsoft.Win32.RegistryKey currKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"ControlPanel\Keybd");
				if (currKey != null)
				{
					Int32 isOut = (Int32)currKey.GetValue("StylusOutStatus", 0);
					result = (isOut == 1);
					currKey.Close();
				}
			}
			catch (Exception)
			{
			}
			return result;
		}

		private delegate void StylusWaitCompletedDelegate();

		private void StylusWaitCompleted()
		{
			stylusThread = null;

			// The polling is stopped before the window in front is taken, and Catch then reads
			// its class, text and process name.
			wndThread.Abort();
			wndThread.Join();
			lastForeground = WinSDK.GetForegroundWindow();

			// Brings this form back to the front before the Catch handler closes it.
			WinSDK.SetForegroundWindow(this.Handle);

			btnCatch_Click(this, EventArgs.Empty);
		}

		private void StylusWait()
		{
			try
			{
				// Both transitions are needed: the stylus must first be out and then back in,
				// checked every 50 ms each way.
				for (; ; )
				{
					if (StylusIsOut()) break;
					Thread.Sleep(50);
				}

				for (; ; )
				{
					if (!StylusIsOut()) break;
					Thread.Sleep(50);
				}

				// Invoke runs the completion on the UI thread, which owns the form and its
				// controls.
				this.Invoke(new StylusWaitCompletedDelegate(StylusWaitCompleted));
			}
			catch (ThreadAbortException)
			{
			}
		}

		private void ForegroundWndThread()
		{
			try
			{
				for (; ; )
				{
					IntPtr wnd = WinSDK.GetForegroundWindow();
					if (wnd != wndHandle)
					{
						lastForeground = wnd;
					}
					Thread.Sleep(50);
				}
			}
			catch (ThreadAbortException)
			{
			}
		}

		private void WindowSelectionForm_Closing(object sender, CancelEventArgs e)
		{
			// Aborts and joins each thread still running, so neither outlives the form; Join waits
			// until the abort has taken effect.
			if (stylusThread != null)
			{
				stylusThread.Abort();
				stylusThread.Join();
			}

			if (wndThread != null)
			{
				wndThread.Abort();
				wndThread.Join();
			}
		}
	}
}
