		
/*
 * Tracks whether a file operation is idle, reading or writing.
 */
namespace SolviZa.LemonCore
{
	internal enum TFileReadWriteState
	{
		None,
		Reading,
		Writing,
	}
}
