/*
 * Raises Shoot once every ShotMs while Shooting is true. Success is drawn against the chance the
 * subclass supplies, and that chance is passed along with the result. The optional first-shot
 * delay starts the timer one second negative, and Reset restores it.
 */
using System;
using Microsoft.Xna.Framework;

namespace SolviZa.LemonCore.Sports.Neuro
{
    internal abstract class CPlayEvaluatorBase
    {
        public delegate void PlayEvaluatorDelegate(CPlayEvaluatorBase sender, bool succeed, double pointPercent);

        public PlayEvaluatorDelegate Shoot;

        public bool Shooting;
        private readonly TimeSpan FirstShotOffset;
        private TimeSpan TimeSinceLastShot;

        protected abstract double GetShotChance();

        private Random Rng = new Random();

        public CPlayEvaluatorBase(bool firstShotDelay)
        {
            if (firstShotDelay)
            {
                // Starting at -1000 ms makes the first shot wait ShotMs plus one second.
                FirstShotOffset = new TimeSpan(0, 0, 0, 0, -1000);
            }
            else
            {
                FirstShotOffset = TimeSpan.Zero;
            }
            
            TimeSinceLastShot = FirstShotOffset;
        }

        public void Update(GameTime gameTime)
        {
            if (!Shooting)
            {
                return;
            }

            TimeSinceLastShot += gameTime.ElapsedGameTime;
            if (TimeSinceLastShot.TotalMilliseconds < NeuroSportConstants.ShotMs)
            {
                return;
            }

            // Time past ShotMs is dropped rather than carried over, so shots drift later on long
            // frames.
            TimeSinceLastShot = TimeSpan.Zero;

            var percent = GetShotChance();
            // A chance of 1 always succeeds because NextDouble is below 1; a chance of 0 succeeds
            // only if NextDouble returns exactly 0.
            var succeed = Rng.NextDouble() <= percent;
            if (Shoot != null)
            {
                Shoot(this, succeed, percent);
            }
        }

        public void Reset()
        {
            // Restores the initial delay only; Shooting is left as it is.
            TimeSinceLastShot = FirstShotOffset;
        }
    }
}
