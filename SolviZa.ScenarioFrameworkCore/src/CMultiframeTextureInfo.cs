/*
 * Asset description for a texture that holds FrameCount frames.
 */
namespace SolviZa.ScenarioFrameworkCore
{
	public class CMultiframeTextureInfo : CAssetInfo
	{
		public readonly int FrameCount;

		public CMultiframeTextureInfo(string path_,int frameCount_)
			:base (path_)
		{
			FrameCount = frameCount_;
		}
	}
}
