using System;

namespace SolviZa.ScenarioFrameworkCore
{
	/*
	 * ISound:
	 * These sounds will likely focus on sound effects, but can be expanded upon to be more generic
	 * mainly the concept is that it lets a platform specific class play sounds
	 */
    public interface ISound : IDisposable
    {
        bool IsPlaying();
        /// <summary>
        /// Volume is a fraction where 1.0 is full volume, which is the default.
        /// </summary>
        void Play(float volumePercent = 1.0f);
        void Stop();
	// some sounds need to be updated on each frame for things like fade in/fade out
		void Update(Microsoft.Xna.Framework.GameTime gameTime);
    }
}
