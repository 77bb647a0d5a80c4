/*
 * Bundles per-scenario asset and draw managers with the shared app-wide systems.
 */
using Microsoft.Xna.Framework.Graphics;

namespace SolviZa.ScenarioFrameworkCore
{
	public interface IScenarioSystems
	{
		IAppSystems AppSystems { get; }
		CAssetManager AssetManager { get; }
		CDrawManager DrawManager { get; }
	}
}
