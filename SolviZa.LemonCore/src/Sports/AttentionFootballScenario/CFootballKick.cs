/*
 * Animates one kicked football as a state machine advanced by Update. Flying moves it from the
 * start position toward a target; a hit then goes to Fading and a miss to MissBounce, and both end
 * in Dead. The constructor uses the points value to choose target, end scale and arc shape, and
 * uses the start X to choose which goal a miss heads for. Complete fires once, on the frame Flying
 * ends, and Dead tells the owner the ball is gone; Dispose releases the drawable.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SolviZa.ScenarioFrameworkCore;

namespace SolviZa.LemonCore.Sports.AttentionFootballScenario
{
	/// <summary>The behavior of a football after kicking. Handles its own animations and drawing.
	/// If points is greater than 0, the ball will fly to the goal where it vanishes when it reaches.
	/// If points is zero or less, the football will miss and bounce off the screen.
	/// Raises Complete when the flight has ended.
	/// </summary>
	class CFootballKick : IDisposable
	{
		/// <summary>
		/// Raised from inside Update before the state changes, with the ball's final flying
		/// position.
		/// </summary>
		public Event Complete;
		public delegate void Event(CFootballKick sender, Vector2 position, int points);

		private enum TState
		{
			Flying, Fading, MissBounce, Dead
		}

		public bool Dead { get { return State == TState.Dead; } }
		public bool Flying { get { return State == TState.Flying; } }

		public CFootballKick(IScenarioSystems scenarioSystems, int foregroundZ_, int backgroundZ_, Vector2 startPosition_, int points_)
		{
			ForegroundZ = foregroundZ_;
			BackgroundZ = backgroundZ_;
			StartPosition = startPosition_;

			Football = new CAnimatedDrawable(scenarioSystems, ForegroundZ, Vector2.Zero, Textures.Football, false);
			Football.Alignment = TImageAlignment.Center;
			Football.AnimationStyle = TAnimationStyle.ForwardLoop;
			Football.Position = StartPosition;
			State = TState.Flying;
			StateTime = TimeSpan.Zero;
			Points = points_;

			if (Points > 0)
			{
				FlyingGoal = Constants.GoalCenter;
				FlyingScale = Constants.KickScoreScale;
				// With period 0.33 the sine reaches its peak at about 76% of the flight and ends
				// at sin(0.66π) ≈ 0.88, so a scoring ball arcs past and settles about 88% of the
				// way to the goal's Y.
				FlyingArcPeriod = 0.33f;
			}
			else
			{
				// The split is at 512: a ball starting at X 700 misses toward GoalLeft, one at X
				// 300 toward GoalRight.
				MissLeft = StartPosition.X > Width / 2;
				FlyingGoal = MissLeft ? Constants.GoalLeft : Constants.GoalRight;
				FlyingScale = Constants.KickMissScale;
				// Period 0.25 reaches the sine peak exactly at the end, so a miss arrives at the
				// goal's Y with its vertical motion easing out.
				FlyingArcPeriod = 0.25f;
			}
		}

		public void Dispose()
		{
			SafeDispose.Dispose(ref Football);
		}

		public void Update(GameTime gameTime)
		{
			// StateTime is reset at each state change, so percent measures time in the current
			// state only.
			StateTime += gameTime.ElapsedGameTime;
			switch (State)
			{
				case TState.Fading:
				{
					// Not clamped, so on the last frame opacity can go just below zero while the
					// ball keeps drifting at its fading velocity.
					var percent = (float)(StateTime.TotalMilliseconds / FadeLength);
					Football.Opacity = 1 - percent;
					Football.Position += FadingVelocity * (float)(gameTime.ElapsedGameTime.TotalMilliseconds);
					if (percent >= 1)
					{
						Football.Visible = false;
						State = TState.Dead;
					}
				}
					break;

				case TState.Flying:
				{
					var percent = (float)(StateTime.TotalMilliseconds / FlyingLength);
					var scale = Lerp(1, FlyingScale, percent);
					Football.Width = Football.TextureFrameWidth * scale;
					// Width comes from a single frame's width, height from the whole texture
					// height.
					Football.Height = Football.Texture.Height * scale;

					var x = Lerp(StartPosition.X, FlyingGoal.X, percent);
					var yDiff = FlyingGoal.Y - StartPosition.Y;
					// Horizontal motion is linear but vertical follows a sine, which gives the
					// arc.
					var y = SinInterpolation(FlyingArcPeriod, yDiff, percent) + StartPosition.Y;
					// Kept to work out the velocity the ball carries into fading.
					var lastPos = Football.Position;
					Football.Position = new Vector2((float)x, (float)y);

					if (StateTime.TotalMilliseconds >= FlyingLength)
					{
						if (Complete != null)
							Complete(this, Football.Position, Points);
						StateTime = TimeSpan.Zero;
						if (Points > 0)
						{
							State = TState.Fading;
							FadingVelocity = Football.Position - lastPos;
							// Last frame's displacement over that frame's milliseconds gives units
							// per ms: 6 units over 16 ms is 0.375, so the fade continues at the
							// flight's final speed and direction.
							FadingVelocity *= (float)(1 / gameTime.ElapsedGameTime.TotalMilliseconds);
							// Moves the ball onto the background layer, behind anything drawn on
							// the foreground layer.
							Football.ZLayer = BackgroundZ;
						}
						else
						{
							State = TState.MissBounce;
						}
					}
				}
					break;

				case TState.MissBounce:
				{
					//Total time elapsed.
					var percent = (float)(StateTime.TotalMilliseconds / MissLength);
					if (percent < 1)
					{
						Football.Opacity = 1 - percent;
						var leftRight = MissLeft ? -200 : 200;
						// A miss swings a further 200 units outward, left for -200 and right for
						// +200, reaching the full offset at the end.
						var x = FlyingGoal.X + SinInterpolation(0.25f, leftRight, percent);
						var halfReboundHeight = Math.Cos(0.25f * percent * Math.PI * 2) * 180;
						// The bounce height shrinks from 180 to 0 while the cosine makes two hops:
						// y is the goal's Y at the start, goal Y + 180 at 25%, about goal Y + 53
						// at 50%, and settles at goal Y + 180.
						var y = FlyingGoal.Y + Math.Abs(Math.Cos(percent * Math.PI * 2)) * -halfReboundHeight + 180;
						Football.Position = new Vector2((float)x, (float)y);
					}
					else
					{
						Football.Visible = false;
						State = TState.Dead;
					}
				}
					break;

				case TState.Dead: break;
				default: throw new Exception("Unexpected football score state: " + State);
			}
		}

		/// <summary>
		/// Not clamped, so a percent above 1 extrapolates past endVal.
		/// </summary>
		private float Lerp(float startVal, float endVal, float percent)
		{
			return (endVal - startVal) * percent + startVal;
		}

		/// <summary>
		/// Period is the fraction of a full sine wave covered when percent reaches 1.
		/// </summary>
		private double SinInterpolation(double period, double amplitude, double percent)
		{
			return Math.Sin(period * percent * Math.PI * 2) * amplitude;
		}

		/// <summary>
		/// Used only to split misses into left and right by start X.
		/// </summary>
		private const float Width = 1024;
		private const double FadeLength = Constants.FadeMs;
		private const double FlyingLength = Constants.KickAnimMs;
		private const double MissLength = Constants.MissBounceMs;

		private readonly int ForegroundZ, BackgroundZ;
		private readonly int Points;
		private readonly Vector2 FlyingGoal;
		private readonly float FlyingScale;
		private readonly float FlyingArcPeriod;
		private TState State;
		private TimeSpan StateTime;
		private CAnimatedDrawable Football;
		private Vector2 StartPosition;
		private Vector2 FadingVelocity;
		private bool MissLeft;
	}
}
