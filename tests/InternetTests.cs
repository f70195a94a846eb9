/*
 * Compares the two connected-state calls with each other and with the machine's network
 * interfaces. Connected must match the Lan flag, and the Ex call's name must be an interface name
 * exactly when connected.
 */
using System.Linq;
using System.Net.NetworkInformation;
using System.Text;
using Xunit;

namespace Valbenor.Native.Tests
{
	public class InternetTests
	{
		[Fact]
		public void ConnectedStateGivesTheFlagsAndTheConnectionsName()
		{
			Internet.InternetConnectionFlags	flags		= 0;
			Internet.InternetConnectionFlags	exFlags		= 0;
			StringBuilder						name		= new StringBuilder( 64 );
			bool								connected	= Internet.InternetGetConnectedState( ref flags, 0 );

			Assert.Equal( connected, ( flags & Internet.InternetConnectionFlags.Lan ) != 0 );
			Assert.Equal( connected, Internet.InternetGetConnectedStateEx( ref exFlags, name, name.Capacity, 0 ) );
			Assert.Equal( flags, exFlags );
			Assert.Equal( connected, NetworkInterface.GetAllNetworkInterfaces().Any( i => i.Name == name.ToString() ) );
			// Passing 1 as the last argument makes the call return false.
			Assert.False( Internet.InternetGetConnectedState( ref flags, 1 ) );
		}
	}
}
