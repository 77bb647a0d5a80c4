using Android.Content;
using SolviZa.EegCore;
using SolviZa.LemonCore;
using SolviZa.ScenarioFrameworkAndroid;
using Microsoft.Xna.Framework;
using SolviZa.ScenarioFrameworkCore;

namespace SolviZa.LemonAndroid {
   internal class CLemonAndroidPlatform : CAndroidPlatform, ILemonPlatform {
      public CEegReader CreateEegReader() {
         // The reader is built on the current activity, cast to an Android Context.
         return new CEegReader((Context)Game.Activity);
      }
   }
}
