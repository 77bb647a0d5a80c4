/*
 * Steps a multiframe sprite through its frames on a timer while it is drawn, in one of several
 * styles. Each Draw call with AllowedAnimationState matching the draw manager's AnimationState
 * adds the elapsed game time to a running counter and advances one frame for every whole FrameMs
 * in it. The inherited drawing then shows CurrentFrame. One shared random generator serves both
 * the optional random start and the Random style.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SolviZa.ScenarioFrameworkCore
{
    public class CAnimatedDrawable : CMultiframeDrawable
    {
        /// <summary>
        /// Read on every frame step, so changing it takes effect at the next step without resetting
        /// CurrentFrame.
        /// </summary>
        public TAnimationStyle AnimationStyle;

        public double FrameMs;
        /// <summary>
        /// Time carried toward the next step, kept below FrameMs after each update.
        /// </summary>
        private double CurrentFrameMs;

        /// <summary>
        /// Direction for Bounce: true moves toward the last frame.
        /// </summary>
        private bool BounceUp;

        /// <summary>
        /// With the default of zero it matches an AnimationState of zero, so animation runs until
        /// one side is changed.
        /// </summary>
        public int AllowedAnimationState;

        
        // One generator for all, so drawables made in the same clock tick still start apart.
        private static Random Rng = new Random();


        public CAnimatedDrawable(IScenarioSystems scenarioSystems, int zLayer_, Vector2 position_, CAnimatedTextureInfo textureInfo, bool randomStart = false)
            : base(scenarioSystems, zLayer_, position_, textureInfo)
        {
            AnimationStyle = textureInfo.AnimationStyle;
            FrameMs = textureInfo.FrameMs;

            // A random frame, part-elapsed time and bounce direction keep many copies of one
            // animation out of step.
            if (randomStart)
            {
                CurrentFrame = Rng.Next(FrameCount);
                CurrentFrameMs = Rng.NextDouble() * FrameMs;
                BounceUp = Rng.Next(2) == 0;
            }
        }

        public override void Draw(SpriteBatch spriteBatch, GameTime gameTime)
        {
            if (AllowedAnimationState == DrawManager.AnimationState)
            {
                // Time is only counted here, so a sprite whose state doesn't match keeps both its
                // frame and its carried time.
                UpdateAnimation(gameTime);
            }

            base.Draw(spriteBatch, gameTime);
        }

        private void UpdateAnimation(GameTime gameTime)
        {
            CurrentFrameMs += gameTime.ElapsedGameTime.TotalMilliseconds;

            // Several steps can run in one update: with FrameMs 100, 30 carried and 250 elapsed,
            // the total is 280, two steps run and 80 is carried.
            while (CurrentFrameMs >= FrameMs)
            {
                CurrentFrameMs -= FrameMs;

                switch (AnimationStyle)
                {
                    case TAnimationStyle.ForwardLoop:

                        {
                            int newFrame = CurrentFrame + 1;
                            if (newFrame == FrameCount)
                            {
                                newFrame = 0;
                            }
                            CurrentFrame = newFrame;
                        }
                        break;

                    case TAnimationStyle.BackwardLoop:

                        if (CurrentFrame == 0)
                        {
                            CurrentFrame = FrameCount - 1;
                        }
                        else
                        {
                            CurrentFrame -= 1;
                        }
                        break;

                    case TAnimationStyle.ToLastFrame:

                        // Stops on the last frame and stays there, so further steps change
                        // nothing.
                        if (CurrentFrame < FrameCount - 1)
                        {
                            CurrentFrame += 1;
                        }
                        break;

                    case TAnimationStyle.ToFirstFrame:

                        if (CurrentFrame > 0)
                        {
                            CurrentFrame -= 1;
                        }
                        break;

                    case TAnimationStyle.Random:

                        CurrentFrame = Rng.Next(FrameCount);
                        break;

                    case TAnimationStyle.Bounce:

                        // With four frames, going up from 2 lands on 3, the last, and turns down.
                        // It then goes 2, 1, 0 and turns up again, so each end frame shows for one
                        // step.
                        if (BounceUp)
                        {
                            int newFrame = CurrentFrame + 1;
                            if (newFrame >= FrameCount - 1)
                            {
                                newFrame = FrameCount - 1;
                                BounceUp = false;
                            }
                            CurrentFrame = newFrame;
                        }
                        else
                        {
                            int newFrame = CurrentFrame - 1;
                            if (newFrame <= 0)
                            {
                                newFrame = 0;
                                BounceUp = true;
                            }
                            CurrentFrame = newFrame;
                        }
                        break;

                    default:

                        throw new Exception("Unexpected animation style: " + AnimationStyle.ToString());

                    // None still uses up the elapsed time but keeps the frame.
                    case TAnimationStyle.None:

                        break;
                }

            }
        }
    }
}
