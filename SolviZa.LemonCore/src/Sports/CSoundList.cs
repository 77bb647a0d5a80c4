/*
 * Plays a list of sounds one after another. Play starts the first sound. Update, called each
 * frame, starts the next sound once the current one stops. After the last sound it calls Stop, and
 * IsPlaying turns false.
 */
using System;
using SolviZa.ScenarioFrameworkCore;
using Microsoft.Xna.Framework;
using System.Collections.Generic;

namespace SolviZa.LemonCore.Sports
{
  class CSoundList : IDisposable
  {
    private readonly CSoundSystem SoundSystem;

    List<CWavInfo> SoundInfos = new List<CWavInfo>();
    /// <summary>
    /// -1 means nothing is playing; otherwise this is the index of the current sound.
    /// </summary>
    int PlayIndex = -1;
    int PlayId = -1;

    public CSoundList(CSoundSystem soundSystem_)
    {
      SoundSystem = soundSystem_;
    }

    public void Dispose()
    {
      Stop();
      SoundInfos.Clear();
    }

    public void Add(CWavInfo info)
    {
      SoundInfos.Add(info);
    }

    public void Play()
    {
      // Needs at least one added sound, since the first entry is played at once.
      PlayIndex = 0;
      InternalPlay();
    }

    public void Stop()
    {
      if (PlayId == -1)
      {
        return;
      }

      SoundSystem.Stop(PlayId);

      PlayId = -1;
      PlayIndex = -1;
    }

    public void Update(GameTime gameTime)
    {
      if (PlayIndex == -1)
      {
        return;
      }

      // Wait while the current sound is still playing.
      if (SoundSystem.IsPlaying(PlayId))
      {
        return;
      }

      PlayIndex++;

      if (PlayIndex < SoundInfos.Count)
      {
        InternalPlay();
      }
      else
      {
        Stop();
      }
    }

    private void InternalPlay()
    {
      PlayId = SoundSystem.Play(SoundInfos[PlayIndex]);
    }

    public bool IsPlaying()
    {
      return PlayIndex != -1;
    }
  }
}
