/*
 * Declares the idle path styles that CIdlePatterns switches on, plus the TZLayer values for this
 * scenario.
 */
using Microsoft.Xna.Framework;

namespace SolviZa.LemonCore.Sports.AttentionFootballScenario
{
    internal enum TIdleStyle
    {
        Straight,
        Arch,
        RandomLine,
        RandomPop,
    }

    internal enum TZLayer
    {
        Background,
        Fans,
        BallBackground,
        Goalpost,
        BallForeground,
    }
}
