/*
 * Declares a callback signature that takes a CFootball sender and a success flag.
 */
namespace SolviZa.LemonCore.Sports.Neuro.FootballScenario
{
    internal delegate void FootballDelegate(CFootball sender, bool success);
}
