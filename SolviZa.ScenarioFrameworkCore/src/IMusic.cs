/*
 * Adds looping, pausing and volume control to ISound; IPlatform.CreateMp3Sound returns it.
 */
using System;

namespace SolviZa.ScenarioFrameworkCore
{
    public interface IMusic: ISound, IDisposable
    {
        void SetLooping(bool looping);
        void SetPause(bool paused);
        void SetVolume(float percent);
    }
}
