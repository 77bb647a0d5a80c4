/*
 * Lists the font assets used here in All, then appends every SportsFonts.All entry so one list
 * covers both sets.
 */
namespace SolviZa.LemonCore.Sports.Neuro
{
using SolviZa.ScenarioFrameworkCore;
using System.Collections.Generic;

internal class NeuroFonts
{
   public static readonly CAssetInfo EegError = new CAssetInfo(@"Fonts\ComicSans45Stroke3");
   public static readonly CAssetInfo ScoreBoard = new CAssetInfo(@"Fonts\ComicSans40");

   public static readonly IEnumerable<CAssetInfo> All =
      new List<CAssetInfo>
      {
         EegError,
         ScoreBoard
      };

   static NeuroFonts()
   {
      // Field initialisers run first and build All as a List, so this cast holds.
      List<CAssetInfo> list = (List<CAssetInfo>)All;

      list.AddRange(SportsFonts.All);
   } // End of static constructor.
} // End of NeuroFonts class.
} // End of namespace.
