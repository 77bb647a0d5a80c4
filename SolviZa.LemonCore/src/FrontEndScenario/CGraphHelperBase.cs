/*
 * Abstract base for helpers that build a daily graph and a lifetime graph, holding the player
 * settings, scenario systems and backing texture that subclasses share. CreateEmptyGraph gives
 * them a data-free starting graph laid over that backing.
 */
using SolviZa.ScenarioFrameworkCore;
using Microsoft.Xna.Framework;

namespace SolviZa.LemonCore.FrontEndScenario
{
    abstract class CGraphHelperBase
    {
        protected CPlayerSettings PlayerSettings;
        protected IScenarioSystems ScenarioSystems;
        protected CTextureDrawable Backing;

        public CGraphHelperBase(CPlayerSettings playerSettings_, IScenarioSystems scenarioSystems_, CTextureDrawable backing_)
        {
            PlayerSettings = playerSettings_;
            ScenarioSystems = scenarioSystems_;
            Backing = backing_;
        }

        public abstract int GetGameCount();

        public abstract CGraph GenerateDailyGraph();
        public abstract CGraph GenerateLifetimeGraph();

        protected CGraph CreateEmptyGraph(Vector2 topLeft, bool dailyGraph)
        {
            // The graph takes the backing's width and height, starts with zero data points and
            // sits one z-layer above the backing so it draws on top of it.
            return new CGraph(ScenarioSystems, topLeft, Backing.ZLayer + 1, Backing.Width, Backing.Height, new double[0], dailyGraph);
        }
    }
}
