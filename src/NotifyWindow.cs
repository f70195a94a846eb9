using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace Valbenor.Native
{
	#region NotifyWindow

	/// <summary>
	/// This small wrapper lets any class, regardless of its current inheritance hierarchy,
	/// receive Windows messages directly.  It does this by creating a message window which
	/// captures Windows messages which are converted to events for the user class.
	/// </summary>
	public class NotifyWindow: NativeWindow, IDisposable
	{
		#region events

		/// <summary>
		/// Raised before default processing. A handler sets its handled flag to stop the message
		/// reaching the base window procedure.
		/// </summary>
		public event NotifyWindowMessageDelegate				OnMessage;

		#endregion events

		#region fields

		/// <summary>
		/// Set by the handle constructor: the window belongs to its owner, so Dispose releases it.
		/// </summary>
		private	bool											subclassed;

		#endregion fields

		#region constructor

		/// <summary>
		/// Subclasses an existing window, so messages to that handle pass through WndProc.
		/// </summary>
		public				NotifyWindow( IntPtr handle )								
		{ 
			this.AssignHandle(handle); 
			this.subclassed	= true;
		}

		/// <summary>
		///     Initializes a new instance of the NativeWindow class.
		/// </summary>
		public				NotifyWindow( NotifyWindowType type )
		{
			// Rejects values outside the enum, so that only the two parent choices below are ever
			// used.
			if ( !Enum.IsDefined( typeof( NotifyWindowType ), type ) )
				throw new InvalidEnumArgumentException( "type", (int)type, typeof( NotifyWindowType ) );
			CreateParams	cp		= new CreateParams();

			// MessageOnly = -3
			// Desktop = 0
			// Child Window to the Desktop (allows native top level windows)
			if ( type == NotifyWindowType.MessageOnly )
				cp.Parent	= new IntPtr( -3 );
		    else 
				cp.Parent	= new IntPtr( 0 );
			// The handle exists once the constructor returns, so messages can arrive as soon as a
			// handler is attached.
			CreateHandle(cp);
		}

		#endregion constructor

		#region destructor

		/// <summary>
		///     Called by the IDispsable interface.
		///     This can be called by user code, which is why Dispose is public
		///     in this base class, not like others.
		/// </summary>
		public	void		Dispose()											
		{
			// The zero check lets Dispose run more than once without destroying the handle twice.
			// A subclassed window is only released, and goes on living.
			if ( this.Handle != IntPtr.Zero )
			{
				if ( this.subclassed )
					this.ReleaseHandle();
				else
					this.DestroyHandle();
			}
		}

		#endregion destructor

		#region overrides

		protected override void WndProc(ref Message m)
		{
			bool			handled		= false;

			// With no subscriber, every message goes straight to default handling.
			if ( this.OnMessage != null )
				this.OnMessage( ref m, ref handled); 

			if ( !handled )
				base.WndProc(ref m); 
		}

		#endregion overrides
	}

	#endregion NotifyWindow
}
