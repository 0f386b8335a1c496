// Stand-in for the Compact Framework's Microsoft.WindowsCE.Forms.MessageWindow and Message.
// The window is a hidden control on the thread that creates it; it registers with the terminal
// stand-in (libcoredll.so), whose PostMessage hands each message to that thread's WndProc.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Microsoft.WindowsCE.Forms
{
	/// <summary>
	/// Unlike the Compact Framework's Message, this struct has no Result property, so a WndProc
	/// cannot hand a value back to the sender.
	/// </summary>
	public struct Message
	{
		public IntPtr HWnd { get; set; }
		public int Msg { get; set; }
		public IntPtr WParam { get; set; }
		public IntPtr LParam { get; set; }

		public static Message Create(IntPtr hWnd, int msg, IntPtr wparam, IntPtr lparam)
		{
			return new Message { HWnd = hWnd, Msg = msg, WParam = wparam, LParam = lparam };
		}
	}

	public class MessageWindow : IDisposable
	{
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private delegate void PostCallback(IntPtr hwnd, uint msg, uint wparam, uint lparam);

		[DllImport("coredll")]
		private static extern void StubSetPostMessageCallback(PostCallback callback);

		private static readonly Dictionary<IntPtr, MessageWindow> windows = new Dictionary<IntPtr, MessageWindow>();
		private static PostCallback callback;

		private readonly Control m_control = new Control();

		public MessageWindow()
		{
			Hwnd = m_control.Handle;
			lock (windows)
			{
				if (callback == null)
				{
					callback = OnPostMessage;
					StubSetPostMessageCallback(callback);
				}
				windows[Hwnd] = this;
			}
		}

		public IntPtr Hwnd { get; private set; }

		protected virtual void WndProc(ref Message m)
		{
		}

		public void Dispose()
		{
			lock (windows)
				windows.Remove(Hwnd);
			m_control.Dispose();
			Hwnd = IntPtr.Zero;
		}

		private static void OnPostMessage(IntPtr hwnd, uint msg, uint wparam, uint lparam)
		{
			MessageWindow window;
			lock (windows)
				if (!windows.TryGetValue(hwnd, out window))
					return;
			Message m = Message.Create(hwnd, (int)msg, (IntPtr)wparam, (IntPtr)lparam);
			window.m_control.BeginInvoke((Action)(() =>
			{
				if (window.Hwnd != IntPtr.Zero)
					window.WndProc(ref m);
			}));
		}
	}
}
