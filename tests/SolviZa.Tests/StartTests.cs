/*
 * Starts the game and checks that it reaches the front end with five asset managers, each of whose
 * LoadNext returns false.
 */
using System.Collections.Generic;
using SolviZa.LemonCore;
using SolviZa.LemonCore.FrontEndScenario;
using SolviZa.ScenarioFrameworkCore;
using Xunit;

namespace SolviZa.Tests
{
	public class StartTests
	{
		[Fact]
		public void GameLoadsEveryAssetAndReachesTheFrontEnd()
		{
			using (CGameHarness harness = new CGameHarness().Start())
			{
				Assert.IsType<CFrontEndScenario>(harness.ActiveScenario);
				Dictionary<TScenarioType, CAssetManager> managers = CGameHarness.Get<Dictionary<TScenarioType, CAssetManager>>(harness.Game, "AssetManagers");
				Assert.Equal(5, managers.Count);
				foreach (CAssetManager manager in managers.Values)
					Assert.False(manager.LoadNext());
			}
		}
	}
}
