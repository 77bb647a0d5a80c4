/*
 * Asset description for a WAV sound that also stores its length in milliseconds.
 */
namespace SolviZa.ScenarioFrameworkCore
{
	public class CWavInfo : CAssetInfo
	{
		public readonly int Milliseconds;

		public CWavInfo(string path_,int milliseconds_)
			:base (path_)
		{
			Milliseconds = milliseconds_;
		}
	}
}
