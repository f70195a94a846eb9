/*
 * Checks NotifyWindow's hook on an existing form. OnMessage runs before default processing,
 * handled decides whether that processing runs, and Dispose removes the hook while the form's
 * window stays alive. The assembly attribute makes xUnit run every test in the assembly one at a
 * time.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior( DisableTestParallelization = true )]

namespace Valbenor.Native.Tests
{
	public class NotifyWindowTests
	{
		/// <summary>
		/// Keeps the result of the last paint message after NotifyWindow has handled it.
		/// </summary>
		class ResultWindow : NotifyWindow
		{
			public	System.IntPtr	paintResult;

			public			ResultWindow( System.IntPtr handle ) : base( handle )	{ }
			/// <summary>
			/// Result is read after base.WndProc, so it shows whether default processing replaced
			/// the value the handler set.
			/// </summary>
			protected override void WndProc( ref Message m )						{ base.WndProc( ref m ); if ( m.Msg == 0x000F ) paintResult = m.Result; }
		}

		[Fact]
		public void SubclassedFormRaisesOnMessageBeforeDefaultProcessingAndDisposeReleasesIt()
		{
			using ( Form form = new Form() )
			{
				form.Show();
				ResultWindow	window		= new ResultWindow( form.Handle );
				int				seen		= 0;
				bool			stop		= false;
				window.OnMessage	+= delegate( ref Message m, ref bool handled ) { if ( m.Msg == 0x000F ) { seen++; m.Result = (System.IntPtr)42; handled = stop; } };

				form.Invalidate();
				form.Update();
				Assert.Equal( 1, seen );
				// With handled false, default processing still runs and replaces the handler's 42
				// with zero.
				Assert.Equal( System.IntPtr.Zero, window.paintResult );

				stop		= true;
				form.Invalidate();
				form.Update();
				Assert.Equal( 2, seen );
				Assert.Equal( (System.IntPtr)42, window.paintResult );

				window.Dispose();
				Assert.True( form.IsHandleCreated );
				form.Invalidate();
				form.Update();
				// After Dispose the handler sees no more paint messages, and the second Dispose
				// below must not throw.
				Assert.Equal( 2, seen );
				window.Dispose();
			}
		}

		[Fact]
		public void RejectsATypeOutsideTheEnum()
		{
			Assert.Throws<InvalidEnumArgumentException>( () => new NotifyWindow( (NotifyWindowType)7 ) );
		}
	}
}
