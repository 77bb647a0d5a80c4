using SolviZa.ScenarioFrameworkCore;
using Microsoft.Xna.Framework.Graphics;

namespace SolviZa.LemonCore.LoadingScenario
{
    /// <summary>
    /// Empty array, so this loading screen queues no fonts for loading.
    /// </summary>
    internal class Fonts
    {
        public static readonly CAssetInfo[] All = new CAssetInfo[]
        {
            // No fonts on this loading screen.
        };
    }
}
