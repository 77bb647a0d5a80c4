/*
 * Football version of the neuro sports scenario. It adds two player graphics, indexed 0 and 1,
 * then rigs events, and its Update and SetVisible only pass the call to the base class.
 */
using SolviZa.ScenarioFrameworkCore;
using Microsoft.Xna.Framework;

namespace SolviZa.LemonCore.Sports.Neuro.FootballScenario
{
	class CFootballScenario : CNeuroSportsScenarioBase
	{
		public CFootballScenario(IAppSystems appSystems_, CAssetManager assetManager_, int gameCount, SolviZa.EegCore.IConstEegSystemSettings eegSettings)
			: base(TScenarioType.Sports_NeuroFootball, appSystems_, assetManager_, gameCount, eegSettings)
		{
			// Both graphics are added before RigEvents(true), so they already exist when the
			// events are rigged.
			PlayerGraphics.Add(new CPlayerGraphics(this, SoundSystem, 0));
			PlayerGraphics.Add(new CPlayerGraphics(this, SoundSystem, 1));
			RigEvents(true);
		}

		public override void Update(GameTime gameTime)
		{
			base.Update(gameTime);
		}

		public override void SetVisible(bool visible)
		{
			base.SetVisible(visible);
		}
	}
}
