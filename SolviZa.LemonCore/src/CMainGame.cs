using System;
using System.Collections.Generic;
using System.Linq;
using SolviZa.EegCore;
using SolviZa.LemonCore.AssessmentScenario;
using SolviZa.LemonCore.FrontEndScenario;
using SolviZa.LemonCore.LoadingScenario;
using SolviZa.LemonCore.Sports.AttentionFootballScenario;
using SolviZa.LemonCore.Sports.Neuro.FootballScenario;
using SolviZa.ScenarioFrameworkCore;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace SolviZa.LemonCore
{
	/// <summary>
	/// Owns every scenario and asset manager, shows one scenario at a time, and keeps a history
	/// stack of the scenarios it has visited.
	/// </summary>
	class CMainGame : CXnaGame, ILemonAppSystems
	{
		public CEegReader EegReader { get { return ConnectionManager.EegReader; } }
		public CPlayerSettings PlayerSettings { get { return _PlayerSettings; } }

		public CMainGame(ILemonPlatform platform_)
			: base(platform_)
		{
		}

		protected override void Load()
		{
			ConnectionManager = new CEegConnectionManager((ILemonPlatform)Platform);
			// The connection is created before any scenario, because scenarios read the EEG reader
			// through this object.
			ConnectionManager.ConnectAny();

			_PlayerSettings = new CPlayerSettings();

			var vals = Enum.GetValues(typeof(TScenarioType));
			Scenarios = new Dictionary<TScenarioType, CLemonScenarioBase>(vals.Length);
			AssetManagers = new Dictionary<TScenarioType, CAssetManager>(vals.Length);

			foreach (TScenarioType scenarioType in vals)
			{
				CAssetManager assetMgr;
				switch (scenarioType)
				{
					case TScenarioType.Assessment: assetMgr = AssessmentScenario.Assets.CreateAssetManager(this); break;
					case TScenarioType.FrontEnd: assetMgr = FrontEndScenario.Assets.CreateAssetManager(this); break;
					case TScenarioType.Sports_NeuroFootball: assetMgr = Sports.Neuro.FootballScenario.Assets.CreateAssetManager(this); break;
					case TScenarioType.Sports_AttentionFootball: assetMgr = Sports.AttentionFootballScenario.Assets.CreateAssetManager(this); break;
					case TScenarioType.Loading: assetMgr = LoadingScenario.Assets.CreateAssetManager(this); break;
					// Every scenario type needs a case here and in CreateScenario, or Load throws.
					default: throw new Exception("No known assessment manager for scenario: " + scenarioType);
				}
				AssetManagers.Add(scenarioType, assetMgr);
			}

			//Note: can handle suspends on main thread, because all event triggering is in the main loop.
			var rm = Platform.GetResumeManager();
			rm.Suspend = rm.Suspend + Suspend;

			// Only the loading assets are loaded here; the loading scenario receives every asset
			// manager and handles the rest.
			AssetManagers[TScenarioType.Loading].LoadAll();
			ActivateScenario(TScenarioType.Loading);
		}

		protected override void Unload()
		{
			var rm = Platform.GetResumeManager();
			// The Suspend handler is removed first so a suspend during teardown cannot reach
			// scenarios that are already disposed.
			rm.Suspend = rm.Suspend - Suspend;

			PlayerSettings.Save();
			SafeDispose.Dispose(ref ConnectionManager);

			foreach (var scenario in Scenarios.Values)
			{
				RigScenarioEvents(scenario, false);
				scenario.Dispose();
			}
			Scenarios.Clear();
			ScenarioStack.Clear();
			ActiveScenario = null;

			SafeDispose.DisposeDictionary(AssetManagers);
		}

		// Switches to the given scenario, keeping it as the only active scenario.
		private void ActivateScenario(TScenarioType scenarioType)
		{
			// Scenarios are created on first use and then reused until they are removed.
			if (!Scenarios.TryGetValue(scenarioType, out ActiveScenario))
			{
				ActiveScenario = CreateScenario(scenarioType);
				Scenarios.Add(scenarioType, ActiveScenario);
			}

			ActiveScenario.SetVisible(true);
			// Removing before adding moves the type to the top of the stack, so each type appears
			// at most once.
			ScenarioStack.Remove(scenarioType);
			ScenarioStack.Add(scenarioType);
		}

		private CLemonScenarioBase CreateScenario(TScenarioType scenarioType)
		{
			CLemonScenarioBase newScenario;
			var chillawaySettings = EegProtocols.GetSettings(TEegProtocolId.CalmAwareness);

			// Handle creating all the scenarios. (And disposal chaos!)
			switch (scenarioType)
			{
				case TScenarioType.Assessment: newScenario = new CAssessmentScenario(this, AssetManagers[scenarioType], chillawaySettings); break;
				case TScenarioType.FrontEnd: newScenario = new CFrontEndScenario(this, AssetManagers[scenarioType], ConnectionManager); break;
				case TScenarioType.Sports_NeuroFootball: newScenario = new CFootballScenario(this, AssetManagers[scenarioType], PlayerSettings.GameCount, chillawaySettings); break;
				case TScenarioType.Sports_AttentionFootball: newScenario = new CAttentionFootballScenario(this, AssetManagers[scenarioType], PlayerSettings.GameCount); break;
				case TScenarioType.Loading: newScenario = new CLoadingScenario(this, AssetManagers[TScenarioType.Loading], AssetManagers.Values); break;
				default: throw new Exception("Unexpected scenario type: " + scenarioType);
			}

			RigScenarioEvents(newScenario, true);
			return newScenario;
		}

		// Subscribe / unsubscribe the scenario events.
		private void RigScenarioEvents(IScenario scenario, bool add)
		{
			if (add)
			{
				scenario.RequestNewScenario += new ScenarioEvent(Scenario_RequestNewScenario);
				scenario.EndScenario += new SimpleDelegate<IScenario>(Scenario_EndScenario);
			}
			else
			{
				scenario.RequestNewScenario -= new ScenarioEvent(Scenario_RequestNewScenario);
				scenario.EndScenario -= new SimpleDelegate<IScenario>(Scenario_EndScenario);
			}
		}

		protected override void HandleBackButton()
		{
			// The scenario can consume the back button itself; otherwise it is destroyed and the
			// previous one is shown.
			if (ActiveScenario.HandleBackButton())
				return;

			RemoveScenario(ActiveScenario);

			//Return to the scenario history (assuming the history is not empty)
			ActiveScenario = null;
			ActivateNextScenario();
		}

		protected override bool InternalUpdate(GameTime gameTime)
		{
			if (!Active)
				return false;

			ConnectionManager.Update();

			Platform.GetResumeManager().Update(gameTime);

			// Run the active scenario if a resume message is not present.
			if (ResumeDialog != null && ResumeDialog.State != TDialogState.Open)
				SafeDispose.Dispose(ref ResumeDialog);

			if (ResumeDialog == null)
				ActiveScenario.Update(gameTime);

			return true;
		}

		protected override void InternalDraw(GameTime gameTime)
		{
			if (!Active)
				return;

			ActiveScenario.Draw(gameTime);
		}
	
		private void RemoveScenario(CLemonScenarioBase scenario)
		{
			Scenarios.Remove(scenario.ScenarioType);
			ScenarioStack.Remove(scenario.ScenarioType);

			RigScenarioEvents(scenario, false);

			scenario.Dispose();
		}

		// Finds and displays the last scenario in the stack or terminates the program if no scenario is left.
		private void ActivateNextScenario()
		{
			if (ScenarioStack.Count == 0)
				Active = false;
			else
				ActivateScenario(ScenarioStack[ScenarioStack.Count - 1]);
		}

		private void Scenario_RequestNewScenario(IScenario sender, bool killScenario, object scenarioRequest)
		{
			var newScenarioType = (TScenarioType)scenarioRequest;

			if (killScenario)
				RemoveScenario(ActiveScenario);
			else
				ActiveScenario.SetVisible(false);

			ActiveScenario = null;
			ActivateScenario(newScenarioType);
			ScenarioStack.Remove(newScenarioType);
			ScenarioStack.Add(newScenarioType);
		}

		private void Scenario_EndScenario(IScenario sender)
		{
			// If sender isn't the active scenario, it could be removed from the stack and destroyed
			if (sender == ActiveScenario)
			{
				EndActiveScenario();
			}
			else
			{
				// A scenario ended from the background is removed silently, leaving the active
				// scenario in place.
				RemoveScenario((CLemonScenarioBase)sender);
			}
		}

		private void EndActiveScenario()
		{
			//Close current scenario.
			// The ordering of the calls below is important.
			RemoveScenario(ActiveScenario);

			ActiveScenario = null;
			ActivateNextScenario();
		}

		//This should start the 'resume dialog' when the app is resumed.
		//It should be handled on the main thread, because it will be processed in the main game loop.
		public void Suspend(CResumeManager mgr)
		{
			//Save settings (currently only game count)
			PlayerSettings.Save();

			//Handle non-trivial scenario shutdowns that we can't resume from.
			switch (ActiveScenario.ScenarioType)
			{
				case TScenarioType.Sports_NeuroFootball:
				case TScenarioType.Sports_AttentionFootball:
					StartResumeDialog("Your game was interruped. \nTap the Play button to start a new game.");
					EndActiveScenario();
					break;
				case TScenarioType.Assessment:
					StartResumeDialog("Your baseline was interruped. \nTap the Play button to start again.");
					EndActiveScenario();
					break;
				case TScenarioType.Loading:
				case TScenarioType.FrontEnd:
					//These are allowed to suspend normally
					break;
				default:
					// A scenario type missing from this switch throws during suspend.
					throw new Exception("Unexpected scenario type: " + ActiveScenario.ScenarioType);
			}
		}

		private void StartResumeDialog(string text)
		{
			ResumeDialog = Platform.ShowSimpleDialog("Welcome Back!", text, TDialogStyle.Ok);
		}

		private CEegConnectionManager ConnectionManager;
		private CPlayerSettings _PlayerSettings;

		private Dictionary<TScenarioType, CLemonScenarioBase> Scenarios;
		private Dictionary<TScenarioType, CAssetManager> AssetManagers;
		private List<TScenarioType> ScenarioStack = new List<TScenarioType>(); //Item 0 is the bottom of the stack, the farthest away scenario.
		private CLemonScenarioBase ActiveScenario;
		private CDialogBase ResumeDialog;
		private bool Active = true;
	}
}
