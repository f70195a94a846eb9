/*
 * Tests the named-pipe imports with .NET pipe streams on the other end and gives each pipe a fresh
 * Guid name so tests can't collide. One test sends through CallNamedPipe to an echo server.
 * Another connects a client stream to a pipe made by CreateNamedPipe. The last checks that failing
 * imports leave an error code for Marshal.GetLastWin32Error.
 */
using System;
using System.IO.Pipes;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using Xunit;

namespace Valbenor.Native.Tests
{
	public class PipesTests
	{
		[Fact]
		public async Task CallNamedPipeSendsAMessageAndReadsTheReply()
		{
			string		name		= "valbenor-call-" + Guid.NewGuid().ToString( "N" );
			using ( NamedPipeServerStream server = new NamedPipeServerStream( name ) )
			{
				Task	echo		= Task.Run( () =>
				{
					byte[]	buffer		= new byte[64];
					server.WaitForConnection();
					// The echo writes back exactly the bytes it read, so sending five bytes brings
					// back five bytes and "hello".
					server.Write( buffer, 0, server.Read( buffer, 0, buffer.Length ) );
				} );
				StringBuilder	reply		= new StringBuilder( 64 );
				int				read;

				Assert.True( Pipes.CallNamedPipe( @"\\.\pipe\" + name, "hello", 5, reply, reply.Capacity, out read, 5000 ) );
				Assert.Equal( 5, read );
				Assert.Equal( "hello", reply.ToString() );
				await echo;
			}
		}

		[Fact]
		public void CreatedPipeTakesAClientAndDisconnectEndsItsConnection()
		{
			string		name		= "valbenor-create-" + Guid.NewGuid().ToString( "N" );
			Pipes.SECURITY_ATTRIBUTES	attributes	= new Pipes.SECURITY_ATTRIBUTES();
			attributes.iLength	= Marshal.SizeOf( attributes );
			// One instance with 64-byte buffers; on failure the call returns -1 rather than zero.
			IntPtr		pipe		= Pipes.CreateNamedPipe( @"\\.\pipe\" + name, Pipes.PipeOpenMode.Duplex, Pipes.PipeMode.Wait, 1, 64, 64, 0, ref attributes );
			Assert.NotEqual( new IntPtr( -1 ), pipe );

			using ( NamedPipeClientStream client = new NamedPipeClientStream( ".", name ) )
			{
				client.Connect( 1000 );
				// Disconnecting on the server side ends the client's stream, so its next read
				// returns -1.
				Pipes.DisconnectNamedPipe( pipe );
				Assert.Equal( -1, client.ReadByte() );
			}
			// The single instance is free again after the disconnect, so a second client can
			// connect.
			using ( NamedPipeClientStream next = new NamedPipeClientStream( ".", name ) )
				next.Connect( 1000 );
		}

		[Fact]
		public void ImportsMarkedSetLastErrorGiveTheErrorBack()
		{
			Pipes.SECURITY_ATTRIBUTES	attributes	= new Pipes.SECURITY_ATTRIBUTES();
			StringBuilder				reply		= new StringBuilder( 16 );
			int							read;

			Assert.Equal( new IntPtr( -1 ), Pipes.CreateNamedPipe( "no-pipe-name", Pipes.PipeOpenMode.Duplex, Pipes.PipeMode.Wait, 1, 64, 64, 0, ref attributes ) );
			// Each error is read right after its call, before another call can replace it.
			Assert.Equal( 123, Marshal.GetLastWin32Error() );
			// Nobody listens on this fresh name, so the call fails.
			Assert.False( Pipes.CallNamedPipe( @"\\.\pipe\valbenor-nobody-" + Guid.NewGuid().ToString( "N" ), "x", 1, reply, reply.Capacity, out read, 50 ) );
			Assert.Equal( 2, Marshal.GetLastWin32Error() );
			Assert.Equal( IntPtr.Zero, Drawing.GetDC( new IntPtr( 1 ) ) );
			Assert.Equal( 1400, Marshal.GetLastWin32Error() );
		}
	}
}
