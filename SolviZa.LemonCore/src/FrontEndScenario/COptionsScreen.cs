/*
 * Options screen where the player sets difficulty, auto-adjust, music and sound volumes, and can
 * reset the selected game's data. The widgets are loaded from PlayerSettings each time the screen
 * becomes visible and written back when it is hidden, so edits are stored on hide rather than as
 * they happen. The reset button opens an OK/Cancel dialog, and Update polls it each frame; on
 * confirmation it recreates the game data, keeps the auto-adjust flag, clears the raw data for
 * that game type and reloads the widgets. Only the exit handler goes through RigEvents, while the
 * reset handler is attached directly in the constructor.
 */
using SolviZa.ScenarioFrameworkCore;
using Microsoft.Xna.Framework;
using System;

namespace SolviZa.LemonCore.FrontEndScenario
{
    class COptionsScreen : CScreenBase
    {
        //Elements
        CImageButton ExitButton;
        CImageTextDrawable DifficultyLabel;
        /// <summary>
        /// Shows difficulty as 1 to 20, while the stored DifficultyIndex runs 0 to 19, so
        /// RefreshFromSettings adds one and SaveToSettings subtracts one.
        /// </summary>
        CUpDownNumberButton DifficultyButtons;
        CTextToggleButton AutoAdjustButton;
        CTwoLineTextImageButton ResetButton;
        CMuteSlider MusicSlider, SoundEffectSlider;
        CDialogBase Dialog;
        CImageTextDrawable GuestTitle;

        /// <summary>
        /// ValidSettings becomes true once RefreshFromSettings has loaded the widgets, and
        /// SaveToSettings does nothing until then. EventsRigged records whether the exit handler is
        /// attached, so RigEvents(false) only detaches a handler that was actually added.
        /// </summary>
        bool ValidSettings, EventsRigged;

        public COptionsScreen(IScenarioSystems scenarioSystems_, int zBase) : base(scenarioSystems_)
        {
            //Create elements
            ExitButton = new CImageButton(ScenarioSystems, TouchManager, zBase, OptionsConstants.ExitCenter, Textures.HomeButton, Constants.SmallButtonWidth, Constants.SmallButtonHeight);
            DifficultyLabel = new CImageTextDrawable(ScenarioSystems, zBase, OptionsConstants.DifficultyLabelTopLeft, Fonts.Large, OptionsConstants.DifficulyLabel) { Tint = Color.Black };
            DifficultyButtons = new CUpDownNumberButton(ScenarioSystems, TouchManager, OptionsConstants.DifficultyButtonsMiddleLeft, zBase);
            DifficultyButtons.SetMinMax(1, 20);
            AutoAdjustButton = new CTextToggleButton(ScenarioSystems, TouchManager, zBase, OptionsConstants.AutoAdjustCenter, Textures.LargeToggleButton, OptionsConstants.AutoAdjustLabel, Fonts.Large, Color.Black, true);

            var topLine = OptionsConstants.ResetProtocolPrefix;
            // The bottom line names the currently selected game type, and RefreshFromSettings
            // rewrites it each time the screen is shown, in case the selection has changed.
            var bottomLine = GameType.GetDisplayName(PlayerSettings.SelectedGameType);
            ResetButton = new CTwoLineTextImageButton(ScenarioSystems, TouchManager, zBase, OptionsConstants.ResetCalmCenter, Textures.LargeButton, topLine, bottomLine, Fonts.Medium, Color.Black);
            ResetButton.Clicked += ResetButton_Clicked;
            MusicSlider = new CMuteSlider(ScenarioSystems, TouchManager, OptionsConstants.MusicTopCenter, zBase, Textures.MusicMuteButton, OptionsConstants.MusicButtonOffset);
            SoundEffectSlider = new CMuteSlider(ScenarioSystems, TouchManager, OptionsConstants.SoundTopCenter, zBase, Textures.SoundMuteButton, OptionsConstants.SoundButtonOffset);
            GuestTitle = new CImageTextDrawable(ScenarioSystems, zBase, Constants.GuestTitleCenter, Fonts.Medium, "Guest") { Alignment = TImageAlignment.Center, Tint = Color.Black };

            // The widgets are filled from the saved settings before any handler is attached, which
            // also sets ValidSettings so a later hide can save.
            RefreshFromSettings();
            RigEvents(true);
        }

        public override void Dispose()
        {
            RigEvents(false);

            //Dispose
            SafeDispose.Dispose(ref ExitButton);
            SafeDispose.Dispose(ref DifficultyLabel);
            SafeDispose.Dispose(ref DifficultyButtons);
            SafeDispose.Dispose(ref AutoAdjustButton);
            SafeDispose.Dispose(ref ResetButton);
            SafeDispose.Dispose(ref MusicSlider);
            SafeDispose.Dispose(ref SoundEffectSlider);
            SafeDispose.Dispose(ref GuestTitle);
            SafeDispose.Dispose(ref Dialog);

            base.Dispose();
        }

        private void RigEvents(bool add)
        {
            if(add)
                ExitButton.Clicked += ExitButton_Clicked;
            else if(EventsRigged)
                ExitButton.Clicked -= ExitButton_Clicked;

            EventsRigged = add;
        }

        public override void SetVisible(bool visible_)
        {
            // Returning on an unchanged value keeps repeated calls from reloading the widgets or
            // saving them a second time.
            if(Visible == visible_)
                return;

            base.SetVisible(visible_);

            ExitButton.SetVisible(Visible);
            DifficultyLabel.Visible = Visible;
            DifficultyButtons.SetVisible(Visible);
            AutoAdjustButton.SetVisible(Visible);
            ResetButton.SetVisible(Visible);
            MusicSlider.SetVisible(Visible);
            SoundEffectSlider.SetVisible(Visible);
            // The guest title is shown only when the screen is visible and the player is a guest.
            GuestTitle.Visible = Visible && PlayerSettings.Guest;

            // Showing the screen reloads the widgets from settings, and hiding it writes them
            // back, which is the only point where options changes are stored.
            if(Visible)
                RefreshFromSettings();
            else
                SaveToSettings();
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            DifficultyButtons.Update(gameTime);

            //Check if the player confirmed the reset dialog
            if(Dialog != null && Dialog.State == TDialogState.Confirmed)
            {
                //Eliminate the dialog
                SafeDispose.Dispose(ref Dialog);

                //Clear the game and EEG data
                var gameData = PlayerSettings.GetGameData(PlayerSettings.SelectedGameType);
                // Create resets the game data, including the auto-adjust flag, so the flag is read
                // first and put back afterwards.
                var autoAdjust = gameData.AutoAdjustDifficulty;
                gameData.Create();
                gameData.AutoAdjustDifficulty = autoAdjust;

                //Clear raw data
                switch(PlayerSettings.SelectedGameType)
                {
                    // Each game type clears its own raw data: Neruo clears both the assessment and
                    // the session data for the CalmAwareness protocol, Attention clears the
                    // attention records, and any other type throws.
                    case TGameType.Neruo:
                        PlayerSettings.AssessmentData.Clear(TEegProtocolId.CalmAwareness);
                        PlayerSettings.SessionData.Clear(TEegProtocolId.CalmAwareness);
                        break;
                    case TGameType.Attention:
                        PlayerSettings.AttentionData.Clear();
                        break;
                    default:
                        throw new Exception("Unexpected game type: " + PlayerSettings.SelectedGameType);
                }

                //And refresh
                RefreshFromSettings();
            }
        }

        /// <summary>
        /// Copies the selected game's data and the audio settings into the widgets. Volume sliders
        /// show muted when the matching Enabled flag is false. For example, a stored
        /// DifficultyIndex of 0 displays as 1.
        /// </summary>
        private void RefreshFromSettings()
        {
            var gameData = PlayerSettings.GetGameData(PlayerSettings.SelectedGameType);
            ResetButton.BottomLine = GameType.GetDisplayName(PlayerSettings.SelectedGameType);
            AutoAdjustButton.Selected = gameData.AutoAdjustDifficulty;
            MusicSlider.Muted = !PlayerSettings.MusicEnabled;
            MusicSlider.Percent = PlayerSettings.MusicVolumePercent;
            SoundEffectSlider.Muted = !PlayerSettings.SoundEffectsEnabled;
            SoundEffectSlider.Percent = PlayerSettings.SoundEffectVolumePercent;
            DifficultyButtons.Value = gameData.DifficultyIndex + 1;

            ValidSettings = true;
        }

        /// <summary>
        /// Reverses RefreshFromSettings, so a displayed difficulty of 20 is stored as index 19, and
        /// an unmuted slider sets its Enabled flag to true.
        /// </summary>
        private void SaveToSettings()
        {
            //Check if UI got set from saved settings, and nothing has changed since, so nothing to save
            if(!ValidSettings)
                return;

            var gameData = PlayerSettings.GetGameData(PlayerSettings.SelectedGameType);
            gameData.AutoAdjustDifficulty = AutoAdjustButton.Selected;
            PlayerSettings.MusicEnabled = !MusicSlider.Muted;
            PlayerSettings.MusicVolumePercent = MusicSlider.Percent;
            PlayerSettings.SoundEffectsEnabled = !SoundEffectSlider.Muted;
            PlayerSettings.SoundEffectVolumePercent = SoundEffectSlider.Percent;
            gameData.DifficultyIndex = DifficultyButtons.Value - 1;
        }

        private void ExitButton_Clicked(CButtonBase sender)
        {
            // Asks the screen system to switch to the main screen.
            InvokeScreenChange(TScreenType.Main);
        }

        private void ResetButton_Clicked(CButtonBase sender)
        {
            //Show warning for now
            var gameName = GameType.GetDisplayName(PlayerSettings.SelectedGameType);
            var title = string.Format(OptionsConstants.ResetProtocolTitle, gameName);
            var msg = string.Format(OptionsConstants.ResetProtocolMessage, gameName);
            // The dialog is kept in Dialog so that Update can see when it has been confirmed;
            // until then the data is left untouched.
            Dialog = ScenarioSystems.AppSystems.Platform.ShowSimpleDialog(title, msg, TDialogStyle.OkCancel);
        }
    }
}
