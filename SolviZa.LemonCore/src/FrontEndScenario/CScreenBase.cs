/*
 * Base for front-end screens. The constructor stores the scenario systems, gets PlayerSettings by
 * casting AppSystems to ILemonAppSystems, and gives each screen its own CTouchManager. Update
 * processes touch input only while visible, and subclasses request navigation through
 * InvokeScreenChange.
 */
using System;

using SolviZa.LemonCore;
using SolviZa.ScenarioFrameworkCore;

using Microsoft.Xna.Framework;


namespace SolviZa.LemonCore.FrontEndScenario
{
    internal abstract class CScreenBase : IDisposable
    {
        protected CTouchManager TouchManager;

        protected IScenarioSystems ScenarioSystems;
        protected CPlayerSettings PlayerSettings;

        public ScreenChangeEvent ScreenChange;
        public delegate void ScreenChangeEvent(CScreenBase sender, TScreenType newScreen);

        protected bool Visible = true;


        public CScreenBase(IScenarioSystems scenarioSystems_)
        {
            ScenarioSystems = scenarioSystems_;

            // The cast throws InvalidCastException if AppSystems does not implement
            // ILemonAppSystems.
            PlayerSettings = ((ILemonAppSystems)ScenarioSystems.AppSystems).PlayerSettings;

            TouchManager = new CTouchManager(ScenarioSystems.DrawManager);
        }


        public virtual void Dispose()
        {
        }

        public virtual void SetVisible(bool visible_)
        {
            Visible = visible_;
        }

        public virtual void Update(GameTime gameTime)
        {
            if (!Visible)
            {
                return;
            }


            TouchManager.Update(gameTime);
        }


        /// <summary>
        /// Returns false by default; CEulaScreen overrides it to return true.
        /// </summary>
        public virtual bool HandleBackButton()
        {
            return false;
        }

        protected void InvokeScreenChange(TScreenType newScreen)
        {
            // With no subscriber, the screen-change request is dropped silently.
            if (ScreenChange != null)
            {
                ScreenChange(this, newScreen);
            }
        }
    }
}
