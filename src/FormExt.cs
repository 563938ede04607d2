/*
 * Subclasses the form's native window by swapping its window procedure for a managed callback on
 * load. Each message goes first to the overridable WndProc, and the saved original procedure gets
 * it unless that returns true.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace kbdconfig
{
	public class FormExt : Form
	{
		const int GWL_WNDPROC = -4;
		
		IntPtr originalWndProc = IntPtr.Zero;
		
		/// <summary>
		/// Held in a field so the delegate stays alive while native code calls its function
		/// pointer.
		/// </summary>
		WinSDK.WndProcDelegate wndProcDelegate;
		
		IntPtr WndProcInternal(IntPtr wnd, uint message, uint wParam, int lParam)
		{
			IntPtr result = IntPtr.Zero;
			
			if(WndProc(wnd, message, wParam, lParam, ref result))
			{
				return result;
			}
			
			return WinSDK.CallWindowProc(this.originalWndProc, wnd, message, wParam, lParam);
		}

		/// <summary>
		/// Override, set result and return true to consume a message.
		/// </summary>
		protected virtual bool WndProc(IntPtr wnd, uint message, uint wParam, int lParam, ref IntPtr result)
		{
			return false;
		}

		protected override void OnLoad(EventArgs e)
		{
			// Saved before replacement, so unhandled messages and closing can reach it.
			this.originalWndProc = WinSDK.GetWindowLong(this.Handle, GWL_WNDPROC);
			
			this.wndProcDelegate = new WinSDK.WndProcDelegate(this.WndProcInternal);
			WinSDK.SetWindowLong(this.Handle, GWL_WNDPROC, Marshal.GetFunctionPointerForDelegate(this.wndProcDelegate));

			base.OnLoad(e);
		}
		
		protected override void OnClosing(CancelEventArgs e)
		{
			base.OnClosing(e);
			
			// Zero means OnLoad never hooked the window, so nothing is restored. A cancelled close
			// leaves the window open, so it stays hooked.
			if(!e.Cancel && this.originalWndProc != IntPtr.Zero)
			{
				WinSDK.SetWindowLong(this.Handle, GWL_WNDPROC, this.originalWndProc);
			}
		}
	}
}
