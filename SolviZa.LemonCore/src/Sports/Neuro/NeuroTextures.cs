/*
 * Lists the texture assets used here in All, then the static constructor appends every
 * EegTextures.All and SportsTextures.All entry, so one list holds local, EEG and sports textures.
 */
namespace SolviZa.LemonCore.Sports.Neuro
{
using SolviZa.LemonCore.Eeg;
using SolviZa.ScenarioFrameworkCore;
using System.Collections.Generic;

internal class NeuroTextures
{
   private const string RootFolder = @"Graphics\NeuroSports\";

   public static readonly CAssetInfo GraphDot = new CAssetInfo(@"Graphics\GraphDot");
   public static readonly CAssetInfo GraphBacking = new CAssetInfo(RootFolder + "Graph");
   public static readonly CAssetInfo ScoreBoard = new CAssetInfo(RootFolder + "ScoreBoard");

   public static readonly IEnumerable<CAssetInfo> All =
      new List<CAssetInfo>
      {
         GraphDot,
         GraphBacking,
         ScoreBoard
      };

   static NeuroTextures()
   {
      List<CAssetInfo> list = (List<CAssetInfo>)All;

      // Entries end up in this order: the three local textures, then the EEG list, then the sports
      // list.
      list.AddRange(EegTextures.All);
      list.AddRange(SportsTextures.All);
   } // End of static constructor.
} // End of NeuroTextures class.
} // End of namespace.
