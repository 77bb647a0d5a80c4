/*
 * Sets the music volume from an EEG score. Start plays a random sports track. Update, called each
 * frame, moves a step index through MusicConstants.VolumePercents once the evaluator's graded
 * score has stayed above the current step, or at or below the one beneath it, for ChangeMs. The
 * chosen percent is mapped linearly between MinVolume and MaxVolume. An EEG error drops the output
 * to the first step and clears the timers but leaves the index unchanged. A MaxVolume of zero
 * turns off both playing and updates, and while Paused the volume is left alone.
 */
using SolviZa.LemonCore.Eeg;
using SolviZa.ScenarioFrameworkCore;
using Microsoft.Xna.Framework;
using System;

namespace SolviZa.LemonCore.Sports.Neuro
{
    class CEegMusic
    {
        readonly CSoundSystem SoundSystem;
        readonly CEegEvaluator Evaluator;
        readonly double MaxVolume;
        readonly double MinVolume;

        /// <summary>
        /// Starts at the top step, the loudest setting, and Reset returns to it.
        /// </summary>
        int VolumeIndex = MusicConstants.VolumePercents.Length - 1;
        TimeSpan BetterTimespan;
        TimeSpan WorseTimespan;

        bool _Paused;
        public bool Paused
        {
            get { return _Paused; }
            set
            {
                if(value == _Paused)
                    return;

                _Paused = value;

                if(value)
                    SoundSystem.PauseMusic();
                else
                    SoundSystem.ResumeMusic();
            }
        }


        public CEegMusic(CSoundSystem soundSystem_, CEegEvaluator evaluator_, double maxVolume_)
        {
            SoundSystem = soundSystem_;
            Evaluator = evaluator_;
            MaxVolume = maxVolume_;
            // MinVolume is a fixed fraction of MaxVolume, so the whole range scales with the
            // player's music volume.
            MinVolume = MaxVolume * MusicConstants.MinVolumeCoeff;
        }

        public void Start()
        {
            if(MaxVolume == 0)
                return;

            var rng = new Random();
            var index = rng.Next(SportsMp3s.Music.Length);
            SoundSystem.PlayMusic(SportsMp3s.Music[index]);
        }

        public void Update(GameTime gameTime)
        {
            if(Paused || MaxVolume == 0)
                return;

            double gradedPercent;

            if(Evaluator.AnyEegError)
            {
                gradedPercent = MusicConstants.VolumePercents[0];

                //Reset timers
                BetterTimespan = WorseTimespan = TimeSpan.Zero;
            }
            else
            {
                //See if score is higher or lower than current volume
                var currentSettingPercent = MusicConstants.VolumePercents[VolumeIndex];
                // At index 0 the lower bound becomes -1, so the worse timer only runs if the score
                // drops below -1, and the VolumeIndex > 0 check blocks any step down from there
                // anyway.
                var lowerSettingPercent = VolumeIndex <= 0 ? -1 : MusicConstants.VolumePercents[VolumeIndex - 1];

                // The score must exceed the current step to count as better, or fall to the step
                // below to count as worse. A score in between clears both timers, so brief changes
                // do not move the volume.
                if(Evaluator.GradedScore > currentSettingPercent)
                {
                    BetterTimespan += gameTime.ElapsedGameTime;
                    WorseTimespan = TimeSpan.Zero;
                }
                else if(Evaluator.GradedScore <= lowerSettingPercent)
                {
                    BetterTimespan = TimeSpan.Zero;
                    WorseTimespan += gameTime.ElapsedGameTime;
                }
                else
                {
                    BetterTimespan = WorseTimespan = TimeSpan.Zero;
                }

                //When we reach 1 second above or below the new score level, then change volumes
                if(BetterTimespan.TotalMilliseconds >= MusicConstants.ChangeMs && VolumeIndex < MusicConstants.VolumePercents.Length - 1)
                {
                    //Right, the score has been above the next level for 1 sec, so move up
                    VolumeIndex++;
                    BetterTimespan = TimeSpan.Zero;
                }
                else if(WorseTimespan.TotalMilliseconds >= MusicConstants.ChangeMs && VolumeIndex > 0)
                {
                    //And vice-versa for lowering the volume
                    VolumeIndex--;
                    WorseTimespan = TimeSpan.Zero;
                }

                gradedPercent = MusicConstants.VolumePercents[VolumeIndex];
            }

            //Set the volume
            var finalLevel = (float)(((MaxVolume - MinVolume) * gradedPercent) + MinVolume);
            SoundSystem.SetMusicVolume(finalLevel);
        }

        /// <summary>
        /// Goes back to the top step with cleared timers and starts a new random track through
        /// Start, which plays nothing when MaxVolume is zero. The Paused flag is left as it was.
        /// </summary>
        public void Reset()
        {
            VolumeIndex = MusicConstants.VolumePercents.Length - 1;
            BetterTimespan = WorseTimespan = TimeSpan.Zero;
            Start();
        }
    }
}
