/*
 * Declares kernel32 named-pipe calls with the structures and mode enums they take. A server
 * creates a pipe with CreateNamedPipe, choosing its direction through PipeOpenMode and byte or
 * message handling through PipeMode. A client can send a request and read the reply in one
 * CallNamedPipe. CharSet.Auto selects the wide entry points, so string sizes given in bytes are
 * twice the character count.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Valbenor.Native
{
	#region classs Pipes

	public class Pipes
	{
		#region struct SECURITY_ATTRIBUTES

		/// <summary>
		/// Native security attributes layout. iLength must be set to Marshal.SizeOf of this struct
		/// before it is passed to CreateNamedPipe.
		/// </summary>
		public struct SECURITY_ATTRIBUTES
		{
			public int    iLength;
			public IntPtr lpSecurityDescriptor;
			/// <summary>
			/// True lets child processes inherit the returned pipe handle.
			/// </summary>
			public bool   bInheritHandle;
		}

		#endregion struct SECURITY_ATTRIBUTES

		#region struct SECUTIRY_DESCRIPTOR

		public struct SECURITY_DESCRIPTOR
		{
			public byte Revision;
			public byte Sbz1;
			public ushort Control;
			public uint Owner;
			public uint Group;
			public uint Sacl;
			public uint Dacl;
		}
		#endregion struct SECUTIRY_DESCRIPTOR

		private Pipes()
		{
		}

		#region enum PipeEndType

		/// <summary>
		/// Client is zero, so it is what any value without the server bit means.
		/// </summary>
		public enum PipeEndType
		{
			Client = 0,
			Server = 0x00000001,
		}

		#endregion enum PipeEndType

		#region PipeOpenMode

		public enum PipeOpenMode
		{
			Inbound = 0x00000001,
			Outbound = 0x00000002,
			Duplex = 0x00000003,
		};

		#endregion PipeOpenMode

		#region PipeMode

		/// <summary>
		/// Wait, ReadModeByte and TypeByte are all zero and act as defaults. Set bits are combined
		/// with |, so a message pipe that is read as messages is TypeMessage|ReadModeMessage = 6.
		/// </summary>
		public enum PipeMode
		{
			Wait         =      0x00000000,
			NoWait       =      0x00000001,
			ReadModeByte =      0x00000000,
			ReadModeMessage   = 0x00000002,
			TypeByte          = 0x00000000,
			TypeMessage      =  0x00000004,
		};
		#endregion PipeMode

		#region Functions

		[DllImport( "kernel32.dll", SetLastError=true, CharSet=CharSet.Auto )]
		public static extern void CreatePipe();
		/// <summary>
		/// Connects, writes inBuffer, reads the reply into outBuffer and closes the pipe in one
		/// call, waiting up to timeOut milliseconds for an instance. Sizes are in bytes, so under
		/// the wide version the five-character "hello" is 10.
		/// </summary>
		[DllImport( "kernel32.dll", SetLastError=true, CharSet=CharSet.Auto )]
		public static extern bool CallNamedPipe( [MarshalAs( UnmanagedType.LPTStr )] string namedPipeName, string inBuffer, [MarshalAs( UnmanagedType.U4 )] int inBufferSize, StringBuilder outBuffer, [MarshalAs( UnmanagedType.U4 )] int outBufferSize, [MarshalAs( UnmanagedType.U4 )] out int bytesRead, [MarshalAs( UnmanagedType.U4 )] int timeOut );

		[DllImport( "kernel32.dll", SetLastError=true, CharSet=CharSet.Auto )]
		public static extern bool ConnectNamedPipe();

		/// <summary>
		/// Returns the handle of the server end, or INVALID_HANDLE_VALUE (-1 as IntPtr) on failure,
		/// in which case Marshal.GetLastWin32Error gives the reason.
		/// </summary>
		[DllImport( "kernel32.dll", SetLastError=true, CharSet=CharSet.Auto )]
		public static extern IntPtr CreateNamedPipe( [MarshalAs( UnmanagedType.LPTStr )] string name, [MarshalAs( UnmanagedType.U4 )] PipeOpenMode openMode, [MarshalAs( UnmanagedType.U4 )] PipeMode pipeMode, [MarshalAs( UnmanagedType.U4 )] int maxInstance, [MarshalAs( UnmanagedType.U4 )] int outBufferSize, [MarshalAs( UnmanagedType.U4 )] int inBufferSize, [MarshalAs( UnmanagedType.U4 )] int defaultTimeOut, [MarshalAs( UnmanagedType.Struct )] ref SECURITY_ATTRIBUTES securityAttributes );

		[DllImport( "kernel32.dll", SetLastError=true, CharSet=CharSet.Auto )]
		public static extern void DisconnectNamedPipe( IntPtr namedPipe );

		[DllImport( "kernel32.dll", SetLastError=true, CharSet=CharSet.Auto )]
		public static extern void GetNamedPipeHandleState();

		[DllImport( "kernel32.dll", SetLastError=true, CharSet=CharSet.Auto )]
		public static extern void GetNamedPipeInfo();

		[DllImport( "kernel32.dll", SetLastError=true, CharSet=CharSet.Auto )]
		public static extern void PeekNamedPipe();

		[DllImport( "kernel32.dll", SetLastError=true, CharSet=CharSet.Auto )]
		public static extern void SetNamedPipeHandleState();

		[DllImport( "kernel32.dll", SetLastError=true, CharSet=CharSet.Auto )]
		public static extern void TransactNamedPipe();

		[DllImport( "kernel32.dll", SetLastError=true, CharSet=CharSet.Auto )]
		public static extern void WaitNamedPipe();
		#endregion Functions
	}
	#endregion classs Pipes
}
