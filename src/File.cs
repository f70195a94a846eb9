/*
 * Declares an empty File class in the native namespace that cannot be instantiated.
 */
namespace Valbenor.Native
{
	#region File
	public class File
	{
		private File()
		{
		}
	}
	#endregion File
}
