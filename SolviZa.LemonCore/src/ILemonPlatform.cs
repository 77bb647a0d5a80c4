/*
 * Extends IPlatform with one factory method that returns a CEegReader.
 */
using SolviZa.ScenarioFrameworkCore;
using SolviZa.EegCore;


namespace SolviZa.LemonCore
{
	internal interface ILemonPlatform : IPlatform
	{
        CEegReader CreateEegReader();
	}
}
