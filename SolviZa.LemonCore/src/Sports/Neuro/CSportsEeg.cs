/*
 * Bundles the brainwave feedback for a sports game. An EEG system reads from the app's reader, and
 * an evaluator judges its signal. The evaluator feeds a glowing brain sprite, a graph and music,
 * and a red message reports errors. The constructor builds these in dependency order, each taking
 * the system or evaluator made before it. Update polls the EEG system every frame but advances the
 * rest only in the Normal state. SetState moves the graph between its HUD and pause placements.
 * SaveSession stores each filter's training mean in the player's settings.
 */
using SolviZa.EegCore;
using SolviZa.LemonCore.Eeg;
using SolviZa.ScenarioFrameworkCore;
using Microsoft.Xna.Framework;
using System;

namespace SolviZa.LemonCore.Sports.Neuro {
   internal class CSportsEeg : IDisposable {
      public CEegEvaluator Evaluator{get{return _Evaluator;}}
      public CEegMusic EegMusic{get{return _EegMusic;}}
      public float GlowOpacity{get{return BrainSprite.Glow;}}
      public bool WarmedUp{get{return EegSystem.WarmedUp;}}
      public enum TState{Normal, Paused, Outro}
      private CEegSystem EegSystem;

      private readonly CEegBrain Brain;
      private CEegBrainSprite BrainSprite;
      private CEegGraph EegGraph;
      private CImageTextDrawable ErrorText;

      private readonly CEegEvaluator _Evaluator;
      private readonly CEegMusic _EegMusic;

      private TState State = TState.Normal;

      public CSportsEeg(IScenarioSystems scenarioSystems, CSoundSystem soundSystem, IConstEegSystemSettings eegSettings, int zBase, bool autoAdjustDifficulty, int difficultyIndex) {
         
         // The cast requires the app systems to be ILemonAppSystems, which supplies the EEG reader
         // and player settings; any other type throws InvalidCastException.
         ILemonAppSystems appSystems = (ILemonAppSystems)(scenarioSystems.AppSystems);
         EegSystem = new CEegSystem(appSystems.EegReader, eegSettings, true);
         _Evaluator = new CEegEvaluator(EegSystem, appSystems.PlayerSettings, autoAdjustDifficulty, difficultyIndex);
         Brain = new CEegBrain(Evaluator);
         BrainSprite = new CEegBrainSprite(scenarioSystems, zBase, NeuroSportConstants.BrainPosition, Brain);
         // The graph sits on the pause screen's item layer, so it shows over the pause backing
         // when pausing enlarges it.
         EegGraph = new CEegGraph(scenarioSystems, Evaluator, (int)TZLayer.PauseScreenItem);
         EegGraph.SetScaleAndPosition(NeuroSportConstants.GraphHudCenter, NeuroSportConstants.GraphHudScale);
         _EegMusic = new CEegMusic(soundSystem, Evaluator, 1.0);
         ErrorText = new CImageTextDrawable(scenarioSystems, zBase, NeuroSportConstants.EegErrorMessageCenter, NeuroFonts.EegError, "") {
            Alignment = TImageAlignment.Center,
            Tint = Color.Red
         };
   }
      public void Dispose() {
         SafeDispose.Dispose(ref BrainSprite);
         SafeDispose.Dispose(ref EegSystem);
         SafeDispose.Dispose(ref EegGraph);
         SafeDispose.Dispose(ref ErrorText);
      }
      public int GetDifficultyIndex() {
         // This reads the evaluator's adjuster rather than the index given to the constructor or
         // to Reset.
         return Evaluator.DifficultyAdjuster.DifficultyIndex;
      }
      public void Update(GameTime gameTime) {
         // The EEG system is updated in every state; the evaluator, brain, graph and music advance
         // only in Normal.
         EegSystem.Update();
         if(State == TState.Normal){
            _Evaluator.Update(gameTime);
            Brain.Update(gameTime);
            BrainSprite.Update(gameTime);
            EegGraph.Update(gameTime);
            _EegMusic.Update(gameTime);
            TSimpleEegError systemError = SimpleEegErrorSystem.GetSystemError(EegSystem);
            // The text is rewritten only when an error exists, while its visibility follows the
            // error every frame, so it hides again once the error clears.
            if(systemError != TSimpleEegError.None){
               ErrorText.Text = SimpleEegErrorSystem.GetDisplayText(systemError);
            }
            ErrorText.Visible = (systemError != TSimpleEegError.None);
         }
      }
      public void SetState(TState newState) {
         State = newState;
         // Paused and Outro hide the error text, and returning to Normal lets the next Update show
         // it again if the error remains. Outro leaves the music's paused flag unchanged.
         switch(State){
            case TState.Paused:
               EegGraph.SetScaleAndPosition(NeuroSportConstants.GraphPauseCenter, NeuroSportConstants.GraphPauseScale);
               EegMusic.Paused = true;
               ErrorText.Visible = false;
               break;
            case TState.Normal:
               EegGraph.SetScaleAndPosition(NeuroSportConstants.GraphHudCenter, NeuroSportConstants.GraphHudScale);
               EegMusic.Paused = false;
               break;
            case TState.Outro:
               EegGraph.SetScaleAndPosition(NeuroSportConstants.GraphHudCenter, NeuroSportConstants.GraphHudScale);
               ErrorText.Visible = false;
               break;
            default:
               throw new Exception("Unexpected SportsEeg state: " + newState);
         }
      }
      /// <summary>
      /// The parts are reset for a new round at the given difficulty; the error text waits for the
      /// next Update.
      /// </summary>
      public void Reset(int difficultyIndex) {
         EegSystem.Reset();
         Evaluator.Reset(difficultyIndex);
         Brain.Reset();
         BrainSprite.Reset();
         EegGraph.Clear();
         EegMusic.Reset();
      }
      public void SaveSession(CPlayerSettings playerSettings) {
         // One mean per filter, in filter order; three filters give a three-element array.
         int count = EegSystem.Filters.Count;
         double[] meanValues = new double[count];
         for(int i =0; i < count; i++){
            meanValues[i] = EegSystem.GetFilterStats(i).TrainingStats.AmplitudeMean;
         }
         // The session is stamped with local time and tagged CalmAwareness.
         CSingleSessionData newData = new CSingleSessionData(TEegProtocolId.CalmAwareness, DateTime.Now, meanValues);
         playerSettings.SessionData.AddData(newData);
      }
   }
}
