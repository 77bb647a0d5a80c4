/*
 * Positions the leave-game dialog relative to BackingCenter (512, 384), so moving that one value
 * moves the whole dialog. BackingCenter must stay declared first, because the offsets read it
 * during static initialization.
 */
using SolviZa.ScenarioFrameworkCore;
using Microsoft.Xna.Framework;

namespace SolviZa.LemonCore.FrontEndScenario
{
    static class ExitConatants
    {
        public static readonly Vector2 BackingCenter = new Vector2( 512, 384 );
        public static readonly Vector2 TitleCenter = BackingCenter + new Vector2( 0, -220 );
        /// <summary>
        /// These resolve to (412, 264) and (612, 264), which is 100 either side of center.
        /// </summary>
        public static readonly Vector2 OkCenter = BackingCenter + new Vector2( -100, -120 );
        public static readonly Vector2 CancelCenter = BackingCenter + new Vector2( 100, -120 );
        public static readonly Vector2 RateCenter = BackingCenter + new Vector2( 0, 25 );
        public static readonly Vector2 WebsiteCenter = BackingCenter + new Vector2( 0, 175 );

        public const string TitleText = "Leave This Game?";
    }
}
