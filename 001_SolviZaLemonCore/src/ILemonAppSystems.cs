using SolviZa.ScenarioFrameworkCore;
using SolviZa.LemonCore.AssessmentScenario;
using SolviZa.LemonCore.AttentionScenario;
using SolviZa.LemonCore.AttentionDiscScenario;
using SolviZa.LemonCore.WickedFastScenario;
using SolviZa.LemonCore.CalibrationScenario;
using SolviZa.LemonCore.CalmForFactsScenario;
using SolviZa.LemonCore.NeuroBreakScenario;
using SolviZa.LemonCore.ShhScenario;
using SolviZa.LemonCore.SplitSecondCrossingScenario;
using SolviZa.LemonCore.AttentionGridScenario;
#if USE_SPORTS
using SolviZa.LemonCore.Sports.NeuroFootballScenario;
using SolviZa.LemonCore.Sports.AttentionFootballScenario;
using SolviZa.LemonCore.PerformanceEvaluationScenario;
#endif
using SolviZa.EegCore;


namespace SolviZa.LemonCore
{
	// <summary>
	// Provides usefull API for scenarios.
	// </summary>
	internal interface ILemonAppSystems : IAppSystems
	{
        CEegReader EegReader { get; }
        CPlayerSettings PlayerSettings { get; }
	}
}
