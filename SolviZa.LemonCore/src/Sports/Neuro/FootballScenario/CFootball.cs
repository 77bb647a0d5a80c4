/*
 * Animates a football that drifts back and forth beside a left edge and plays queued kicks as
 * score or miss animations. Shoot only enqueues an outcome. Update dispatches on State, and the
 * idle motion starts the next queued kick once the ball crosses the kick point at kick height.
 * Every kick runs a shared up phase, then either a drop into the background for a score or a
 * fading bounce for a miss, and both return through StartIdle. AnimTime and AnimUp carry the phase
 * progress from frame to frame.
 */
using System;
using System.Collections.Generic;
using SolviZa.ScenarioFrameworkCore;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace SolviZa.LemonCore.Sports.Neuro.FootballScenario
{
	internal class CFootball : IDisposable
	{
		/// <summary>
		/// Invoked once per kick at the end of the up phase, with true only for a score.
		/// </summary>
		public FootballDelegate RefCall;
		private enum TState
		{
			Idle,
			ScoreAnim,
			MissAnim
		}

		/// <summary>
		/// Stays true while a kick plays or any kick is still queued.
		/// </summary>
		public bool Animating { get { return State != TState.Idle || KickQueue.Count > 0; } }
		public Vector2 Position { get { return Sprite.Position; } }

		private readonly CSoundSystem SoundSystem;
		private readonly Vector2 LeftEdge;
		private readonly Vector2 RightEdge;
		private readonly int ZForeground;
		private readonly int ZBackground;

		private CAnimatedDrawable Sprite;
		private CTextureDrawable LeftFoot;
		private CTextureDrawable RightFoot;
		private TState State;
		private TimeSpan AnimTime;
		private bool AnimUp;
		private Vector2 UpAnimDestination;
		private bool BounceLeft;
		private bool IdleLeft = true;

		private Queue<TState> KickQueue = new Queue<TState>(1);
		private Random Rng = new Random();

		public CFootball(IScenarioSystems scenarioSystems,
					     CSoundSystem soundSystem_,
						 int zForeground_,
						 int zBackground_,
						 int leftEdge_)
		{
			SoundSystem = soundSystem_;
			ZForeground = zForeground_;
			ZBackground = zBackground_;
			LeftEdge = new Vector2(leftEdge_, 0f);
			// Half the screen width to the right of LeftEdge; a width of 800 and a left edge of
			// 100 give an X of 500.
			RightEdge = new Vector2(scenarioSystems.DrawManager.Width / 2f, 0f) + LeftEdge;

			// Ball sprite:
			Vector2 pos = LeftEdge + FootballConstants.BallIdleOffset;
			Sprite = new CAnimatedDrawable(scenarioSystems,
				                           ZForeground,
				                           pos,
				                           Textures.Football,
				                           false);
			Sprite.Alignment = TImageAlignment.Center;

			// Left foot:
			pos = LeftEdge + FootballConstants.LeftFootOffset;
			LeftFoot = new CTextureDrawable(scenarioSystems,
				                            ZForeground,
				                            pos,
				                            Textures.Shoe);
			LeftFoot.Visible = false;

			// Right foot:
			pos = LeftEdge + FootballConstants.RightFootOffset;
			RightFoot = new CTextureDrawable(scenarioSystems,
				                             ZForeground,
				                             pos,
				                             Textures.Shoe);
			RightFoot.Visible = false;
		}

		public void Dispose()
		{
			SafeDispose.Dispose(ref Sprite);
			SafeDispose.Dispose(ref LeftFoot);
			SafeDispose.Dispose(ref RightFoot);
		}

		public void Update(GameTime gameTime)
		{
			switch (State)
			{
				case TState.Idle:
					UpdateIdle(gameTime);
					break;

				case TState.ScoreAnim:
					UpdateScoreAnim(gameTime);
					break;

				case TState.MissAnim:
					UpdateMissAnim(gameTime);
					break;

				default:
					throw new Exception("Unexpected football state" + State);
			}
		}

		public void Shoot(bool succees)
		{
			if (succees)
			{
				KickQueue.Enqueue(TState.ScoreAnim);
			}
			else
			{
				KickQueue.Enqueue(TState.MissAnim);
			}
		}

		public void Reset()
		{
			StartIdle();
		}

		private void StartIdle()
		{
			State = TState.Idle;
			// Undoes everything the kick phases change: position, frame, scale, the z layer
			// changed by a score, and the opacity faded by a miss.
			Sprite.Position = LeftEdge + FootballConstants.BallIdleOffset;
			Sprite.AnimationStyle = TAnimationStyle.ForwardLoop;
			Sprite.CurrentFrame = 0;
			Sprite.ResetScale();
			Sprite.ZLayer = ZForeground;
			Sprite.Opacity = 1f;
		}

		private void UpdateIdle(GameTime gameTime)
		{
			// X Position:
			float deltaX = (float)gameTime.ElapsedGameTime.TotalMilliseconds * FootballConstants.BallIdleSpeed;
			float min = LeftEdge.X + FootballConstants.BallIdleLeftOffset;
			float max = LeftEdge.X + FootballConstants.BallIdleRightOffset;
			float x;
			if (IdleLeft)
			{
				x = Sprite.Position.X - deltaX;
				// Reflects any overshoot back inside the range: with min 100 and a new x of 96,
				// spill is 4, x becomes 104 and the direction flips.
				float spill = min - x;
				if (spill >= 0)
				{
					x = min + spill;
					IdleLeft = false;
				}
			}
			else
			{
				x = Sprite.Position.X + deltaX;
				float spill = x - max;
				if (spill >= 0)
				{
					x = max - spill;
					IdleLeft = true;
				}
			}

			// Y Position:
			float deltaY = (float)gameTime.ElapsedGameTime.TotalMilliseconds * FootballConstants.BallEnterSpeed;
			float y = Sprite.Position.Y - deltaY;
			// LeftEdge has Y 0, so this offset's Y is also the goal's Y used below; the ball rises
			// until it reaches that height.
			if (y < FootballConstants.BallKickOffset.Y)
			{
				y = FootballConstants.BallKickOffset.Y;
			}

			Vector2 oldPosition = Sprite.Position;
			Sprite.Position = new Vector2(x, y);
			if (KickQueue.Count > 0)
			{
				// Detect when the ball crossed the Football Goal:
				Vector2 goal = LeftEdge + FootballConstants.BallKickOffset;
				// A change of sign in X relative to the kick point means the ball passed it this
				// frame. Math.Sign gives 0 for an exact hit, so landing exactly on the point also
				// counts. The Y test holds kicks back until the ball has risen to kick height.
				int oldSign = Math.Sign(oldPosition.X - goal.X);
				Vector2 sprPosRelativeToGoal = Sprite.Position - goal;
				int newSign = Math.Sign(sprPosRelativeToGoal.X);
				if (Math.Abs(sprPosRelativeToGoal.Y) < 1f &&
					oldSign != newSign)
				{
					StartNextKick();
				}
			}
		}

		private void StartNextKick()
		{
			// Snaps the ball to the kick point and zeroes AnimTime and AnimUp so the up phase
			// starts fresh.
			State = KickQueue.Dequeue();
			Sprite.Position = LeftEdge + FootballConstants.BallKickOffset;
			Sprite.AnimationStyle = TAnimationStyle.ToLastFrame;
			AnimTime = TimeSpan.Zero;
			AnimUp = true;
			UpAnimDestination = LeftEdge + FootballConstants.BallUpLeftOffset;
			bool kickWithLeftFoot = Rng.Next(2) == 0;
			switch (State)
			{
				case TState.MissAnim:
					// The same random bit picks both the visible foot and the side of a miss; a
					// miss bounces toward the left destination when the bit is 0.
					BounceLeft = kickWithLeftFoot; // Show a miss kicked by the other foot
					if (BounceLeft)
					{
						UpAnimDestination = LeftEdge + FootballConstants.BallUpLeftOffset;
					}
					else
					{
						UpAnimDestination = LeftEdge + FootballConstants.BallUpRightOffset;
					}
					break;
				case TState.ScoreAnim:
					UpAnimDestination = LeftEdge + FootballConstants.BallUpCenterOffset;
					break;
				default:
					throw new Exception("Unexpected ball kick state: " + State);
			}

			LeftFoot.Visible = !kickWithLeftFoot;
			RightFoot.Visible = kickWithLeftFoot;
			if (SoundSystem != null)
			{
				// Picks one kick sound at random; sound is skipped entirely when no sound system
				// was supplied.
				int randomIndex = Rng.Next(SportsWavs.Kicks.Length);
				SoundSystem.Play(SportsWavs.Kicks[randomIndex]);
			}
		}

		private void UpdateUpAnim(GameTime gameTime)
		{
			// Calculate the delta time in seconds:
			AnimTime += gameTime.ElapsedGameTime;
			// Fraction of the up phase; for example, 150 ms into a 300 ms phase gives 0.5.
			double delta = AnimTime.TotalMilliseconds / FootballConstants.KickUpMs;
			if (delta < 1.0)
			{
				// Calculate the position:
				Vector2 start = LeftEdge + FootballConstants.BallKickOffset;
				Vector2 end = UpAnimDestination;
				Sprite.Position = CurveToInteroplation(start, end, delta);

				// Calculate the scale:
				double scale = Lerp(1.0, FootballConstants.KickUpScale, delta);
				// Width comes from the single frame width and height from the whole texture
				// height.
				Sprite.Width = (int)(Sprite.TextureFrameWidth * scale);
				Sprite.Height = (int)(Sprite.Texture.Height * scale);
			}
			else
			{
				// State Transition:
				AnimTime = TimeSpan.Zero;
				AnimUp = false;
				bool playScoreSound = false;
				if (State == TState.ScoreAnim)
				{
					Sprite.ZLayer = ZBackground;
					playScoreSound = true;
				}
				else
				{
					playScoreSound = false;
				}

				if (SoundSystem != null)
				{
					SoundSystem.PlaySuccessOrFailEffects(playScoreSound);
				}

				// Call delegate at end of football reaching the net
				if (RefCall != null)
				{
					RefCall(this, playScoreSound);
				}
			}

			// Determine whether the foot should still be visible:
			if (AnimTime.TotalMilliseconds >= FootballConstants.FootAppearMs)
			{
				LeftFoot.Visible = false;
				RightFoot.Visible = false;
			}
		}

		private void UpdateScoreAnim(GameTime gameTime)
		{
			if (AnimUp)
			{
				UpdateUpAnim(gameTime);
			}
			else
			{
				UpdateDownAnim(gameTime);
			}
		}

        private void UpdateDownAnim(GameTime gameTime)
        {
            AnimTime += gameTime.ElapsedGameTime;
            double delta = AnimTime.TotalMilliseconds / FootballConstants.KickDownMs;
            if (delta < 1.0)
            {
                Vector2 totalMove = FootballConstants.BallDownOffset - FootballConstants.BallUpCenterOffset;

                // X is kept. Y eases from the up-center height toward the down offset, while scale
                // moves linearly from KickUpScale to KickDownScale.
                double posY = FootballConstants.BallUpCenterOffset.Y + SinInterpolation(.25, totalMove.Y, delta);
                double scale = Lerp(FootballConstants.KickUpScale, FootballConstants.KickDownScale, delta);

                Sprite.Position = new Vector2(Sprite.Position.X, (float)posY);
                Sprite.Width = (int)(Sprite.TextureFrameWidth * scale);
                Sprite.Height = (int)(Sprite.Texture.Height * scale);
            }
            else
            {
                StartIdle();
            }
        }

		private void UpdateMissAnim(GameTime gameTime)
		{
			if (AnimUp)
			{
				UpdateUpAnim(gameTime);
			}
			else
			{
				UpdateBounceAnim(gameTime);
			}
		}

		private void UpdateBounceAnim(GameTime gameTime)
		{
			// Calculate the elpased anim time fraction:
			AnimTime += gameTime.ElapsedGameTime;
			double elapsed = AnimTime.TotalMilliseconds / FootballConstants.BallBounceMs;
			if (elapsed < 1.0)
			{
				// Opacity falls linearly from 1 at the start of the bounce to 0 at BallBounceMs.
				Sprite.Opacity = 1f - (float)elapsed;
				int bounceX = BounceLeft ? -200 : 200;
				double posX = UpAnimDestination.X + SinInterpolation(.25, bounceX, elapsed);
				// This amplitude decays from 180 to 0. Combined with the absolute cosine, the ball
				// starts at the destination, reaches 180 below it at 0.25, rises to about 53 below
				// at 0.5, and lands again at 0.75.
				double bounceVal = CosInterpolation(0.25, 180, elapsed);
				double posY = (UpAnimDestination.Y +
							   (Math.Abs(Math.Cos(elapsed * Math.PI * 2.0)) * -bounceVal)) +
							  180;
				Sprite.Position = new Vector2((float)posX, (float)posY);
			}
			else
			{
				StartIdle();
			}
		}

		private float Lerp(float startVal, float endVal, double percent)
		{
			// Not clamped: a percent of 0 gives startVal, 1 gives endVal, and values outside that
			// range extrapolate.
			return (float)(((endVal - startVal) * percent) + startVal);
		}

		private double Lerp(double startVal, double endVal, double percent)
		{
			return ((endVal - startVal) * percent) + startVal;
		}

		private Vector2 Lerp(Vector2 startVal, Vector2 endVal, double percent)
		{
			return (endVal - startVal) * (float)percent + startVal;
		}

		private double SinInterpolation(double period, double amplitude, double percent)
		{
			// With a period of 0.25, a percent from 0 to 1 sweeps a quarter turn, easing out from
			// 0 to the amplitude. At 0.5 the result is about 0.707 of the amplitude.
			return Math.Sin(period * percent * Math.PI * 2.0) * amplitude;
		}

		private double CosInterpolation(double period, double amplitude, double percent)
		{
			return Math.Cos(period * percent * Math.PI * 2.0) * amplitude;
		}

		private Vector2 CurveToInteroplation(Vector2 start, Vector2 end, double percent)
		{
			// Both axes use the same eased factor, so the ball moves along the straight line from
			// start to end and reaches end at a percent of 1.
			Vector2 diff = end - start;
			double x = SinInterpolation(0.25, diff.X, percent);
			double y = SinInterpolation(0.25, diff.Y, percent);
			return start + new Vector2((float)x, (float)y);
		}
	}
}
