namespace SolviZa.LemonCore.Sports.Neuro
{
using SolviZa.ScenarioFrameworkCore;
using System.Collections.Generic;

/// <summary>
/// Sound list; this game adds none of its own and only reuses the sports sounds.
/// </summary>
internal class NeuroWavs
{
   public static readonly IEnumerable<CAssetInfo> All = new List<CAssetInfo>();

   static NeuroWavs()
   {
      List<CAssetInfo> list = (List<CAssetInfo>)All;

      list.AddRange(SportsWavs.All);
   } // End of static constructor.
} // End of NeuroWavs class.
} // End of namespace.
