using Android.Content;
using SolviZa.EegCore;
using SolviZa.LemonCore;
using SolviZa.ScenarioFrameworkAndroid;
using Microsoft.Xna.Framework;
using SolviZa.ScenarioFrameworkCore;

namespace SolviZa.LemonAndroid {
   internal class CLemonAndroidPlatform : CAndroidPlatform, ILemonPlatform {
      public CEegReader CreateEegReader() {
         // The reader is built on the current activity, which is an Android Context.
         return new CEegReader(Game.Activity);
      }
   }
}
