/*
 * Runs the main menu. It builds toggle groups for game type and game count, mute and guest
 * toggles, score displays, and buttons that lead to other screens, scenario changes or an exit
 * popup. RefreshFromSettings copies PlayerSettings into the controls and SaveSettings copies them
 * back, but only after a first refresh has happened. Showing the screen refreshes it, hiding it
 * saves, and the toggle and play handlers save before acting. While the exit popup exists touch
 * input is paused, and Update closes the popup and resumes input once it is answered.
 */
using System;
using System.Linq;
using SolviZa.ScenarioFrameworkCore;
using SolviZa.LemonCore.FrontEndScenario;
using Microsoft.Xna.Framework;

namespace SolviZa.LemonCore.FrontEndScenario
{
    internal abstract class CMainScreenBase : CScreenBase
    {
        /// <summary>
        /// Base draw layer for the menu controls; the score text uses the score box's layer plus
        /// one, and the exit popup uses this base plus ten.
        /// </summary>
        protected readonly int ZBase;
        protected readonly IPlatform Platform;

        private CImageButton PlayButton;
        private CImageButton GraphButton;

        private CToggleGroup GameButtonGroup;
        private CToggleGroup GameCountButtonGroup;

        private CTextureDrawable HighScoreBox;
        private CImageTextDrawable HighScore;
        private CImageTextDrawable TotalScore;

        private CImageButton SetupButton;
        private CToggleButton MusicMuteButton;
        private CToggleButton SoundMuteButton;
        private CImageTextDrawable GuestTitle;
        private CTextToggleButton GuestButton;
        private CImageButton ExitButton;
        private CImageButton InfoButton;

        private CExitPopup ExitPopup;

        public delegate void ScenarioChangeEvent(CMainScreenBase sender, TScenarioType newScenario);
        /// <summary>
        /// Raised by the play button only when the selected game type is Attention.
        /// </summary>
        public ScenarioChangeEvent RequestScenarioChange;
        /// <summary>
        /// Raised from Update after the exit popup is confirmed, with settings saved just before;
        /// with no subscriber, confirming only closes the popup.
        /// </summary>
        public SimpleDelegate<CMainScreenBase> EndScenario;

        public CMainScreenBase(IScenarioSystems scenarioSystems, int zBase_)
            : base(scenarioSystems)
        {
            ZBase = zBase_;
            Platform = scenarioSystems.AppSystems.Platform;

            GameButtonGroup = new CToggleGroup(scenarioSystems, TouchManager);
            // Button order fixes the group index, and SaveSettings and RefreshFromSettings cast
            // that index to and from TGameType, so the order of these calls must match the enum's
            // numeric values.
            AddGameButton(GameButtonGroup, TGameType.Attention, MainConstants.ProtocolCenter1);
            AddGameButton(GameButtonGroup, TGameType.Neruo, MainConstants.ProtocolCenter2);

            GameCountButtonGroup = new CToggleGroup(scenarioSystems, TouchManager);
            // One count button is added for each entry of MainConstants.GameCenters.
            // GetGameCountFromIndex turns each button's index into a game count, and
            // AddGameCountButton also reads GameTexts at the same index.
            for (int index = 0; index < MainConstants.GameCenters.Count(); index++)
            {
                AddGameCountButton(GameCountButtonGroup, index);
            }

            PlayButton = new CImageButton(scenarioSystems, TouchManager, ZBase, MainConstants.PlayCenter, Textures.PlayButton);
            GraphButton = new CImageButton(scenarioSystems, TouchManager, ZBase, MainConstants.GraphCenter, Textures.GraphButton);

            HighScoreBox = new CTextureDrawable(scenarioSystems, ZBase, MainConstants.ScoreBoxCenter, Textures.HighScore);
            HighScoreBox.Alignment = TImageAlignment.Center;
            // Both score texts take the box's layer plus one so they stack above it.
            TotalScore = new CImageTextDrawable(scenarioSystems, HighScoreBox.ZLayer + 1, MainConstants.TotalScoreCenter, Fonts.Large, "TOTALSCORE");
            TotalScore.Alignment = TImageAlignment.Center;
            TotalScore.Tint = Color.Black;
            HighScore = new CImageTextDrawable(scenarioSystems, HighScoreBox.ZLayer + 1, MainConstants.HighScoreScenter, Fonts.Large, "HIGHSCORE");
            HighScore.Alignment = TImageAlignment.Center;
            HighScore.Tint = Color.Black;

            SetupButton = new CImageButton(scenarioSystems, TouchManager, ZBase, MainConstants.SetupCenter, Textures.SetupButton);
            MusicMuteButton = new CToggleButton(scenarioSystems, TouchManager, ZBase, MainConstants.MusicCenter, Textures.MusicMuteButton, true);
            SoundMuteButton = new CToggleButton(scenarioSystems, TouchManager, ZBase, MainConstants.SoundCenter, Textures.SoundMuteButton, true);
            GuestTitle = new CImageTextDrawable(scenarioSystems, ZBase, Constants.GuestTitleCenter, Fonts.Medium, "Guest");
            GuestTitle.Tint = Color.Black;
            GuestTitle.Alignment = TImageAlignment.Center;
            GuestButton = new CTextToggleButton(scenarioSystems, TouchManager, ZBase, MainConstants.GuestCenter, Textures.SmallToggleButton, "Guest", Fonts.Medium, Color.Black, true);
            ExitButton = new CImageButton(scenarioSystems, TouchManager, ZBase, MainConstants.ExitCenter, Textures.ExitButton);
            InfoButton = new CImageButton(scenarioSystems, TouchManager, ZBase, MainConstants.InfoCenter, Textures.InfoButton);

            // Handlers are attached only after every control exists, since RigEvents dereferences
            // them all.
            RigEvents(true);
        }

        public override void Dispose()
        {
            // Handlers are detached first so that no click reaches a handler after its controls
            // have been released.
            RigEvents(false);

            SafeDispose.Dispose(ref GameButtonGroup);
            SafeDispose.Dispose(ref GameCountButtonGroup);

            SafeDispose.Dispose(ref PlayButton);
            SafeDispose.Dispose(ref GraphButton);

            SafeDispose.Dispose(ref HighScoreBox);
            SafeDispose.Dispose(ref HighScore);
            SafeDispose.Dispose(ref TotalScore);

            SafeDispose.Dispose(ref SetupButton);
            SafeDispose.Dispose(ref MusicMuteButton);
            SafeDispose.Dispose(ref SoundMuteButton);
            SafeDispose.Dispose(ref GuestTitle);
            SafeDispose.Dispose(ref GuestButton);
            SafeDispose.Dispose(ref InfoButton);
            SafeDispose.Dispose(ref ExitButton);

            SafeDispose.Dispose(ref ExitPopup);

            base.Dispose();
        }

        private bool EventsRigged = false;
        /// <summary>
        /// Only the play, graph, setup, guest, info and exit buttons and the game-type group get
        /// handlers, and the play button is routed to GameButton_Clicked. The game-count group and
        /// the mute toggles are read only when SaveSettings runs.
        /// </summary>
        private void RigEvents(bool add)
        {
            if (add)
            {
                PlayButton.Clicked += new SimpleDelegate<CButtonBase>(GameButton_Clicked);
                GraphButton.Clicked += new SimpleDelegate<CButtonBase>(GraphButton_Clicked);
                SetupButton.Clicked += new SimpleDelegate<CButtonBase>(SetupButton_Clicked);
                GuestButton.Clicked += new SimpleDelegate<CButtonBase>(GuestButton_Clicked);
                InfoButton.Clicked += new SimpleDelegate<CButtonBase>(InfoButton_Clicked);
                ExitButton.Clicked += new SimpleDelegate<CButtonBase>(ExitButton_Clicked);

                GameButtonGroup.Toggled += new SimpleDelegate<CToggleGroup>(GameButtonGroup_Toggled);
            }
            else
            {
                if (EventsRigged)
                {
                    PlayButton.Clicked -= new SimpleDelegate<CButtonBase>(GameButton_Clicked);
                    GraphButton.Clicked -= new SimpleDelegate<CButtonBase>(GraphButton_Clicked);
                    SetupButton.Clicked -= new SimpleDelegate<CButtonBase>(SetupButton_Clicked);
                    GuestButton.Clicked -= new SimpleDelegate<CButtonBase>(GuestButton_Clicked);
                    InfoButton.Clicked -= new SimpleDelegate<CButtonBase>(InfoButton_Clicked);
                    ExitButton.Clicked -= new SimpleDelegate<CButtonBase>(ExitButton_Clicked);

                    GameButtonGroup.Toggled -= new SimpleDelegate<CToggleGroup>(GameButtonGroup_Toggled);
                }
            }
            EventsRigged = add;
        }

        protected virtual void AddGameButton(CToggleGroup group, TGameType gameType, Vector2 position)
        {
            string displayName = GameType.GetDisplayName(gameType);
            group.AddTextButton(ZBase, position, Textures.LargeToggleButton, displayName, Fonts.Large, Color.Black);
        }

        /// <summary>
        /// Text and position come from parallel MainConstants arrays at the same index.
        /// </summary>
        protected virtual void AddGameCountButton(CToggleGroup group, int index)
        {
            Vector2 center = MainConstants.GameCenters[index];
            string text = MainConstants.GameTexts[index];
            group.AddTextButton(ZBase, center, Textures.SmallToggleButton, text, Fonts.Medium, Color.Black);
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            // While the popup exists, touch input to the menu stays paused; once the popup leaves
            // the Open state it is disposed and input resumes, whether it was confirmed or
            // cancelled.
            if (ExitPopup != null)
            {
                ExitPopup.Update(gameTime);
                if (ExitPopup.State != TDialogState.Open)
                {
                    if (ExitPopup.State == TDialogState.Confirmed)
                    {
                        // Settings are saved only when someone listens for EndScenario. They are
                        // saved before it is raised, so the current selections are stored before
                        // the scenario ends.
                        if (EndScenario != null)
                        {
                            SaveSettings();
                            EndScenario(this);
                        }
                    }
                    SafeDispose.Dispose(ref ExitPopup);
                    TouchManager.Paused = false;
                }
            }
        }

        public override void SetVisible(bool visible_)
        {
            // Repeated calls with the same value return early, so a screen already shown is not
            // refreshed again and one already hidden is not saved twice.
            if (Visible == visible_)
            {
                return;
            }

            base.SetVisible(visible_);

            GameButtonGroup.SetVisible(Visible);
            GameCountButtonGroup.SetVisible(Visible);
            PlayButton.SetVisible(Visible);
            GraphButton.SetVisible(Visible);
            HighScoreBox.Visible = Visible;
            HighScore.Visible = Visible;
            TotalScore.Visible = Visible;
            SetupButton.SetVisible(Visible);
            MusicMuteButton.SetVisible(Visible);
            SoundMuteButton.SetVisible(Visible);
            // The guest title is shown only when the screen is visible and the player is a guest;
            // RefreshFromSettings applies the same rule.
            GuestTitle.Visible = Visible && PlayerSettings.Guest;
            GuestButton.SetVisible(Visible);
            InfoButton.SetVisible(Visible);
            ExitButton.SetVisible(Visible);

            // Showing loads the controls from PlayerSettings, and hiding writes their changes
            // back.
            if (Visible)
            {
                RefreshFromSettings();
            }
            else
            {
                SaveSettings();
            }
        }

        private void ShowExitPopup()
        {
            // The popup is placed ten layers above the menu base, and the touch manager stays
            // paused until Update disposes the popup and clears the flag.
            ExitPopup = new CExitPopup(ScenarioSystems, ZBase + 10);
            TouchManager.Paused = true;
        }

        public override bool HandleBackButton()
        {
            // A first back press opens the exit popup and a second cancels it. Update then
            // disposes the popup once its state is no longer Open.
            if (ExitPopup == null)
            {
                ShowExitPopup();
            }
            else
            {
                // Cancel exit popup
                ExitPopup.Cancel();
            }
            return true;
        }

        private void GraphButton_Clicked( CButtonBase sender)
        {
            InvokeScreenChange(TScreenType.Graph);
        }

        private void SetupButton_Clicked( CButtonBase sender)
        {
            InvokeScreenChange( TScreenType.Options);
        }

        private void GuestButton_Clicked( CButtonBase sender)
        {
            // The controls are saved to the settings being left first; Guest is written straight
            // to the settings rather than through SaveSettings, then the screen is reloaded to
            // show it.
            SaveSettings();
            PlayerSettings.Guest = GuestButton.Selected;
            RefreshFromSettings();
        }

        private void InfoButton_Clicked( CButtonBase sender)
        {
            InvokeScreenChange(TScreenType.Info);
        }

        private void ExitButton_Clicked( CButtonBase sender)
        {
            ShowExitPopup();
        }

        private void GameButtonGroup_Toggled( CToggleGroup sender)
        {
            // Saving first stores the newly toggled game type, and the refresh then loads that
            // game's high and total scores into the display.
            SaveSettings();
            RefreshFromSettings();
        }

        private void GameButton_Clicked( CButtonBase sender)
        {
            // Saving first writes the game-type toggle into PlayerSettings, so the switch acts on
            // what is currently selected.
            SaveSettings();
            switch (PlayerSettings.SelectedGameType)
            {
                case TGameType.Attention:
                    if (RequestScenarioChange != null)
                    {
                        RequestScenarioChange(this, TScenarioType.Sports_AttentionFootball);
                    }
                    break;
                case TGameType.Neruo:
                    PlayNeuroGame();
                    break;
                default:
                    throw new Exception("Unexpected game type: " + PlayerSettings.SelectedGameType);
            }
        }

        /// <summary>
        /// The base menu offers no neuro game. A derived screen can override this; otherwise
        /// choosing Neruo and pressing play throws.
        /// </summary>
        protected virtual void PlayNeuroGame()
        {
            throw new Exception("Neuro game not supported.");
        }

        /// <summary>
        /// False until RefreshFromSettings has run once. It blocks SaveSettings so the controls'
        /// initial states never overwrite stored settings before those settings have been loaded.
        /// </summary>
        private bool ValidSettings = false;

        private void SaveSettings()
        {
            if (!ValidSettings)
            {
                return;
            }

            PlayerSettings.SelectedGameType = (TGameType)GameButtonGroup.SelectedIndex;
            PlayerSettings.GameCount = GetGameCountFromIndex(GameCountButtonGroup.SelectedIndex);
            // CheckVolume runs before the enabled flag is overwritten because it needs the
            // previous flag to tell that the player is unmuting.
            PlayerSettings.MusicVolumePercent = CheckVolume(MusicMuteButton.Selected, PlayerSettings.MusicEnabled, PlayerSettings.MusicVolumePercent);
            PlayerSettings.MusicEnabled = !MusicMuteButton.Selected;
            PlayerSettings.SoundEffectVolumePercent = CheckVolume(SoundMuteButton.Selected, PlayerSettings.SoundEffectsEnabled, PlayerSettings.SoundEffectVolumePercent);
            PlayerSettings.SoundEffectsEnabled = !SoundMuteButton.Selected;
        }

        /// <summary>
        /// Virtual so a derived screen can load further controls. It ends by setting ValidSettings,
        /// and from then on SaveSettings is allowed to write back.
        /// </summary>
        protected virtual void RefreshFromSettings()
        {
            GameButtonGroup.SelectedIndex = (int)PlayerSettings.SelectedGameType;

            var gameData = PlayerSettings.GetGameData(PlayerSettings.SelectedGameType);
            // N0 formats with group separators and no decimals in the current culture, so 12345
            // shows as 12,345 under an English culture.
            HighScore.Text = gameData.HighScore.ToString("N0");
            TotalScore.Text = gameData.TotalScore.ToString("N0");

            GameCountButtonGroup.SelectedIndex = GetIndexFromGameCount(PlayerSettings.GameCount);
            MusicMuteButton.Selected = !PlayerSettings.MusicEnabled;
            SoundMuteButton.Selected = !PlayerSettings.SoundEffectsEnabled;
            GuestButton.Selected = PlayerSettings.Guest;
            GuestTitle.Visible = Visible && PlayerSettings.Guest;
            ValidSettings = true;
        }

        /// <summary>
        /// Returns the volume to store. It switches to Constants.UnMutePercent only when the button
        /// is unmuted, the stored setting was disabled and the volume is below
        /// Constants.MuteThreshold. In every other case, including muting, the stored volume is
        /// returned unchanged, so it is kept for the next unmute.
        /// </summary>
        private float CheckVolume(bool muted, bool enabledSetting, float volumeSetting)
        {
            if (!muted)
            {
                if (!enabledSetting)
                {
                    if (volumeSetting < Constants.MuteThreshold)
                    {
                        // Unmuting but volume is off, set default volume.
                        volumeSetting = Constants.UnMutePercent;
                    }
                }
            }
            return volumeSetting;
        }

        /// <summary>
        /// Maps the stored count 1, 3 or 5 to button index 0, 1 or 2. Any other count throws, so
        /// PlayerSettings.GameCount must hold one of those values when the screen refreshes.
        /// </summary>
        private int GetIndexFromGameCount(int gameCount)
        {
            switch (gameCount)
            {
                case 1: return 0;
                case 3: return 1;
                case 5: return 2;
            }
            throw new Exception("Unexpected game count: " + gameCount);
        }

        /// <summary>
        /// Inverse of GetIndexFromGameCount, used when saving; any index other than 0, 1 or 2
        /// throws.
        /// </summary>
        private int GetGameCountFromIndex(int gameCountIndex)
        {
            switch (gameCountIndex)
            {
                case 0: return 1;
                case 1: return 3;
                case 2: return 5;
            }
            throw new Exception("Unexpected game count index: " + gameCountIndex);
        }
    }
}
