/*
 * Runs the end-of-game score screen, which is built hidden. Start then fills in the latest, high
 * and total scores and shows it. Calling FlagHighScore before Start switches the title, plays the
 * high-score music and cheer, and shows the cheerleaders; otherwise the end-game music plays.
 * While shown, Update drives the screen's own touch manager and a timeout. The Finished callback
 * reports the outcome: exit is true for the home button or the timeout and false for restart, and
 * only the restart path hides the screen and clears the high-score flag itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SolviZa.ScenarioFrameworkCore;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

namespace SolviZa.LemonCore.Sports
{
    internal class CHighScoreScreen : IDisposable
    {
        private IScenarioSystems ScenarioSystems;
        private CSoundSystem SoundSystem;
        private CTouchManager TouchManager;
        private readonly int TotalGameCount;

        private CTextureDrawable Background;
        private CTextureDrawable Board;
        private CImageTextDrawable Title;
        private CImageTextDrawable LatestScore;
        private CImageTextDrawable HighScore;
        private CImageTextDrawable TotalScore;

        private CImageButton ExitButton;
        private CImageTextDrawable RestartTitle;
        private CImageButton RestartButton;
        private CTextureDrawable RestartHighlight;

        public delegate void HighScoreEvent(CHighScoreScreen sender, Boolean exit);

        /// <summary>
        /// This is a public delegate field rather than an event, so the owner assigns or combines
        /// handlers directly; it is invoked only when non-null.
        /// </summary>
        public HighScoreEvent Finished;
        private Boolean Visible;
        private Boolean NewHighScore;

        /// <summary>
        /// Time since the last Start, summed from frame times in Update.
        /// </summary>
        private TimeSpan DisplayTime;

        /// <summary>
        /// The capacity is the number of cheerleader animations, and the constructor loop uses it
        /// as its count, so the list ends up with one drawable per animation.
        /// </summary>
        private List<CAnimatedDrawable> Cheerleaders = new List<CAnimatedDrawable>(SportsTextures.Cheerleaders.Count());

        public CHighScoreScreen(IScenarioSystems scenarioSystems_, CSoundSystem soundSystem_, int zBase, int totalGameCount_)
        {
            this.ScenarioSystems = scenarioSystems_;
            this.SoundSystem = soundSystem_;
            // The screen owns its touch manager, so its buttons react only while Update runs it,
            // which happens only when the screen is visible.
            this.TouchManager = new CTouchManager(ScenarioSystems.DrawManager);
            this.TotalGameCount = totalGameCount_;

            this.Background = new CTextureDrawable(ScenarioSystems, zBase, Vector2.Zero, SportsTextures.HighScoreBackground);

            this.Board = new CTextureDrawable(ScenarioSystems, zBase,
                HighScoreConstants.BoardTopCenter, SportsTextures.HighScoreBoard);
            this.Board.Alignment = TImageAlignment.TopCenter;

            this.Title = new CImageTextDrawable(ScenarioSystems, zBase + 1,
                HighScoreConstants.TitleCenter, SportsFonts.HighScoreTitle, "TITLE");
            this.Title.Tint = Color.White;
            this.Title.Alignment = TImageAlignment.Center;

            this.LatestScore = new CImageTextDrawable(ScenarioSystems, zBase + 1,
                HighScoreConstants.LatestScoreCenter, SportsFonts.HighScorePoints, "LATESTSCORE");
            this.LatestScore.Tint = Color.White;
            this.LatestScore.Alignment = TImageAlignment.Center;

            this.HighScore = new CImageTextDrawable(ScenarioSystems, zBase + 1,
                HighScoreConstants.HighScoreCenter, SportsFonts.HighScorePoints, "HIGHSCORE");
            this.HighScore.Tint = Color.White;
            this.HighScore.Alignment = TImageAlignment.Center;

            this.TotalScore = new CImageTextDrawable(ScenarioSystems, zBase + 1,
                HighScoreConstants.TotalScoreCenter, SportsFonts.HighScorePoints, "TOTALSCORE");
            this.TotalScore.Tint = Color.White;
            this.TotalScore.Alignment = TImageAlignment.Center;

            this.ExitButton = new CImageButton(ScenarioSystems, TouchManager, zBase + 1,
                HighScoreConstants.ExitButtonCenter, SportsTextures.HomeButton, SportsConstants.ButtonWidth, SportsConstants.ButtonHeight);

            // The restart title and button sit at zBase + 2, above the highlight drawn behind the
            // button at zBase + 1.
            this.RestartTitle = new CImageTextDrawable(ScenarioSystems, zBase + 2,
                HighScoreConstants.RestartTitleCenter, SportsFonts.HighScoreReset, HighScoreConstants.ReturnTitle);
            this.RestartTitle.Alignment = TImageAlignment.Center;
            this.RestartTitle.Tint = Color.OrangeRed;

            this.RestartButton = new CImageButton(ScenarioSystems, TouchManager, zBase + 2,
                HighScoreConstants.RestartButtonCenter, SportsTextures.RestartButton, SportsConstants.ButtonWidth, SportsConstants.ButtonHeight);

            this.RestartHighlight = new CTextureDrawable(this.ScenarioSystems, zBase + 1,
                HighScoreConstants.RestartButtonCenter, SportsTextures.RestartHighlight);
            this.RestartHighlight.Alignment = TImageAlignment.Center;

            // CheerleaderBottomCenters needs at least as many positions as there are cheerleader
            // animations, matched by index.
            for (int iCheerleader = 0; iCheerleader < this.Cheerleaders.Capacity; iCheerleader++)
            {
                var animInfo = SportsTextures.Cheerleaders[iCheerleader];
                Vector2 position = HighScoreConstants.CheerleaderBottomCenters[iCheerleader];
                var drawable = new CAnimatedDrawable(this.ScenarioSystems, zBase + 1, position, animInfo, true);
                drawable.Alignment = TImageAlignment.BottomCenter;
                this.Cheerleaders.Add(drawable);
            }

            // Handlers are attached before the screen is hidden; Dispose detaches them with
            // RigEvents(false) before disposing the buttons.
            RigEvents(true);
            SetVisible(false);
        }

        public void Dispose()
        {
            RigEvents(false);
            SafeDispose.Dispose(ref Background);
            SafeDispose.Dispose(ref Board);
            SafeDispose.Dispose(ref Title);
            SafeDispose.Dispose(ref LatestScore);
            SafeDispose.Dispose(ref HighScore);
            SafeDispose.Dispose(ref TotalScore);
            SafeDispose.Dispose(ref ExitButton);
            SafeDispose.Dispose(ref RestartTitle);
            SafeDispose.Dispose(ref RestartButton);
            SafeDispose.Dispose(ref RestartHighlight);
            SafeDispose.DisposeList(Cheerleaders);
        }

        /// <summary>
        /// Subscribing and unsubscribing share one method so the two handler lists stay in step.
        /// </summary>
        private void RigEvents(Boolean add)
        {
            if (add)
            {
                ExitButton.Clicked += ExitButton_Clicked;
                RestartButton.Clicked += ReturnButton_Clicked;
            }
            else
            {
                ExitButton.Clicked -= ExitButton_Clicked;
                RestartButton.Clicked -= ReturnButton_Clicked;
            }
        }

        private void SetVisible(Boolean visible_)
        {
            this.Visible = visible_;
            this.Background.Visible = this.Visible;
            this.Board.Visible = this.Visible;
            this.Title.Visible = this.Visible;
            this.LatestScore.Visible = this.Visible;
            this.HighScore.Visible = this.Visible;
            this.TotalScore.Visible = this.Visible;
            this.ExitButton.SetVisible(this.Visible);
            this.RestartTitle.Visible = this.Visible;
            this.RestartButton.SetVisible(this.Visible);
            this.RestartHighlight.Visible = this.Visible;

            // Cheerleaders are only hidden here; Start shows them, and only for a new high score.
            if (!Visible)
            {
                foreach (var iCheerleader in Cheerleaders)
                {
                    iCheerleader.Visible = false;
                }
            }
        }

        public void FlagHighScore()
        {
            this.NewHighScore = true;
        }

        public void Start(int latestScore, int highScore, int totalScore)
        {
            // Start requires the screen to be hidden, which holds after construction and after a
            // restart.
            if (this.Visible)
            {
                throw new Exception("Cannot show multiple highscore screens");
            }

            // The title depends on a flag set beforehand by FlagHighScore and cleared only on
            // restart.
            Title.Text = NewHighScore ? HighScoreConstants.HighScoreMessage : HighScoreConstants.NoScoreMessage;
            // N0 formats with group separators and no decimals in the current culture, so 12345
            // becomes 12,345 where the culture groups with commas.
            LatestScore.Text = latestScore.ToString("N0");
            HighScore.Text = highScore.ToString("N0");
            TotalScore.Text = totalScore.ToString("N0");
            // The timer is reset here so each showing gets a full timeout.
            this.DisplayTime = TimeSpan.Zero;
            
            SetVisible(true);

            if (NewHighScore)
            {
                SoundSystem.PlayMusic(SportsMp3s.HighScore);
                SoundSystem.Play(SportsWavs.HighScoreCheer);
                foreach (var iCheerleader in Cheerleaders)
                {
                    iCheerleader.Visible = true;
                }
            }
            else
            {
                SoundSystem.PlayMusic(SportsMp3s.EndGame);
            }
        }

        public void Update(GameTime gameTime)
        {
            if (!Visible)
            {
                return;
            }

            TouchManager.Update(gameTime);

            this.DisplayTime += gameTime.ElapsedGameTime;
            // Once the elapsed display time reaches TimeoutMs, the screen reports exit as if the
            // home button had been pressed.
            if (DisplayTime.TotalMilliseconds >= HighScoreConstants.TimeoutMs)
            {
                InvokeFinished(exit: true);
            }
        }

        private void ExitButton_Clicked(CButtonBase sender)
        {
            InvokeFinished(exit: true);
        }

        /// <summary>
        /// Wired to RestartButton in RigEvents; it reports exit as false.
        /// </summary>
        private void ReturnButton_Clicked(CButtonBase sender)
        {
            InvokeFinished(exit: false);
        }

        private void InvokeFinished(Boolean exit)
        {
            // Only a restart hides the screen and clears the high-score flag here; on exit both
            // are left as they are.
            if (!exit)
            {
                this.SetVisible(false);
                this.NewHighScore = false;
            }
            if (Finished != null)
            {
                this.Finished(this, exit);
            }
        }
    }
}
