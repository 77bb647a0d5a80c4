/*
 * Describes a multi-frame texture asset, adding how it animates and how many milliseconds each
 * frame lasts (100 by default).
 */
namespace SolviZa.ScenarioFrameworkCore
{
	public class CAnimatedTextureInfo : CMultiframeTextureInfo
	{
		public readonly TAnimationStyle AnimationStyle;
		public readonly int FrameMs;

		public  CAnimatedTextureInfo(string path_,int frameCount_,TAnimationStyle animationStyle_ = TAnimationStyle.None,int frameMs_ = 100)
			:base (path_,frameCount_)
		{
			AnimationStyle = animationStyle_;
			FrameMs = frameMs_;
		}
	}
}
