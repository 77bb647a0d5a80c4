/*
 * Asset descriptors for the brain indicator images and the color bar, each naming a texture path.
 */
using SolviZa.ScenarioFrameworkCore;

namespace SolviZa.LemonCore.Eeg
{
  internal class EegTextures
  {
    public static readonly CAssetInfo Brain =
      new CAssetInfo("Graphics\\NeuroSports\\BrainSmall");
    public static readonly CAssetInfo BrainGlow =
      new CAssetInfo("Graphics\\NeuroSports\\BrainSmallGlow");
    public static readonly CAssetInfo CheckDeviceBrain =
      new CAssetInfo("Graphics\\NeuroSports\\CheckDeviceBrain");
    public static readonly CAssetInfo ExcessTensionBrain =
      new CAssetInfo("Graphics\\NeuroSports\\PleaseRelaxBrain");
    public static readonly CAssetInfo ColorBar = 
      new CAssetInfo("Graphics\\NeuroSports\\Colorbar");

    /// <summary>
    /// Gathers all five descriptors, so callers can handle the set as one array.
    /// </summary>
    public static readonly CAssetInfo[] All = new CAssetInfo[]
    {
      Brain,
      BrainGlow,
      CheckDeviceBrain,
      ExcessTensionBrain,
      ColorBar
    };
  }
}
