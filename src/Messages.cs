/*
 * Declares the native message record and PeekMessage, which checks the thread's queue without
 * waiting.
 */
using System;
using System.Runtime.InteropServices;
using dll = Valbenor.Native;
using draw = Valbenor.Native.Drawing;

namespace Valbenor.Native
{
	#region Messages

	public class Messages
	{
		private Messages()
		{
		}

		#region struct Msg

		/// <summary>
		/// Fields follow the native message order and end with the cursor position as a
		/// Drawing.Point.
		/// </summary>
		public struct Msg
		{
			public IntPtr		windowHandle;
			[MarshalAs(UnmanagedType.U4)]
			public int			message;
			public IntPtr		wParam;
			public IntPtr		lParam;
			[MarshalAs(UnmanagedType.U4)]
			public int			time;
			[MarshalAs(UnmanagedType.Struct)]
			public Drawing.Point point;
		}

		#endregion struct Msg

		#region function declaratoins
		/// <summary>
		/// Returns false when no message in the filter range is waiting. A removeMsg of 1 takes the
		/// message off the queue.
		/// </summary>
		[DllImport("user32.dll")]
		public static extern bool PeekMessage(out Msg msg, IntPtr windowHandle, [MarshalAs(UnmanagedType.U4)] int msgFilterMin, [MarshalAs(UnmanagedType.U4)] int msgFilterMax, [MarshalAs(UnmanagedType.U4)] int removeMsg);
		#endregion
	}
	#endregion Messages

}
