namespace Valbenor.Native
{
	#region NotifyWindowType

	/// <summary>
	/// The parent that a NotifyWindow of its own is created under. The values are the parent
	/// handles that NotifyWindow passes on.
	/// </summary>
	public enum NotifyWindowType
	{
		MessageOnly			= -3,
		Desktop				=  0,
	}

	#endregion NotifyWindowType
}
