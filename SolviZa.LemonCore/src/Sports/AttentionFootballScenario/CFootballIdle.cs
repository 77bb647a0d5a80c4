/*
 * Runs a football that follows positions from a pattern helper, with a glow drawn over it, and
 * turns touches on the ball into kicks. Each frame, Update moves the ball and glow to the
 * pattern's current position and hides the foot sprite once its display time is up. A touch inside
 * the ball's bounds while kicking is enabled shows the foot, plays a random kick sound, scores the
 * glow's points and raises Kicked. When the glow reports a miss, Missed is raised and the speed
 * drops one step. Reset or SetVisible(true) must place the ball before Update has anything to
 * move.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using SolviZa.ScenarioFrameworkCore;

namespace SolviZa.LemonCore.Sports.AttentionFootballScenario
{
    class CFootballIdle : IDisposable
    {
        #region Delegates

        /// <summary>
        /// Carries the ball's position at the moment of the kick and the points the glow gave,
        /// which may be zero.
        /// </summary>
        public delegate void KickEvent(CFootballIdle sender, Vector2 position, int points);

        #endregion

        #region Data Members

        private CTouchManager TouchManager;
        private CSoundSystem SoundSystem;

        /// <summary>
        /// Drawn one layer above the ball (zBase + 1), and its Missed event lowers the difficulty.
        /// </summary>
        private CGlow Glow;

        private CMultiframeDrawable Football;
        private CIdlePatterns PatternHelper;

        /// <summary>
        /// Backing field for KickEnabled; the setter also keeps Glow.Enabled in step.
        /// </summary>
        private bool _KickEnabled;

        private CTextureDrawable Foot;
        /// <summary>
        /// Time since the last kick showed the foot; Kick resets it and Update compares it with
        /// Constants.FootAppearMs.
        /// </summary>
        private TimeSpan FootTime;

        private Random Rng = new Random();

        /// <summary>
        /// Sum of Glow.StateTime over kicks that earned points, and the count of those kicks;
        /// GetAverageReactionMs uses both and Reset clears them.
        /// </summary>
        private TimeSpan KickTime;
        private int KickCount;
     
        #endregion

        #region Events

        /// <summary>
        /// Raised on every hit on the ball while kicking is enabled, including hits that earn zero
        /// points.
        /// </summary>
        public KickEvent Kicked;
        public SimpleDelegate<CFootballIdle> Missed;

        #endregion

        #region Properties

        public bool KickEnabled
        {
            get { return _KickEnabled; }
            set
            {
                _KickEnabled = value;
                // The glow is active only when kicking is allowed and the ball is visible;
                // SetVisible applies the same rule when visibility changes.
                Glow.Enabled = _KickEnabled && Football.Visible;
            }
        }

        public Vector2 Position
        {
            get { return Football.Position; }
        }

        public int DifficultyIndex
        {
            get { return PatternHelper.DifficultyIndex; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// The ball starts at Constants.BallStartCenter and the foot at the origin; the glow's miss
        /// handler and the touch handler are wired here.
        /// </summary>
        public CFootballIdle(IScenarioSystems scenarioSystems, CTouchManager touchManager_, CSoundSystem soundSystem_, int zBase, CGameData gameData)
        {
            TouchManager = touchManager_;
            SoundSystem = soundSystem_;

            Glow = new CGlow(scenarioSystems, zBase + 1);
            Glow.Missed += new CGlow.Event(Glow_Missed);

            Football = new CMultiframeDrawable(scenarioSystems, 
                zBase, Constants.BallStartCenter, 
                Textures.Football);
            Football.Alignment = TImageAlignment.Center;

            Foot = new CTextureDrawable(scenarioSystems, zBase, Vector2.Zero, Textures.Shoe);

            PatternHelper = new CIdlePatterns(gameData);

            TouchManager.Pressed += new CTouchManager.Event(TouchManger_Pressed);
        }

        public void Dispose()
        {
            if (TouchManager != null)
            {
                // Removing a new delegate instance works because delegate equality compares the
                // target and the method.
                TouchManager.Pressed -= new CTouchManager.Event(TouchManger_Pressed);
                TouchManager = null;
            }
            SafeDispose.Dispose(ref Football);
            SafeDispose.Dispose(ref Foot);
        }

        #endregion

        #region Public

        public void SetVisible(bool visible)
        {
            Football.Visible = visible;
            Glow.Enabled = visible && KickEnabled;

            if (visible)
            {
                Football.Position = PatternHelper.Position;
                Glow.Position = PatternHelper.Position;
            }
            else
            {
                // Hiding the ball passes null to the pattern helper's Reset instead of a
                // difficulty index.
                PatternHelper.Reset(null);
            }
        }

        public void Update(GameTime gameTime)
        {
            // The foot timer runs before the visibility check, so the foot still disappears while
            // the ball is hidden.
            if (Foot.Visible)
            {
                FootTime += gameTime.ElapsedGameTime;
                if (FootTime.TotalMilliseconds >= Constants.FootAppearMs)
                {
                    Foot.Visible = false;
                }
            }

            // While hidden, the glow and the pattern stop advancing.
            if (!Football.Visible)
            {
                return;
            }

            Glow.Update(gameTime);

            PatternHelper.Update(gameTime);
            Football.Position = PatternHelper.Position;
            Glow.Position = PatternHelper.Position;
        }

        public void ChangeSpeed(bool faster)
        {
            // Moves one step from the current index, e.g. 2 becomes 3 when faster and 1 when
            // slower; no clamping happens here.
            int difficultyIndex = faster ? PatternHelper.DifficultyIndex + 1 : PatternHelper.DifficultyIndex - 1;
            PatternHelper.Reset(difficultyIndex);
        }

        #endregion

        #region Private

        private void TouchManger_Pressed(CTouchManager sender, int touchId, Vector2 position)
        {
            if (!Football.Visible)
            {
                return;
            }
            if (!KickEnabled)
            {
                return;
            }
            // The ball's rectangle is built from its top-left corner and size, and a 1x1 touch
            // rectangle is tested against it. For example, with a top-left of (100,200) and a
            // 64x64 ball, a touch at (130,250) hits and a touch at (170,250) misses.
            Vector2 absolutePosition = Football.GetRelativePosition(TImageAlignment.TopLeft);
            Rectangle ballBounds = new Rectangle(
                (int)absolutePosition.X, (int)absolutePosition.Y, 
                (int)Football.Width, (int)Football.Height);

            Rectangle touchRect = new Rectangle((int)position.X, (int)position.Y, 
                1, 1);

            if (touchRect.Intersects(ballBounds))
            {
                Kick();
            }
        }

        private void Kick()
        {
            // A ball at X=300 uses the left offset; at X=512 or more it uses the right offset.
            Vector2 footOffset = Football.Position.X < 512f ? 
                Constants.FootLeftOffset : Constants.FootRightOffset;
            Foot.Position = Football.Position + footOffset;
            Foot.Visible = true;
            FootTime = TimeSpan.Zero;

            CWavInfo wav = SportsWavs.Kicks[Rng.Next(SportsWavs.Kicks.Length)];
            SoundSystem.Play(wav);

            // Only kicks with positive points add to the reaction-time totals.
            int earnedPoints = Glow.GetPoints();
            if (earnedPoints > 0)
            {
                KickCount++;
                KickTime += Glow.StateTime;
            }

            if (Kicked != null)
            {
                Kicked(this, Football.Position, earnedPoints);
            }
        }

        private void Glow_Missed(CGlow sender)
        {
            if (Missed != null)
            {
                Missed(this);
            }
            // Listeners hear about the miss before the speed drops.
            ChangeSpeed(false);
        }

        /// <summary>
        /// Shows the ball, restarts the pattern at the given index, resets the glow, snaps both to
        /// the start position and clears the statistics; KickEnabled is left unchanged.
        /// </summary>
        public void Reset(int difficultyIndex)
        {
            Football.Visible = true;
            PatternHelper.Reset(difficultyIndex);
            Glow.Reset();
            Football.Position = PatternHelper.Position;
            Glow.Position = PatternHelper.Position;

            KickTime = TimeSpan.Zero;
            KickCount = 0;
        }

        public float GetAverageReactionMs()
        {
            // Returns -1 when no kick has scored. For example, scoring kicks at 300, 450 and 600
            // ms give 1350/3 = 450.
            if (KickCount == 0)
            {
                return -1;
            }
            else
            {
                return (float)(KickTime.TotalMilliseconds / KickCount);
            }
        }

        #endregion
    }
}
