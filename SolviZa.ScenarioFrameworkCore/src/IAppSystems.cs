/*
 * Bundles the platform layer, graphics device and content service provider shared app-wide.
 */
using System;
using SolviZa.ScenarioFrameworkCore;
using Microsoft.Xna.Framework.Graphics;

namespace SolviZa.ScenarioFrameworkCore
{
	public interface IAppSystems
	{
		IPlatform Platform { get; }
		GraphicsDevice GraphicsDevice { get; }
		IServiceProvider ContentServiceProvider { get; }
	}

}
