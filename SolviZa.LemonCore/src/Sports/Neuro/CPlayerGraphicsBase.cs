/*
 * Abstract base for player visuals: subclasses animate shots and glow, and call InvokeScore to
 * raise Score with a screen location.
 */
using System;
using Microsoft.Xna.Framework;

namespace SolviZa.LemonCore.Sports.Neuro
{
    internal abstract class CPlayerGraphicsBase : IDisposable
    {
        public delegate void ScoreDelegate(CPlayerGraphicsBase sender, Vector2 location);
        public ScoreDelegate Score;

        public abstract bool AnimatingShot { get; }

        public abstract void Shoot(bool success);
        public abstract void Update(GameTime gameTime);
        public abstract void SetGlow(float opacity);
        public abstract void Reset();

        public virtual void Dispose()
        {
        }

        protected void InvokeScore(Vector2 location)
        {
            // Does nothing when no handler is attached.
            if (Score != null)
            {
                Score(this, location);
            }
        }
    }
}
