/*
 * Shows a statistics screen for the selected game type. It has a backing panel, the game name, the
 * total games played, a Guest title, and a toggle between daily and lifetime graphs. The
 * constructor creates one graph helper for each TGameType value. Each time the screen becomes
 * visible it disposes the previous graphs and asks the selected game's helper for fresh ones. The
 * toggle group then decides which of the two graphs is shown. The home button returns to the main
 * screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SolviZa.EegCore;
using SolviZa.ScenarioFrameworkCore;
using SolviZa.LemonCore.Eeg;
using Microsoft.Xna.Framework;

namespace SolviZa.LemonCore.FrontEndScenario
{
    class CGraphScreen
        : CScreenBase
    {
        CImageButton ExitButton = null;

        CTextureDrawable Backing = null;

        CImageTextDrawable GraphName = null;

        CImageTextDrawable TotalGames = null;

        CImageTextDrawable GuestTitle = null;

        CGraph DailyGraph = null;

        CGraph LifetimeGraph = null;

        /// <summary>
        /// Filled with one entry for every TGameType value, so the lookup in SetVisible finds any
        /// selected game type.
        /// </summary>
        Dictionary<TGameType, CGraphHelperBase> GraphHelpers = null;

        CToggleGroup GraphChoiceButtons = null;

        bool EventsRigged = false;

        public CGraphScreen(IScenarioSystems scenarioSystems_, int zBase)
            : base(scenarioSystems_)
        {
            this.ExitButton = new CImageButton(ScenarioSystems, TouchManager, zBase, GraphConstants.ExitCenter, Textures.HomeButton);

            this.Backing = new CTextureDrawable(ScenarioSystems, zBase, GraphConstants.BackingTopCenter, Textures.GraphBacking);
            this.Backing.Alignment = TImageAlignment.TopCenter;

            // Covers every value of the enum. Adding a game type without a case below makes the
            // constructor throw.
            System.Array gameTypes = System.Enum.GetValues(typeof(TGameType));
            this.GraphHelpers = new Dictionary<TGameType, CGraphHelperBase>(gameTypes.Length);

            foreach (TGameType gameType in gameTypes)
            {
                CGraphHelperBase graphHelper = null;
                switch (gameType)
                {
                    case TGameType.Attention:
                        graphHelper = new CAttentionGraphHelper(this.PlayerSettings, ScenarioSystems, this.Backing);
                        break;

                    case TGameType.Neruo:
                        graphHelper = new CNeuroGraphHelper(this.PlayerSettings, ScenarioSystems, this.Backing);
                        break;

                    default:
                        throw new System.Exception("Unexpected game type: " + gameType.ToString());
                }

                this.GraphHelpers.Add(gameType, graphHelper);
            }

            // The placeholder texts are replaced with real values each time the screen is shown.
            this.GraphName = new CImageTextDrawable(ScenarioSystems, zBase,
                GraphConstants.ProtocolCenter, Fonts.Large, "GRAPHNAME");
            this.GraphName.Alignment = TImageAlignment.Center;
            this.GraphName.Tint = Color.Black;

            this.TotalGames = new CImageTextDrawable(ScenarioSystems, zBase,
                GraphConstants.TotalGamesMiddleRight, Fonts.Medium, "TOTALGAMES");
            this.TotalGames.Alignment = TImageAlignment.MiddleRight;
            this.TotalGames.Tint = Color.Black;

            this.GuestTitle = new CImageTextDrawable(ScenarioSystems, zBase,
                Constants.GuestTitleCenter, Fonts.Medium, "Guest");
            this.GuestTitle.Alignment = TImageAlignment.Center;
            this.GuestTitle.Tint = Color.Black;

            // Buttons are added in order, so SelectedIndex 0 means daily and 1 means lifetime, as
            // RefreshGraphChoice expects.
            this.GraphChoiceButtons = new CToggleGroup(this.ScenarioSystems, this.TouchManager);

            this.GraphChoiceButtons.AddTextButton(zBase, GraphConstants.DailyButtonCenter,
                Textures.LargeToggleButton, GraphConstants.DailyButtonText, Fonts.Medium, Color.Black);

            this.GraphChoiceButtons.AddTextButton(zBase, GraphConstants.LifetimeButtonCenter,
                Textures.LargeToggleButton, GraphConstants.LifetimeButtonText, Fonts.Medium, Color.Black);

            // Hiding runs before the events are subscribed, and the graphs are still null, which
            // the hide branch checks for.
            this.SetVisible(false);

            this.RigEvents(true);
        }

        public override void Dispose()
        {
            this.RigEvents(false);

            SafeDispose.Dispose<CImageButton>(ref this.ExitButton);
            SafeDispose.Dispose<CTextureDrawable>(ref this.Backing);

            SafeDispose.Dispose<CImageTextDrawable>(ref this.GraphName);
            SafeDispose.Dispose<CImageTextDrawable>(ref this.TotalGames);
            SafeDispose.Dispose<CImageTextDrawable>(ref this.GuestTitle);

            SafeDispose.Dispose<CGraph>(ref this.DailyGraph);
            SafeDispose.Dispose<CGraph>(ref this.LifetimeGraph);

            SafeDispose.Dispose<CToggleGroup>(ref this.GraphChoiceButtons);

            base.Dispose();
        }

        private void RigEvents(bool add)
        {
            if (add)
            {
                this.ExitButton.Clicked += this.ExitButton_Clicked;
                this.GraphChoiceButtons.Toggled += this.GraphChoiceButtons_Toggled;
            }
            else if (this.EventsRigged)
            {
                this.ExitButton.Clicked -= this.ExitButton_Clicked;
                this.GraphChoiceButtons.Toggled -= this.GraphChoiceButtons_Toggled;
            }

            this.EventsRigged = add;
        }

        public override void SetVisible(bool visible_)
        {
            // Returning early keeps repeated calls with the same value from regenerating the
            // graphs.
            if (this.Visible == visible_)
            {
                return;
            }

            base.SetVisible(visible_);

            this.ExitButton.SetVisible(this.Visible);
            this.Backing.Visible = this.Visible;

            this.GraphName.Visible = this.Visible;
            this.TotalGames.Visible = this.Visible;
            // The Guest title appears only while the screen is shown and the player settings mark
            // a guest.
            this.GuestTitle.Visible = this.Visible && this.PlayerSettings.Guest;

            this.GraphChoiceButtons.SetVisible(this.Visible);

            if (this.Visible)
            {
                this.GraphName.Text = GameType.GetDisplayName(this.PlayerSettings.SelectedGameType);

                CGraphHelperBase graphHelper = this.GraphHelpers[this.PlayerSettings.SelectedGameType];

                this.TotalGames.Text = "Total Games: " + graphHelper.GetGameCount();

                // The graphs are rebuilt on every show so they reflect the latest data, and the
                // old drawables are released first.
                SafeDispose.Dispose(ref this.DailyGraph);
                SafeDispose.Dispose(ref this.LifetimeGraph);

                this.DailyGraph = graphHelper.GenerateDailyGraph();
                this.LifetimeGraph = graphHelper.GenerateLifetimeGraph();

                // Shows only the graph that matches the current toggle selection, which is kept
                // from the last visit.
                this.RefreshGraphChoice();
            }
            else
            {
                if (this.DailyGraph != null)
                {
                    this.DailyGraph.SetVisible(false);
                }

                if (this.LifetimeGraph != null)
                {
                    this.LifetimeGraph.SetVisible(false);
                }
            }
        }

        /// <summary>
        /// Depends on both graphs having been generated by a visible SetVisible call.
        /// </summary>
        private void RefreshGraphChoice()
        {
            this.DailyGraph.SetVisible(this.GraphChoiceButtons.SelectedIndex == 0);
            this.LifetimeGraph.SetVisible(this.GraphChoiceButtons.SelectedIndex == 1);
        }

        /// <summary>
        /// Pairs each filter's assessment data with the protocol's filter settings by position,
        /// scores each filter, then combines the per-filter scores into one system score.
        /// </summary>
        private double GetAssessmentScore(CProtocolAssessmentData assessment)
        {
            int filterCount = assessment.FilterData.Count();
            double[] assessmentNormalizedScores = new double[filterCount];

            IConstEegSystemSettings eegSytemSettings = EegProtocols.GetSettings(assessment.ProtocolId);

            for (int i = 0; i < filterCount; i++)
            {
                CFilterAssessmentData filterData = assessment.FilterData.ElementAt(i);
                IConstEegFilterSettings filterConstants = eegSytemSettings.FilterSettings.ElementAt(i);

                assessmentNormalizedScores[i] = CEegScoreCalculator.GetFilterScore(
                    filterData.TrainingMean, filterData.TrainingMean,
                    filterData.SnippedStdDev, filterConstants.TrainingGoal, false);
            }

            return CEegScoreCalculator.GetSystemScore(assessmentNormalizedScores);
        }

        void ExitButton_Clicked(CButtonBase sender)
        {
            InvokeScreenChange(TScreenType.Main);
        }

        void GraphChoiceButtons_Toggled(CToggleGroup sender)
        {
            this.RefreshGraphChoice();
        }
    }
}
