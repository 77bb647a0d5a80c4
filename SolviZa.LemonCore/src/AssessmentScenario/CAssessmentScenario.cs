/*
 * Runs a guided EEG assessment as a per-frame state machine: three spoken instructions play in
 * turn, then, once the EEG system reports it is warmed up, its stats are reset and a timed
 * countdown runs. When the countdown ends, per-filter statistics are gathered and the user is
 * asked whether to save them. Update drives everything; each call advances the sound, the EEG
 * system and touch input before acting on State, and both the ++State steps and SetVisible's >=
 * checks rely on the declaration order of TState. StateSound is shared across states: each sound
 * is disposed before the next is created, and a state waits until its sound stops playing.
 * Confirming the dialog stores the result in player settings and requests another scenario, while
 * declining or pressing the exit button ends this one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SolviZa.EegCore;
using SolviZa.ScenarioFrameworkCore;
using Microsoft.Xna.Framework;

namespace SolviZa.LemonCore.AssessmentScenario
{
    internal class CAssessmentScenario : CLemonScenarioBase
    {
        // Constants
        private const int ASSESSMENT_TIME_SECONDS = 30;
        /// <summary>
        /// Length of the countdown in milliseconds; the starting digit shown in TimeText comes from
        /// ASSESSMENT_TIME_SECONDS instead, so the two values are set independently of each other.
        /// </summary>
        private const double ASSESSMENT_TIME_MS = Constants.AssessmentMs;

        // Members
        private CPlayerSettings PlayerSettings;

        //    Overlay
        private CTouchManager TouchManager;
        private SolviZa.ScenarioFrameworkCore.CImageTextDrawable ProtocolText;
        private SolviZa.ScenarioFrameworkCore.CImageTextDrawable EyesText;
        private SolviZa.ScenarioFrameworkCore.CImageTextDrawable AlertText;
        private SolviZa.ScenarioFrameworkCore.CImageTextDrawable InformedText;
        private SolviZa.ScenarioFrameworkCore.CImageTextDrawable TimeRemainingText;
        private SolviZa.ScenarioFrameworkCore.CImageTextDrawable TimeText;
        private SolviZa.ScenarioFrameworkCore.CImageTextDrawable ErrorText;
        private SolviZa.ScenarioFrameworkCore.CImageTextDrawable WarningText;
        /// <summary>
        /// One icon per entry in Constants.WarningIconCenters, so the capacity matches that count;
        /// all icons are shown or hidden together with WarningText.
        /// </summary>
        private readonly List<SolviZa.ScenarioFrameworkCore.CTextureDrawable> WarningIcons = new List<SolviZa.ScenarioFrameworkCore.CTextureDrawable>(Constants.WarningIconCenters.Length);
        private SolviZa.ScenarioFrameworkCore.CTextureDrawable Background;
        private SolviZa.ScenarioFrameworkCore.CTextureDrawable Star;

        private CImageButton ExitButton;

        // State
        private bool Exit;
        /// <summary>
        /// The instruction or time-up sound for the current state; it is null while the assessment
        /// itself runs and after the time-up sound finishes, which is why Update checks it for null
        /// before updating it.
        /// </summary>
        private SolviZa.ScenarioFrameworkCore.ISound StateSound;

        // Access
        private enum TState
        {
            /// <summary>
            /// Order matters: Update advances with ++State from FirstFrame through Informed, and
            /// SetVisible reveals text by comparing State with Alert and Informed, so inserting or
            /// reordering a value changes both.
            /// </summary>
            FirstFrame,
            Eyes,
            Alert,
            Informed,

            AssessmentBegin,
            AssessmentCountdown,
            TimesUp,
            SaveDialog
        }
        private TState State;
        /// <summary>
        /// Last value passed to SetVisible; state changes call SetVisible(this.Visible) to
        /// recompute which texts show without changing overall visibility, and UpdateError only
        /// shows errors while this is true.
        /// </summary>
        private bool Visible;
        private SolviZa.EegCore.CEegSystem EegSystem;

        /// <summary>
        /// Time spent in AssessmentCountdown, summed from each frame's elapsed game time.
        /// </summary>
        private System.TimeSpan AssessmentTime = System.TimeSpan.Zero;
        /// <summary>
        /// Total time during which the EEG error system reported an error, summed only in
        /// AssessmentBegin and AssessmentCountdown; it starts at zero and is not reset in this
        /// class.
        /// </summary>
        private System.TimeSpan WarningTime;

        // Save
        private SolviZa.ScenarioFrameworkCore.CDialogBase SaveDialog;
        /// <summary>
        /// Built when the countdown ends and written to player settings only if the save dialog is
        /// confirmed.
        /// </summary>
        private CProtocolAssessmentData SaveData;

        private enum TZLayer
        {
            Background,
            Text
        }
        /// <summary>
        /// Read once when the scenario is created, so a volume change made later does not reach
        /// these sounds.
        /// </summary>
        private readonly float SoundVolume;

        public CAssessmentScenario(ILemonAppSystems appSystems_, SolviZa.ScenarioFrameworkCore.CAssetManager assetManager_, SolviZa.EegCore.IConstEegSystemSettings eegSettings)
        : base(TScenarioType.Assessment, appSystems_, assetManager_)
        {
            this.PlayerSettings = ((ILemonAppSystems)this.AppSystems).PlayerSettings;
            this.SoundVolume = this.PlayerSettings.GetEffectiveSoundEffectVolume();
            this.TouchManager = new CTouchManager(this.DrawManager);
            {
                string protocolDisplayText = EegProtocols.GetDisplayName(TEegProtocolId.CalmAwareness);
                this.ProtocolText = this.CreateText(protocolDisplayText, Constants.ProtocolTextCenter);
                this.EyesText = this.CreateText(Constants.EyesText, Constants.EyesTextCenter);
                this.AlertText = this.CreateText(Constants.AlertText, Constants.AlertTextCenter);
                this.InformedText = this.CreateText(Constants.InformedText, Constants.InformedTextCenter);
                this.TimeRemainingText = this.CreateText(Constants.TimeRemainingText, Constants.TimeRemainingTextCenter);
                {
                    string assessTime = ASSESSMENT_TIME_SECONDS.ToString();
                    this.TimeText = this.CreateText(assessTime, Constants.TimeTextCenter);
                    this.TimeText.Font = this.AssetManager.Fonts[Fonts.Large];
                }
                // Placeholder text; UpdateError replaces it with the message for the current error
                // before it becomes visible.
                this.ErrorText = this.CreateText("Error Test", Constants.ErrorTextCenter);
                this.ErrorText.Tint = Microsoft.Xna.Framework.Color.Red;
                // Built directly rather than through CreateText because CreateText uses the medium
                // font and this text uses the small one.
                this.WarningText = new SolviZa.ScenarioFrameworkCore.CImageTextDrawable(this, (int)TZLayer.Text, Constants.WarningTextCenter, Fonts.Small, Constants.ErrorWarning);
                this.WarningText.Alignment = SolviZa.ScenarioFrameworkCore.TImageAlignment.Center;
            }
            this.Background = new SolviZa.ScenarioFrameworkCore.CTextureDrawable(this, (int)TZLayer.Background, Vector2.Zero, Textures.Background);
            {
                Random random = new Random();
                // Picks one tint at random for each scenario instance; Next's upper bound is
                // exclusive, so every index it returns is valid.
                this.Background.Tint = Constants.BackgroundColors[random.Next(Constants.BackgroundColors.Length)];
            }
            this.Star = new SolviZa.ScenarioFrameworkCore.CTextureDrawable(this, (int)TZLayer.Text, Constants.StarCenter, Textures.Star);
            this.Star.Alignment = SolviZa.ScenarioFrameworkCore.TImageAlignment.Center;
            {
                for(int index = 0; index < Constants.WarningIconCenters.Length; ++index)
                {
                    SolviZa.ScenarioFrameworkCore.CTextureDrawable drawable = new SolviZa.ScenarioFrameworkCore.CTextureDrawable(this, (int)TZLayer.Text, Constants.WarningIconCenters[index], Textures.Warning);
                    drawable.Alignment = SolviZa.ScenarioFrameworkCore.TImageAlignment.Center;
                    this.WarningIcons.Add(drawable);
                }
            }
            this.ExitButton = new CImageButton(this, this.TouchManager, (int)TZLayer.Text, Constants.ExitButtonCenter, Textures.ExitButton);
            this.ExitButton.Clicked += this.ExitButton_Clicked;

            ILemonAppSystems appSystems = (ILemonAppSystems)this.AppSystems;
            // Wraps the app's EEG reader with the given settings; Update calls its Update every
            // frame, and the countdown later reads its per-filter stats.
            this.EegSystem = new SolviZa.EegCore.CEegSystem(appSystems.EegReader, eegSettings, true);
            // Keeps the display awake for the whole scenario; Dispose turns this back off.
            this.AppSystems.Platform.KeepScreenOn = true;
            // Called last because SetVisible touches every drawable created above.
            this.SetVisible(true);
        }

        public override void Dispose()
        {
            this.AppSystems.Platform.KeepScreenOn = false;
            SafeDispose.Dispose(ref this.ProtocolText);
            SafeDispose.Dispose(ref this.EyesText);
            SafeDispose.Dispose(ref this.AlertText);
            SafeDispose.Dispose(ref this.InformedText);
            SafeDispose.Dispose(ref this.TimeRemainingText);
            SafeDispose.Dispose(ref this.TimeText);
            SafeDispose.Dispose(ref this.ErrorText);
            SafeDispose.Dispose(ref this.WarningText);
            SafeDispose.Dispose(ref this.Background);
            SafeDispose.Dispose(ref this.Star);
            SafeDispose.Dispose(ref this.StateSound);
            SafeDispose.DisposeList(this.WarningIcons);

            base.Dispose();
        }

        private SolviZa.ScenarioFrameworkCore.CImageTextDrawable CreateText(string text, Vector2 center)
        {
            SolviZa.ScenarioFrameworkCore.CImageTextDrawable result = new SolviZa.ScenarioFrameworkCore.CImageTextDrawable(this, (int)TZLayer.Text, center, Fonts.Medium, text);
            result.Alignment = SolviZa.ScenarioFrameworkCore.TImageAlignment.Center;
            
            return result;
        }
        /// <summary>
        /// Chooses the sound from the current State, so callers must set State first; states
        /// without a sound return null, and Update only calls this right after moving to Eyes,
        /// Alert, Informed or TimesUp.
        /// </summary>
        private SolviZa.ScenarioFrameworkCore.ISound GetStateSound()
        {
            SolviZa.ScenarioFrameworkCore.CWavInfo wavInfo;
            switch(this.State)
            {
                case TState.Eyes:
                    wavInfo = Wavs.EyesInstruction;
                    break;
                case TState.Alert:
                    wavInfo = Wavs.AlertInstruction;
                    break;
                case TState.Informed:
                    wavInfo = Wavs.InformedInstruction;
                    break;
                case TState.TimesUp:
                    wavInfo = Wavs.TimesUp;
                    break;
                default:
                    return null;
            }
            return this.AppSystems.Platform.CreateWavSound(this.AssetManager, wavInfo);
        }

        public override void Update(Microsoft.Xna.Framework.GameTime gameTime)
        {
            // Update game objects
            if(this.StateSound != null)
            {
                this.StateSound.Update(gameTime);
            }

            // Updated before the state switch so the warm-up check, error check and stats below
            // use this frame's EEG data.
            this.EegSystem.Update();
            this.TouchManager.Update(gameTime);

            // Game State
            switch(this.State)
            {
                case TState.FirstFrame:
                    // FirstFrame becomes Eyes, so the first instruction starts on the first Update
                    // rather than in the constructor.
                    ++this.State;
                    this.StateSound = this.GetStateSound();
                    this.StateSound.Play(this.SoundVolume);
                    break;

                case TState.Eyes:
                case TState.Alert:
                    // Waits for the current instruction to finish; Eyes then moves to Alert and
                    // Alert to Informed, each with its own sound, and SetVisible reveals the
                    // matching line of text.
                    if(!this.StateSound.IsPlaying())
                    {
                        ++this.State;
                        SafeDispose.Dispose(ref this.StateSound);
                        this.StateSound = this.GetStateSound();
                        this.StateSound.Play(this.SoundVolume);
                        this.SetVisible(this.Visible);
                    }
                    break;
                
                case TState.Informed:
                    if(!this.StateSound.IsPlaying())
                    {
                        // The last instruction leads to the warm-up wait, and no sound is kept for
                        // the assessment states.
                        this.State = TState.AssessmentBegin;

                        SafeDispose.Dispose(ref this.StateSound);
                        this.SetVisible(this.Visible);
                    }
                    break;
                
                case TState.AssessmentBegin:
                    UpdateError(gameTime);
                    // Stats are reset once warm-up completes, so the saved results cover only the
                    // countdown period.
                    if(this.EegSystem.WarmedUp)
                    {
                        this.EegSystem.ResetStats();
                        this.State = TState.AssessmentCountdown;
                    }
                    break;

                case TState.AssessmentCountdown:
                    // For example, if ASSESSMENT_TIME_MS were 30000, after 12.5 s in this state
                    // timeRemainingMS would be 17500.
                    this.AssessmentTime += gameTime.ElapsedGameTime;
                    double timeRemainingMS = ASSESSMENT_TIME_MS - this.AssessmentTime.TotalMilliseconds;
                    UpdateError(gameTime);

                    if(timeRemainingMS <= 0)
                    {
                        this.State = TState.TimesUp;
                        this.TimeText.Text = Constants.TimesUpText;

                        this.StateSound = this.GetStateSound();
                        this.StateSound.Play(this.SoundVolume);
                        this.SetVisible(this.Visible);

                        // One CFilterAssessmentData per configured filter, in filter index order,
                        // pairing the training amplitude deviation and mean with the snipped
                        // deviation and total mean.
                        int filterCount = this.EegSystem.Settings.FilterSettings.Count();
                        List<CFilterAssessmentData> filterStats = new List<CFilterAssessmentData>(filterCount);
                        for(int filterIndex = 0; filterIndex < filterCount; ++filterIndex)
                        {
                            CEegStats eegStats = this.EegSystem.GetFilterStats(filterIndex);

                            CFilterAssessmentData filterData = new CFilterAssessmentData(
                                eegStats.TrainingStats.AmplitudeStdDev,
                                eegStats.TrainingStats.AmplitudeMean,
                                eegStats.SnippedStdDev,
                                eegStats.SnippedTotalMean
                            );

                            filterStats.Add(filterData);
                        }
                        // Stamped with local time from DateTime.Now.
                        this.SaveData = new CProtocolAssessmentData(TEegProtocolId.CalmAwareness, System.DateTime.Now, filterStats);
                    }
                    else
                    {
                        // The int cast truncates before the division, so 17500.4 ms shows 17 and
                        // the final 999 ms shows 0.
                        this.TimeText.Text = ((int)timeRemainingMS / 1000).ToString();
                    }
                    break;

                case TState.TimesUp:
                    if (!this.StateSound.IsPlaying())
                    {
                        SafeDispose.Dispose(ref this.StateSound);
                        this.State = TState.SaveDialog;

                        string title, saveMsg;
                        // Uses the accumulated error time, so an assessment that ran with enough
                        // EEG errors is offered with the error title and message instead.
                        if(CheckErrorWarning())
                        {
                            title = Constants.SaveErrorTitle;
                            saveMsg = Constants.SaveErrorMessage;
                        }
                        else
                        {
                            title = Constants.SaveTitle;
                            saveMsg = Constants.SaveMessage;
                        }
                        this.SaveDialog = this.AppSystems.Platform.ShowSimpleDialog(title, saveMsg, TDialogStyle.YesNo);
                    }
                    break;

                case TState.SaveDialog:
                    // The dialog is polled each frame, and any state other than Open counts as
                    // answered.
                    if (this.SaveDialog.State != TDialogState.Open)
                    {
                        if (this.SaveDialog.State == TDialogState.Confirmed)
                        {
                            // Save state.
                            this.PlayerSettings.AssessmentData.AddAssessment(this.SaveData);
                            this.PlayerSettings.Save();

                            // Go straight into NeuroFootball.
                            this.InvokeRequestScenarioChange(true, TScenarioType.Sports_NeuroFootball);
                        }
                        else
                        {
                            // Any answer other than Confirmed ends the scenario without saving.
                            this.Exit = true;
                        }
                        SafeDispose.Dispose(ref this.SaveDialog);
                    }
                    break;

                default:
                    // Reached only for a value outside TState, since every declared state has its
                    // own case.
                    throw new System.Exception("Unexpected state: " + this.State.ToString());
            } // switch(this.State)

            // Exit?
            if (this.Exit)
            {
                // Exit is set by the exit button or by declining the save, and is checked after
                // the state switch on every frame.
                this.InvokeEndScenario();
            }
        } // Update


        /// <summary>
        /// Recomputes each drawable from the overall visibility and the current State: instruction
        /// lines appear cumulatively as the instructions progress, all text except TimeText hides
        /// at TimesUp, and error and warning items are hidden until UpdateError shows them again.
        /// </summary>
        public override void SetVisible(bool visible)
        {
            this.Visible = visible;

            this.Background.Visible = visible;

            bool showText = visible && this.State != TState.TimesUp;

            this.ProtocolText.Visible = showText;
            this.EyesText.Visible = showText;
            this.AlertText.Visible = (showText && this.State >= TState.Alert);
            this.InformedText.Visible = (showText && this.State >= TState.Informed);
            this.TimeRemainingText.Visible = (showText && this.State >= TState.Informed);
            this.Star.Visible = (showText && this.State >= TState.Informed);
            // TimeText skips the TimesUp rule so it can keep showing Constants.TimesUpText.
            this.TimeText.Visible = (visible && this.State >= TState.Informed);

            // Error text only show if the user is encountering issues.
            this.ErrorText.Visible = false;
            this.WarningText.Visible = false;
            foreach(var icon in this.WarningIcons)
            {
                icon.Visible = false;
            }
        }
        private void UpdateError(GameTime gameTime)
        {
            TSimpleEegError systemError = SimpleEegErrorSystem.GetSystemError(this.EegSystem);
            
            // Error text only show if the user is encountering issues.
            this.ErrorText.Visible = (this.Visible && systemError != TSimpleEegError.None);
            if(systemError != TSimpleEegError.None)
            {
                this.ErrorText.Text = SimpleEegErrorSystem.GetDisplayText(systemError);
                // Only frames with an error add to WarningTime, and the total never decreases, so
                // once the warning shows, later UpdateError calls keep it shown.
                this.WarningTime += gameTime.ElapsedGameTime;
            }
            this.WarningText.Visible = (this.Visible && this.CheckErrorWarning());
            foreach(var icon in this.WarningIcons)
            {
                icon.Visible = this.WarningText.Visible;
            }
        }
        private bool CheckErrorWarning()
        {
            // Strictly greater than the threshold, so reaching the threshold exactly does not yet
            // count.
            return this.WarningTime.TotalMilliseconds > Constants.WarningThresholdMs;
        }
        private void ExitButton_Clicked(CButtonBase sender)
        {
            this.Exit = true;
        }
    }
}
