/*
 * Declares two WinINet calls that report whether the machine has an internet connection and how it
 * is connected, with the flags enum they fill.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;


namespace Valbenor.Native
{
	#region Internet

	// http://www.developerfusion.com/article/84519/making-internet-connectivity-checks-with-ccsharp/
	#region Internet

	public class Internet
	{
		private Internet()
		{
		}

		#region InternetConnectionFlags

		[Flags]
		public enum InternetConnectionFlags
		{
			Modem									=  1,
			Lan										=  2,
			Proxy									=  4,
			ModemBusy								=  8,
			RasInstalled							= 16,
			Offline									= 32,
			Configured								= 64,
		}
		#endregion InternetConnectionFlags
		/// <summary>
		/// Returns true when a connection exists. flags receives how it connects, and reserved must
		/// be zero.
		/// </summary>
		[DllImport("wininet.dll")]
		public static extern bool InternetGetConnectedState([MarshalAs(UnmanagedType.U4)] ref InternetConnectionFlags flags, [MarshalAs(UnmanagedType.U4)] int reserved);

		/// <summary>
		/// connectionName receives the connection's name, with nameLen giving its capacity.
		/// </summary>
		[DllImport( "wininet.dll" )]
		public static extern bool InternetGetConnectedStateEx( [MarshalAs(UnmanagedType.U4)] ref InternetConnectionFlags flags, StringBuilder connectionName, [MarshalAs(UnmanagedType.U4)] int nameLen, [MarshalAs(UnmanagedType.U4)] int reserved );
	}

	#endregion Internet

	#endregion Internet

}
