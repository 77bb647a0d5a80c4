using System;
using Microsoft.Xna.Framework;


namespace SolviZa.ScenarioFrameworkCore
{
    /// <summary>
    /// killScenario true ends the sender; false runs the requested scenario on top of it.
    /// </summary>
    public delegate void ScenarioEvent(IScenario sender, bool killScenario, object scenarioRequest);

	/*
	 * IScenario:
	 * Defines the contract for a 'screen' of a game,
	 * but maybe abstracts away a bit
	 * Mainly what this is used for is for defining CScenarioBase, which is used like a screen
	 */
    public interface IScenario : IDisposable
    {
        // RequestNewScenario is a way for a scenario object to tell the game to start a new scenario,
        // a scenario could call 'RequestNewScenario' with a title menu as the requested scenario
        // and killScenario as true to end the current scenario and move to the title menu
        // or with killScenario as false to run the title menu on top of the current scenario
        event ScenarioEvent RequestNewScenario;
        /// <summary>
        /// Raised when a scenario is done without naming a scenario to follow.
        /// </summary>
        event SimpleDelegate<IScenario> EndScenario;
        void Update(GameTime gameTime);
        void Draw(GameTime gameTime);
        /// <summary>
        /// Returns whether the scenario used the back press, so the caller knows if it was handled.
        /// </summary>
        bool HandleBackButton();
    }
}
