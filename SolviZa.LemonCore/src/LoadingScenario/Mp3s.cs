using SolviZa.ScenarioFrameworkCore;
using Microsoft.Xna.Framework.Media;

namespace SolviZa.LemonCore.LoadingScenario
{
    /// <summary>
    /// Empty array, so this loading screen queues no music for loading.
    /// </summary>
    internal class Mp3s
    {
        public static readonly CAssetInfo[] All = new CAssetInfo[]
        {
            // No mp3s on this loading screen.
        };
    }
}
