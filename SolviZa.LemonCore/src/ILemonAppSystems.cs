using SolviZa.ScenarioFrameworkCore;
using SolviZa.LemonCore.AssessmentScenario;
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
