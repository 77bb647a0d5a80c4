namespace SolviZa.LemonCore.Sports.Neuro
{
using SolviZa.ScenarioFrameworkCore;
using System.Collections.Generic;

/// <summary>
/// Music list; this game adds none of its own and only reuses the sports music.
/// </summary>
internal class NeuroMp3s
{
   public static readonly IEnumerable<CAssetInfo> All = new List<CAssetInfo>();

   static NeuroMp3s()
   {
      List<CAssetInfo> list = (List<CAssetInfo>)All;

      list.AddRange(SportsMp3s.All);
   } // End of static constructor.
} // End of NeuroMp3s class.
} // End of namespace.
