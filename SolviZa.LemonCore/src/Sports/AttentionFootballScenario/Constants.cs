/*
 * Tuning values for the attention football game: screen positions for the background, referees,
 * fans and ball; the ball's movement bounds and speeds; state timings in milliseconds; point
 * values; and a 20-entry difficulty table. CGlow reads the glow timings and reaction thresholds,
 * and the scenario reads the positions and MaxPoints.
 */
using SolviZa.ScenarioFrameworkCore;
using Microsoft.Xna.Framework;
using System.Collections.Generic;

namespace SolviZa.LemonCore.Sports.AttentionFootballScenario
{
    static class Constants
    {
        //Positions
        public const int BallBottom = 680, BallTop = 480;
        public static readonly Vector2 BackgroundPosition = new Vector2(0, 73);
        public static readonly Vector2[] RefereePositions = new Vector2[] { new Vector2(402, 250), new Vector2(622, 250) };
        /// <summary>
        /// Paired by index with FanPositions, so both arrays must keep the same length of 10.
        /// </summary>
        public static readonly CAnimatedTextureInfo[] FanInfos = new CAnimatedTextureInfo[] { Textures.Fan1, Textures.Fan1, Textures.Fan2, Textures.Fan2, Textures.Fan2, Textures.Fan3, Textures.Fan3, Textures.Fan4, Textures.Fan4, Textures.Fan4 };
        public static readonly Vector2[] FanPositions = new Vector2[] { new Vector2(20, 140), new Vector2(906, 162), new Vector2(186, 166), new Vector2(195, 190), new Vector2(646, 227), new Vector2(239, 230), new Vector2(764, 231), new Vector2(3, 242), new Vector2(934, 246), new Vector2(589, 166) };
        public static readonly Vector2 BallStartCenter = new Vector2(512, 830);

        //Mechanics
        public const float IdleRiseSpeed = 0.1f;
        /// <summary>
        /// The corner points lie at BallBottom, at the left and right limits of the ball.
        /// </summary>
        public const int BallLeft = 134, BallRight = 980;
        public static readonly Vector2 BallLeftCorner = new Vector2(BallLeft, BallBottom);
        public static readonly Vector2 BallRightCorner = new Vector2(BallRight, BallBottom);
        /// <summary>
        /// BallDist is BallRight minus BallLeft, which is 980 − 134 = 846.
        /// </summary>
        const float BallDist = 846;
        /// <summary>
        /// MaxBallSpeed is BallDist/1000, MinBallSpeed is BallDist/3000 and BallSpeedChange is
        /// BallDist/15000. The Straight, Arch and RandomLine rows of DifficultyInfos use BallDist
        /// divided by durations in 100 ms steps, for example 846/2900 ≈ 0.2917. The RandomPop rows
        /// instead hold values falling from 1000 to 600.
        /// </summary>
        public const float MinBallSpeed = 0.282f, MaxBallSpeed = 0.846f, BallSpeedChange = 0.0564f;
        public const int BallRndLeft = 44, BallRndRight = 980;
        public static readonly Vector2 FootLeftOffset = new Vector2(-52, 15), FootRightOffset = new Vector2(14, 15);

        //State machine
        public const int FootAppearMs = 50, KickAnimMs = 1500, FadeMs = 300, MissBounceMs = 3000, MinNonGlowMs = 1000, MaxNonGlowMs = 9000, GlowMs = 2100;
        public const float KickScoreScale = 0.2f, KickMissScale = 0.25f;

        //Points
        public const int MaxPoints = 100, MissPoints = -25;
        public static readonly Vector2 GoalCenter = new Vector2(512, 175), GoalLeft = GoalCenter + new Vector2(-50, 0), GoalRight = GoalCenter + new Vector2(50, 0);
        /// <summary>
        /// Each 100 ms past 400 ms costs 5 points, from 100 at or under 400 ms down to 15 at or
        /// under 2100 ms. GetPoints depends on these keys being in ascending order.
        /// </summary>
        public static readonly Dictionary<int, int> ReactionThresholds = new Dictionary<int, int>()
        {
            { 400, MaxPoints },
            { 500, 95 },
            { 600, 90 },
            { 700, 85 },
            { 800, 80 },
            { 900, 75 },
            { 1000, 70 },
            { 1100, 65 },
            { 1200, 60 },
            { 1300, 55 },
            { 1400, 50 },
            { 1500, 45 },
            { 1600, 40 },
            { 1700, 35 },
            { 1800, 30 },
            { 1900, 25 },
            { 2000, 20 },
            { 2100, 15 }
        };
        /// <summary>
        /// Given by CGlow.GetPoints for a kick made when no glow is showing.
        /// </summary>
        public const int ErrantKickPoints = -50;

        //Difficulty
        public static readonly CDifficultyInfo[] DifficultyInfos = new CDifficultyInfo[]
        {
            new CDifficultyInfo(TIdleStyle.Straight, MinBallSpeed),
            new CDifficultyInfo(TIdleStyle.Straight, 0.29172415f),
            new CDifficultyInfo(TIdleStyle.Straight, 0.30214286f),
            new CDifficultyInfo(TIdleStyle.Straight, 0.31333333f),
            new CDifficultyInfo(TIdleStyle.Straight, 0.32538462f),
            new CDifficultyInfo(TIdleStyle.Arch, 0.30214286f),
            new CDifficultyInfo(TIdleStyle.Arch, 0.31333333f),
            new CDifficultyInfo(TIdleStyle.Arch, 0.32538462f),
            new CDifficultyInfo(TIdleStyle.Arch, 0.3384f),
            new CDifficultyInfo(TIdleStyle.Arch, 0.3525f),
            new CDifficultyInfo(TIdleStyle.RandomLine, 0.32538462f),
            new CDifficultyInfo(TIdleStyle.RandomLine, 0.3384f),
            new CDifficultyInfo(TIdleStyle.RandomLine, 0.3525f),
            new CDifficultyInfo(TIdleStyle.RandomLine, 0.36782607f),
            new CDifficultyInfo(TIdleStyle.RandomLine, 0.38454545f),
            new CDifficultyInfo(TIdleStyle.RandomPop, 1000f),
            new CDifficultyInfo(TIdleStyle.RandomPop, 900f),
            new CDifficultyInfo(TIdleStyle.RandomPop, 800f),
            new CDifficultyInfo(TIdleStyle.RandomPop, 700f),
            new CDifficultyInfo(TIdleStyle.RandomPop, 600f)
        };
    }
}
