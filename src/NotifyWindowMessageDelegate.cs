using System.Windows.Forms;

namespace Valbenor.Native
{
	#region NotifyWindowMessageDelegate

	/// <summary>
	/// Receives each message before default processing. Setting handled stops the message
	/// reaching the base window procedure.
	/// </summary>
	public delegate void NotifyWindowMessageDelegate( ref Message m, ref bool handled );

	#endregion NotifyWindowMessageDelegate
}
