/*
 * Plays one-shot wav effects and one looping mp3 track through the platform layer. Each Play
 * creates a sound and stores it under a new integer id, which callers use for Stop and IsPlaying.
 * Update ticks every sound and disposes the ones that have finished, so a finished id is no longer
 * known. Music is replaced on each PlayMusic call, and its volume is always scaled by the maximum
 * music volume.
 */
using System;
using System.Collections.Generic;
using SolviZa.ScenarioFrameworkCore;
using Microsoft.Xna.Framework;

namespace SolviZa.LemonCore.Sports
{
    internal class CSoundSystem : IDisposable
    {
        private readonly IScenarioSystems ScenarioSystems;

        private IMusic Music;
        private readonly float MusicMaxVolume;
        private readonly float SoundEffectVolume;

        /// <summary>
        /// Ids start at 1 and only increase, so an id is never reused and 0 is never issued.
        /// </summary>
        private Dictionary<int, ISound> Sounds = new Dictionary<int, ISound>();
        private int NextId = 1;

        public CSoundSystem(IScenarioSystems scenarioSystems_, float musicMaxVolume_, float soundEffectVolume_)
        {
            ScenarioSystems = scenarioSystems_;
            MusicMaxVolume = musicMaxVolume_;
            SoundEffectVolume = soundEffectVolume_;
        }

        public void Dispose()
        {
            SafeDispose.DisposeDictionary(Sounds);
            SafeDispose.Dispose(ref Music);
        }

        public int Play(CWavInfo wavInfo)
        {
            var sound = ScenarioSystems.AppSystems.Platform.CreateWavSound(ScenarioSystems.AssetManager, wavInfo);
            sound.Play(SoundEffectVolume);

            Sounds.Add(NextId, sound);

            NextId++;
            // Returns the id just stored: the first call stores under 1, advances NextId to 2 and
            // returns 1.
            return NextId - 1;
        }

        public void PlaySuccessOrFailEffects(bool success)
        {
            // Foreground effect
            var backEffect = success ? SportsWavs.GoalSwish : SportsWavs.HitPost;
            Play(backEffect);

            // Crowd will play sometimes
            var rng = new Random();
            // NextDouble is in [0, 1), so the crowd effect plays only when it draws 0.25 or less,
            // about a quarter of the time.
            if (rng.NextDouble() > 0.25)
            {
                return;
            }

            var crowdEffects = success ? SportsWavs.CrowdCheers : SportsWavs.CrowdOohs;
            // Next(length) returns 0 to length - 1, which picks a random entry from the cheer or
            // ooh set.
            var effect = crowdEffects[rng.Next(crowdEffects.Length)];
            Play(effect);
        }

        public void Update(GameTime gameTime)
        {
            // Keys are collected first because the dictionary cannot be changed while it is being
            // enumerated.
            var toDelete = new List<int>();
            foreach (var kvp in Sounds)
            {
                kvp.Value.Update(gameTime);

                if (!kvp.Value.IsPlaying())
                {
                    toDelete.Add(kvp.Key);
                }
            }

            // Delete finished sounds
            foreach (var key in toDelete)
            {
                Sounds[key].Dispose();
                Sounds.Remove(key);
            }
        }

        public void StopAll()
        {
            SafeDispose.DisposeDictionary(Sounds);
            // Music is paused rather than disposed, so ResumeMusic can continue it.
            PauseMusic();
        }

        public void Stop(int id)
        {
            if (!Sounds.ContainsKey(id))
            {
                return;
            }

            // Stop leaves the entry in place; Update removes it once IsPlaying turns false.
            Sounds[id].Stop();
        }

        public bool IsPlaying(int id)
        {
            if (!Sounds.ContainsKey(id))
            {
                // Unknown ids, including sounds already removed by Update, report false.
                return false;
            }

            return Sounds[id].IsPlaying();
        }

        public void PlayMusic(CAssetInfo mp3Info)
        {
            SafeDispose.Dispose(ref Music);
            // A zero maximum turns music off: the old track is disposed and Music stays null, so
            // the other music methods do nothing.
            if (MusicMaxVolume == 0)
            {
                return;
            }

            Music = ScenarioSystems.AppSystems.Platform.CreateMp3Sound(ScenarioSystems.AssetManager, mp3Info);
            Music.SetLooping(true);
            Music.Play(MusicMaxVolume);
        }

        public void SetMusicVolume(float percent)
        {
            if (Music != null)
            {
                // percent is a fraction of the maximum; with a maximum of 0.8, a percent of 0.5
                // sets 0.4.
                Music.SetVolume(percent*MusicMaxVolume);
            }
        }

        public void PauseMusic()
        {
            if (Music != null)
            {
                Music.SetPause(true);
            }
        }

        public void ResumeMusic()
        {
            if (Music != null)
            {
                Music.SetPause(false);
            }
        }
    }
}
