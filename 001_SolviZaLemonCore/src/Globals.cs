using SolviZa.ScenarioFrameworkCore;
using SolviZa.EegCore;

using CAssessmentDataType = SolviZa.LemonCore.AssessmentScenario.CAssessmentData;
using CAssessmentFilterDataType = SolviZa.LemonCore.AssessmentScenario.CAssessmentData;
using CAssessmentProtocolDataType = SolviZa.LemonCore.AssessmentScenario.CAssessmentProtocolData;
using CPlayerSessionDataType = SolviZa.LemonCore.GameScenario.CPlayerSessionData;
using CSingleSessionDataType = SolviZa.LemonCore.GameScenario.CSingleSessionData;
using CAttentionDataType = SolviZa.LemonCore.AttentionScenario.CAttentionData;
using CGameDataType = SolviZa.LemonCore.GameScenario.CGameData;


namespace SolviZa.LemonCore
{
	/// <summary>
	/// Scenario identifiers used to select which scenario runs.
	/// </summary>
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
