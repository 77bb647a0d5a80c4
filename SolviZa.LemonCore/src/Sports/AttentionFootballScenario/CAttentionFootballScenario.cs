/*
 * Runs the attention football game. It builds the background, goalpost, referees and fans, plus a
 * football manager created from the selected game's data. The manager reports each kick through
 * PointChange: positive points make the referees celebrate and add scaled points, any other value
 * makes them react to a miss and subtracts points, and either way a success or fail sound plays.
 * StartPlaying and StopPlaying switch kicking on and off, Restart resets the ball to the stored
 * difficulty and picks new music, and SaveData records the average reaction time as an attention
 * entry before the base save.
 */
using SolviZa.LemonCore.FrontEndScenario;
using SolviZa.ScenarioFrameworkCore;
using Microsoft.Xna.Framework;
using System;
using System.Collections.Generic;

namespace SolviZa.LemonCore.Sports.AttentionFootballScenario
{
    class CAttentionFootballScenario : CSportsScenarioBase
    {
        //Elements
        CTextureDrawable Background, Goalpost;
        CFootballManager Football;
        List<CReferee> Referees;
        List<CAnimatedDrawable> Fans;

        public CAttentionFootballScenario(IAppSystems appSystems_, CAssetManager assetManager_, int gameCount) : base(TScenarioType.Sports_AttentionFootball, appSystems_, assetManager_, gameCount)
        {
            //Create elements
            Background = new CTextureDrawable(this, (int)TZLayer.Background, Constants.BackgroundPosition, Textures.Background) { Width = DrawManager.Width };

            // The goalpost is centred at x 512, the same x as the ball's start centre in
            // Constants.
            var goalpostPos = new Vector2(512, 252);
            Goalpost = new CTextureDrawable(this, (int)TZLayer.Goalpost, goalpostPos, Textures.GoalPost) { Alignment = TImageAlignment.Center };

            var gameData = PlayerSettings.GetGameData(PlayerSettings.SelectedGameType);
            Football = new CFootballManager(this, TouchManager, SoundSystem, (int)TZLayer.BallForeground, (int)TZLayer.BallBackground, gameData);
            Football.PointChange += Football_PointChange;

            // One referee is created for each entry in RefereePositions, and all of them react
            // together to each kick.
            Referees = new List<CReferee>(Constants.RefereePositions.Length);
            foreach(var position in Constants.RefereePositions)
            {
                var referee = new CReferee(this, (int)TZLayer.Goalpost, position);
                Referees.Add(referee);
            }

            // FanInfos and FanPositions are paired by index, so FanPositions needs at least as
            // many entries as FanInfos; both currently hold 10.
            var count = Constants.FanInfos.Length;
            Fans = new List<CAnimatedDrawable>(count);
            for(int i = 0; i < count; i++)
            {
                var fan = new CAnimatedDrawable(this, (int)TZLayer.Fans, Constants.FanPositions[i], Constants.FanInfos[i], true);
                Fans.Add(fan);
            }

            StartMusic();
            RigEvents(true);
        }

        public override void Dispose()
        {
            //Dispose elements
            SafeDispose.Dispose(ref Background);
            SafeDispose.Dispose(ref Goalpost);
            SafeDispose.Dispose(ref Football);
            SafeDispose.DisposeList(Referees);
            SafeDispose.DisposeList(Fans);

            base.Dispose();
        }

        /// <summary>
        /// Plays one track picked at random from SportsMp3s.Music. It runs at construction and
        /// again on every restart.
        /// </summary>
        private void StartMusic()
        {
            var rng = new Random();
            var index = rng.Next(SportsMp3s.Music.Length);
            SoundSystem.PlayMusic(SportsMp3s.Music[index]);
        }

        /// <summary>
        /// Deliberately empty, so the base visibility handling is not applied to this scenario.
        /// </summary>
        public override void SetVisible(bool visible)
        {
        }

        protected override int GetDifficultyIndex()
        {
            // Difficulty is read from the football manager, not from the saved game data.
            return Football.DifficultyIndex;
        }

        protected override void UpdateNormalSystems(GameTime gameTime)
        {
            // Referees and the ball are only advanced in the normal update, after the base
            // systems.
            base.UpdateNormalSystems(gameTime);

            foreach(var referee in Referees)
                referee.Update(gameTime);

            Football.Update(gameTime);
        }

        /// <summary>
        /// Only a value above zero counts as a score. Zero or a negative value takes the miss
        /// branch and is passed to SubtractPoints unchanged, with a scale of 1.
        /// </summary>
        void Football_PointChange(CFootballManager sender, Vector2 position, int points)
        {
            //Check if scoring
            if(points > 0)
            {
                //Happy time
                foreach(var referee in Referees)
                    referee.StartScore();

                //And add points
                var scale = 0.5 * (points / (float)Constants.MaxPoints) + 0.5;
                // The point star grows with the score, e.g. 100 points gives scale 1.0 and 50 points
                // gives 0.75.
                PointKeeper.AddPoints(points, scale, position);
            }
            else
            {
                //Sad time :-(
                foreach(var referee in Referees)
                    referee.StartMiss();

                //Subtract points
                PointKeeper.SubtractPoints(points, 1, position);
            }

            //Play sounds
            SoundSystem.PlaySuccessOrFailEffects(points > 0);
        }

        protected override void StartPlaying()
        {
            base.StartPlaying();
            // Kicking is enabled only after the base has started play, and StopPlaying disables it
            // again after the base stops.
            Football.KickEnabled = true;
        }

        protected override void StopPlaying()
        {
            base.StopPlaying();
            Football.KickEnabled = false;
        }

        protected override void Restart(string text)
        {
            base.Restart(text);

            var gameData = PlayerSettings.GetGameData(PlayerSettings.SelectedGameType);
            // The ball restarts at the DifficultyIndex stored in the player's game data.
            Football.Restart(gameData.DifficultyIndex);

            foreach(var referee in Referees)
                referee.Reset();

            StartMusic();
        }

        protected override bool CheckFinalAnimationComplete()
        {
            // The outro may finish only when both the ball's animations and the base animations
            // are done.
            return Football.CheckAnimationsComplete() && base.CheckFinalAnimationComplete();
        }

        protected override void GetOutroUi(out string text, out Color color)
        {
            text = "Game Completed.";
            color = Color.Green;
        }

        protected override void StartOutro()
        {
            base.StartOutro();
            // Turns off the ball's idle display once the outro begins.
            Football.ShowIdle = false;
        }

        protected override void SaveData()
        {
            var averageReactionMs = Football.GetAverageReactionMs();
            // Each completed game adds one entry, stamped with local time and holding the football
            // manager's average reaction time, before base.SaveData runs.
            var attentionData = new CAttentionData(DateTime.Now, averageReactionMs);
            PlayerSettings.AttentionData.Add(attentionData);
            base.SaveData();
        }
    }
}
