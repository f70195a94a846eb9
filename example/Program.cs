/*
 * Runs a Windows Forms window that calls each kind of library wrapper once and then closes itself.
 * Paint calls Draw, which takes a window DC, fills, measures text and draws an edge, printing each
 * result. The Shown handler subclasses the form with a NotifyWindow that logs every message and
 * forces a repaint. It then prints the window rectangle and the connection state, and exchanges
 * one line with a local echo pipe server. Closing is posted with BeginInvoke, so it runs after the
 * Shown handler returns, which ends Application.Run and the program.
 */
using System;
using System.IO.Pipes;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using Color = System.Drawing.Color;

namespace Valbenor.Native.Example
{
	/// <summary>
	/// Uses the library as a Windows Forms program would: watches a form's messages, draws on it,
	/// reads its place, checks the connection and calls a named pipe, then exits by itself.
	/// </summary>
	static class Program
	{
		static void Main()
		{
			Form			form		= new Form();
			// The Rect is rebuilt from ClientRectangle on every paint, so DrawEdge's Adjust inside
			// Draw shrinks only that copy.
			form.Paint		+= delegate { Draw( form.Handle, new Drawing.Rect( form.ClientRectangle ) ); };
			form.Shown		+= delegate
			{
				NotifyWindow	window		= new NotifyWindow( form.Handle );
				// The handler only logs and leaves handled false, so every message still gets its
				// default processing.
				window.OnMessage	+= delegate( ref Message m, ref bool handled ) { Console.WriteLine( "NotifyWindow saw message 0x{0:X4}", m.Msg ); };
				form.Invalidate();
				form.Update();

				Drawing.Rect	bounds;
				Console.WriteLine( "GetWindowRect: {0} {1}", Drawing.GetWindowRect( form.Handle, out bounds ), bounds.ToRectangle() );

				Internet.InternetConnectionFlags	flags	= 0;
				StringBuilder	name		= new StringBuilder( 64 );
				Console.WriteLine( "InternetGetConnectedStateEx: {0}, flags {1}, name '{2}'", Internet.InternetGetConnectedStateEx( ref flags, name, name.Capacity, 0 ), flags, name );

				using ( NamedPipeServerStream server = new NamedPipeServerStream( "valbenor-example" ) )
				{
					Task			echo		= Task.Run( () =>
					{
						byte[]	buffer		= new byte[256];
						server.WaitForConnection();
						// The server reads one message of at most 256 bytes and writes back
						// exactly the bytes it read, so the reply matches what CallNamedPipe sent.
						server.Write( buffer, 0, server.Read( buffer, 0, buffer.Length ) );
					} );
					StringBuilder	reply		= new StringBuilder( 256 );
					int				read;
					string			line		= "hello through a named pipe";
					// Sends the 26 UTF-8 bytes of line, waits up to 5000 ms, then fills reply with
					// the echoed text and read with its byte count.
					bool			called		= Pipes.CallNamedPipe( @"\\.\pipe\valbenor-example", line, Encoding.UTF8.GetByteCount( line ), reply, reply.Capacity, out read, 5000 );
					// Waiting here keeps the server stream open until the echo task has finished
					// with it.
					echo.Wait();
					Console.WriteLine( "CallNamedPipe: {0}, {1} bytes back: '{2}'", called, read, reply );
				}
				form.BeginInvoke( (MethodInvoker)form.Close );
			};
			Application.Run( form );
		}

		/// <summary>
		/// Draws on the window's DC: a filled client area, a measured line of text and a sunken edge.
		/// </summary>
		static void Draw( IntPtr window, Drawing.Rect client )
		{
			IntPtr			dc			= Drawing.GetWindowDC( window );
			IntPtr			brush		= Drawing.CreateSolidBrush( new Drawing.NativeColor( Color.SteelBlue ) );
			Drawing.Rect	text		= new Drawing.Rect( 10, 10, 10, 10 );

			Console.WriteLine( "FillRect: {0}", Drawing.FillRect( dc, ref client, brush ) );
			// CalcRect only measures and draws nothing: text starts as an empty box at (10,10) and
			// comes back grown to fit the string.
			Console.WriteLine( "DrawText with CalcRect: height {0}, {1}", Drawing.DrawText( dc, "Valbenor.Native", -1, ref text, Drawing.DrawTextStyle.CalcRect ), text.ToRectangle() );
			// Adjust makes DrawEdge shrink client by the edge's width, so the printed rectangle is
			// the area inside the border.
			Console.WriteLine( "DrawEdge: {0}, inside {1}", Drawing.DrawEdge( dc, ref client, Drawing.EdgeStyle.EdgeSunken, Drawing.BorderType.Rect | Drawing.BorderType.Adjust ), client.ToRectangle() );
			// The brush and the DC are freed in the same call that created them, so each paint
			// creates and frees the same GDI objects.
			Console.WriteLine( "DeleteObject: {0}", Drawing.DeleteObject( brush ) );
			Console.WriteLine( "ReleaseDC: {0}", Drawing.ReleaseDC( window, dc ) );
		}
	}
}
