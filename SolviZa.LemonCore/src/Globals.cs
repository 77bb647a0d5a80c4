using SolviZa.ScenarioFrameworkCore;
using SolviZa.EegCore;

using CAssessmentDataType = SolviZa.LemonCore.CAssessmentData;
using CAssessmentFilterDataType = SolviZa.LemonCore.CFilterAssessmentData;
using CAssessmentProtocolDataType = SolviZa.LemonCore.CProtocolAssessmentData;
using CPlayerSessionDataType = SolviZa.LemonCore.CPlayerSessionData;
using CSingleSessionDataType = SolviZa.LemonCore.CSingleSessionData;
using CAttentionDataType = SolviZa.LemonCore.CAttentionData;
using CGameDataType = SolviZa.LemonCore.CGameData;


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
