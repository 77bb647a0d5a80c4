/*
 * Public enums for the scenario kinds and game kinds used across the LemonCore namespace.
 */
using SolviZa.ScenarioFrameworkCore;
using SolviZa.EegCore;


namespace SolviZa.LemonCore
{
	public enum TScenarioType
	{
        Loading,
        FrontEnd,
        Assessment,
        Sports_NeuroFootball,
        Sports_AttentionFootball,
	}
	
    public enum TGameType
    {
        Attention,
        Neruo,
    }
}
