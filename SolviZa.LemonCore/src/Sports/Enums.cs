/*
 * Enums for pause-screen use and actions, animation state and Z layers; TZLayer leaves a gap of
 * 100 after SportGraphicsBase, PointStarText and PauseScreenItem, so Background is 0,
 * SportGraphicsBase 1 and SportGraphicsEnd 101.
 */
namespace SolviZa.LemonCore.Sports
{
    enum TPauseScreenUse
    {
        ExitOnly,
        PlayPause,
        None,
    }

    enum TPauseScreenAction
    {
        Pause,
        Resume,
        Restart,
        Exit,
    }

    enum TAnimationState
    {
        Normal,
        Paused,
    }

    enum TZLayer
    {
        Background,
        SportGraphicsBase, SportGraphicsEnd = SportGraphicsBase + 100,
        HudBar,
        HudItem,
        PointStar,
        PointStarText,
        PauseScreen = PointStarText + 100, PauseScreenItem = PauseScreen + 1,
        HighScoreScreen = PauseScreenItem + 100, HighScoreScreenItem = HighScoreScreen + 1,
    }
}
