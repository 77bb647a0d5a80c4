		
/*
 * Connection states from disconnected through handshaking to connected, plus two kinds of failure.
 */
namespace SolviZa.LemonCore
{
	public enum TEegConnectionState
	{
		Disconnected,
		Connecting,
		Handshaking,
		Connected,
		Failed_Connecting,
		Failed_Searching,
	}
}
