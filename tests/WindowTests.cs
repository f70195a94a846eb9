/*
 * Runs the window-level wrappers against a real, shown form and pumps its messages with
 * Application.DoEvents. One test takes and releases DCs, compares GetWindowRect with the form's
 * bounds and waits for InvalidateRect to cause a Paint. The other uses PeekMessage to show how the
 * window filter, the message range and the remove flag act on a queued message.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Valbenor.Native.Tests
{
	public class WindowTests
	{
		[Fact]
		public void FormWindowGivesDCsItsRectAndRepaintsWhenInvalidated()
		{
			using ( Form form = new Form() )
			{
				int				painted		= 0;
				form.Paint		+= delegate { painted++; };
				form.Show();
				Application.DoEvents();

				IntPtr			dc			= Drawing.GetDC( form.Handle );
				IntPtr			windowDC	= Drawing.GetWindowDC( form.Handle );
				Assert.NotEqual( IntPtr.Zero, dc );
				Assert.NotEqual( IntPtr.Zero, windowDC );
				// ReleaseDC returns 1 for each DC it releases.
				Assert.Equal( 1, Drawing.ReleaseDC( form.Handle, dc ) );
				Assert.Equal( 1, Drawing.ReleaseDC( form.Handle, windowDC ) );

				Drawing.Rect	rect;
				Assert.True( Drawing.GetWindowRect( form.Handle, out rect ) );
				Assert.Equal( form.Bounds, rect.ToRectangle() );

				Drawing.Rect	client		= new Drawing.Rect( form.ClientRectangle );
				painted			= 0;
				Assert.True( Drawing.InvalidateRect( form.Handle, ref client, true ) );
				// Pumps at most 100 rounds of 10 ms, about one second in all, until the Paint
				// handler has run.
				for ( int i = 0; i < 100 && painted == 0; i++ )
				{
					Thread.Sleep( 10 );
					Application.DoEvents();
				}
				Assert.True( painted > 0 );
			}
		}

		[Fact]
		public void PeekMessageFiltersByWindowAndRangeAndRemovesWhenAsked()
		{
			using ( Form form = new Form() )
			{
				form.Show();
				Drawing.Rect	client		= new Drawing.Rect( form.ClientRectangle );
				Messages.Msg	msg;
				// Removes every queued message first, so the only one left is the one
				// InvalidateRect queues next.
				while ( Messages.PeekMessage( out msg, IntPtr.Zero, 0, 0, 1 ) ) { }
				Assert.True( Drawing.InvalidateRect( form.Handle, ref client, true ) );

				// A window handle of 1 and a range that leaves out 0x000F both find nothing; with
				// 0 as the last argument the message stays queued.
				Assert.False( Messages.PeekMessage( out msg, new IntPtr( 1 ), 0, 0, 0 ) );
				Assert.False( Messages.PeekMessage( out msg, form.Handle, 0x0010, 0x0020, 0 ) );
				Assert.True( Messages.PeekMessage( out msg, IntPtr.Zero, 0x000F, 0x000F, 0 ) );
				Assert.Equal( form.Handle, msg.windowHandle );
				Assert.Equal( 0x000F, msg.message );
				// The message records the cursor position, which matches Control.MousePosition
				// while the cursor doesn't move.
				Assert.Equal( Control.MousePosition, new System.Drawing.Point( msg.point.X, msg.point.Y ) );
				// Passing 1 removes the message, so nothing is left for the form.
				Assert.True( Messages.PeekMessage( out msg, form.Handle, 0, 0, 1 ) );
				Assert.False( Messages.PeekMessage( out msg, form.Handle, 0, 0, 0 ) );
			}
		}
	}
}
