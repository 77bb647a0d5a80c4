/*
 * Front-end scenario that owns a background and one screen per TScreenType; only the active screen
 * is shown and updated. Screens switch the active screen by raising ScreenChange. The main
 * screen's scenario-change and end requests, and the EULA screen's end request, are forwarded to
 * the base Invoke methods. Events are wired at the end of construction and unwired in Dispose
 * before anything is disposed. Back presses go first to the active screen, then return to Main,
 * and only then reach the base scenario.
 */
using System;
using System.Collections.Generic;
using SolviZa.LemonCore.Sports.Neuro;
using SolviZa.ScenarioFrameworkCore;
using Microsoft.Xna.Framework;

namespace SolviZa.LemonCore.FrontEndScenario
{
    internal class CFrontEndScenario : CLemonScenarioBase
    {
        /// <summary>
        /// Values used as z-order, so the background (0) draws beneath every screen (1).
        /// </summary>
        private enum TZLayer
        {
            Background,
            ScreenBase
        }

        private readonly CEegConnectionManager EegConnectionManager;

        private CTextureDrawable Background;

        /// <summary>
        /// Indexed by ActiveScreen in several methods; a TScreenType with no entry would throw
        /// KeyNotFoundException there.
        /// </summary>
        private readonly Dictionary<TScreenType, CScreenBase> Screens;
        private TScreenType ActiveScreen;

        /// <summary>
        /// Lets RigEvents(false) return early when handlers were never attached.
        /// </summary>
        private bool EventsRigged;

        public CFrontEndScenario(IAppSystems appSystems_, CAssetManager assetManager_, CEegConnectionManager eegConnectionManager_)
            : base(TScenarioType.FrontEnd, appSystems_, assetManager_)
        {
            EegConnectionManager = eegConnectionManager_;
            Background = new CTextureDrawable(this, (int) TZLayer.Background, Vector2.Zero,
                Textures.Background);

            // Make our screens
            var screenTypes = Enum.GetValues(typeof (TScreenType));
            // Capacity is taken from the number of TScreenType values.
            Screens = new Dictionary<TScreenType, CScreenBase>(screenTypes.Length);

            // Main
            CScreenBase screen = new CFreeMainScreen(this, (int) TZLayer.ScreenBase);
            Screens.Add(TScreenType.Main, screen);
            // The EULA comes first until the player agrees; the active screen must be set before
            // SetVisible below, which shows only the active screen.
            ActiveScreen = ((ILemonAppSystems)appSystems_).PlayerSettings.AgreedToEula ? TScreenType.Main : TScreenType.Eula;

            // Ad
            screen = new CAdScreen(this, (int) TZLayer.ScreenBase);
            Screens.Add(TScreenType.Ad, screen);

            // Graph
            screen = new CGraphScreen(this, (int) TZLayer.ScreenBase);
            Screens.Add(TScreenType.Graph, screen);

            // Options
            screen = new COptionsScreen(this, (int) TZLayer.ScreenBase);
            Screens.Add(TScreenType.Options, screen);

            // Info
            screen = new CInfoScreen(this, (int) TZLayer.ScreenBase);
            Screens.Add(TScreenType.Info, screen);

            // Eula
            screen = new CEulaScreen(this, (int)TZLayer.ScreenBase);
            Screens.Add(TScreenType.Eula, screen);

            // Start visible
            SetVisible(true);

            // Must come after every screen is added, since RigEvents looks up and casts the Main
            // and Eula entries.
            RigEvents(true);
        }

        public override void Dispose()
        {
            // Detaches handlers first so screens being disposed cannot call back into this
            // scenario.
            RigEvents(false);

            SafeDispose.Dispose(ref Background);
            SafeDispose.DisposeDictionary(Screens);

            base.Dispose();
        }

        /// <summary>
        /// Adding always subscribes; removing runs only when EventsRigged says handlers are
        /// attached, and the flag is updated at the end either way.
        /// </summary>
        private void RigEvents(bool add)
        {
            if (add)
            {
                foreach (var screen in Screens.Values)
                {
                    screen.ScreenChange += Screens_ScreenChange;
                }

                var main = (CMainScreenBase) Screens[TScreenType.Main];
                main.RequestScenarioChange += MainScreen_RequestScenarioChange;
                main.EndScenario += MainScreen_EndScenario;

                var eula = (CEulaScreen) Screens[TScreenType.Eula];
                eula.EndScenario += EulaScreen_EndScenario;
            }
            else
            {
                if (!EventsRigged)
                {
                    return;
                }

                foreach (var screen in Screens.Values)
                {
                    screen.ScreenChange -= Screens_ScreenChange;
                }

                var main = (CMainScreenBase)Screens[TScreenType.Main];
                main.RequestScenarioChange -= MainScreen_RequestScenarioChange;
                main.EndScenario -= MainScreen_EndScenario;

                var eula = (CEulaScreen)Screens[TScreenType.Eula];
                eula.EndScenario -= EulaScreen_EndScenario;
            }

            EventsRigged = add;
        }

        public override void Update(GameTime gameTime)
        {
            // Inactive screens get no Update calls while hidden.
            Screens[ActiveScreen].Update(gameTime);
        }

        public override void SetVisible(bool visible)
        {
            Background.Visible = visible;

            foreach (var kvp in Screens)
            {
                // A screen is shown only when the scenario is visible and that screen is active,
                // so SetVisible(false) hides them all.
                kvp.Value.SetVisible(visible && ActiveScreen == kvp.Key);
            }
        }

        /// <summary>
        /// The new screen takes the background's visibility, so switching while the scenario is
        /// hidden keeps the new screen hidden.
        /// </summary>
        private void ChangeScreen(TScreenType newScreen)
        {
            if (newScreen == ActiveScreen)
            {
                return;
            }

            Screens[ActiveScreen].SetVisible(false);
            ActiveScreen = newScreen;
            Screens[ActiveScreen].SetVisible(Background.Visible);
        }

        private void Screens_ScreenChange(CScreenBase sender, TScreenType newScreen)
        {
            ChangeScreen(newScreen);
        }

        private void MainScreen_RequestScenarioChange(CMainScreenBase sender, TScenarioType scenarioType)
        {
            InvokeRequestScenarioChange(false, scenarioType);
        }

        private void MainScreen_EndScenario(CMainScreenBase sender)
        {
            InvokeEndScenario();
        }

        private void EulaScreen_EndScenario(CEulaScreen sender)
        {
            InvokeEndScenario();
        }

        public override bool HandleBackButton()
        {
            // The active screen gets first refusal on the back press.
            if (Screens[ActiveScreen].HandleBackButton())
            {
                return true;
            }

            // Move back to the main screen?
            if (ActiveScreen != TScreenType.Main)
            {
                ChangeScreen(TScreenType.Main);
                return true;
            }

            return base.HandleBackButton();
        }
    }
}
