/*
 * Layout positions, timings and scales for the football scenario. Most offsets share X 256, the
 * midpoint of the 512 gap between the two PlayerPositions entries.
 */
using SolviZa.ScenarioFrameworkCore;
using Microsoft.Xna.Framework;

namespace SolviZa.LemonCore.Sports.Neuro.FootballScenario
{
  static class FootballConstants
  {
    public static readonly Vector2[] PlayerPositions = new Vector2[] { new Vector2(0, 0), new Vector2(512, 0) };
    public static readonly Vector2 BackgroundOffset = new Vector2(0, 73);

    public static readonly Vector2 GoalPostCenterOffset = new Vector2(256, 252);

    /// <summary>
    /// Six entries, the same count as FanOffsets; Fan2 and Fan4 each appear twice.
    /// </summary>
    public static readonly CAnimatedTextureInfo[] FanAssets = new CAnimatedTextureInfo[]
    {
      Textures.Fan1, 
      Textures.Fan2, 
      Textures.Fan2,
      Textures.Fan3, 
      Textures.Fan4,
      Textures.Fan4,
    };

    public static readonly Vector2[] FanOffsets = new Vector2[]
    {
      new Vector2(7, 246),
      new Vector2(92, 209),
      new Vector2(407, 268),
      new Vector2(318, 236),
      new Vector2(9, 192),
      new Vector2(395, 181),
    };

    /// <summary>
    /// Two entries, 110 units to either side of the centre X 256.
    /// </summary>
    public static readonly Vector2[] RefereeOffsets = new Vector2[]
    {
      new Vector2(146, 250),
      new Vector2(366, 250),
    };

    public static readonly Vector2 BallIdleOffset = new Vector2(256, 820);
    /// <summary>
    /// X positions 100 and 412 lie 156 units to either side of the idle centre X 256.
    /// </summary>
    public const int BallIdleLeftOffset = 100;
    public const int BallIdleRightOffset = 412;
    public const float BallEnterSpeed = 0.05f;
    public const float BallIdleSpeed = 0.25f;

    public static readonly Vector2 BallKickOffset = new Vector2(256, 730);

    public static readonly Vector2 LeftFootOffset = new Vector2(204, 745);
    public static readonly Vector2 RightFootOffset = new Vector2(270, 745);

    /// <summary>
    /// Shared Y for the three ball-up targets, which sit at X 206, 256 and 306, that is, 50 units
    /// to either side of the centre.
    /// </summary>
    private const int BallUpYOffset = 175;
    public static readonly Vector2 BallUpCenterOffset = new Vector2(256, BallUpYOffset);
    public static readonly Vector2 BallUpLeftOffset = new Vector2(206, BallUpYOffset);
    public static readonly Vector2 BallUpRightOffset = new Vector2(306, BallUpYOffset);
    /// <summary>
    /// The kick up and the kick down together take 1750 ms.
    /// </summary>
    public const int KickUpMs = 1000;
    public const double KickUpScale = 0.5;

    public static readonly Vector2 BallDownOffset = new Vector2(256, 325);
    public const int KickDownMs = 750;
    public const double KickDownScale = 0.2;

    public const int BallBounceMs = 3000;

    public const int FootAppearMs = 50;
  }
}
