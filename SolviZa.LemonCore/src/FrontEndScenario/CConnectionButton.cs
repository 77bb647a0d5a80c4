/*
 * Shows the EEG device button with an overlay for the current connection state, and lets the
 * player trigger a reconnect. The constructor builds one overlay for each connection state.
 * SetVisible hides them all and shows just the one matching ConnectionManager.State, and Update
 * calls it every frame so the overlay follows state changes. When disabled, the button and
 * overlays are hidden and a separate disabled graphic is shown in their place. Clicking the
 * button, or re-enabling it while it is visible and not connected, asks the connection manager to
 * reconnect.
 */
using System;
using System.Collections.Generic;
using SolviZa.ScenarioFrameworkCore;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;

namespace SolviZa.LemonCore.FrontEndScenario
{
    internal class CConnectionButton : IDisposable
    {
        private CImageButton Button;
        private CTextureDrawable DisabledGraphic;
        private CEegConnectionManager ConnectionManager;
        private Dictionary<TEegConnectionState, CTextureDrawable> StateOverlays;
        /// <summary>
        /// Remembers the requested visibility so Update and the Enabled setter can reapply it; what
        /// is actually drawn also depends on Enabled.
        /// </summary>
        private Boolean Visible = true;
        private Boolean _Enabled = true;

        public Boolean Enabled
        {
            get { return _Enabled; }
            set
            {
                // The old value is read first so the reconnect fires only on a false-to-true
                // change. Enabling an already enabled button does not reconnect, and neither does
                // enabling it while it is hidden or connected.
                Boolean oldValue = Enabled;
                this._Enabled = value;
                SetVisible(this.Visible);
                if (Enabled && !oldValue && this.Visible &&
                    ConnectionManager.State != TEegConnectionState.Connected)
                {
                    ConnectionManager.Reconnect();
                }
            }
        }

        public Boolean Connected
        {
            get { return ConnectionManager.State == TEegConnectionState.Connected; }
        }

        public CConnectionButton(IScenarioSystems scenarioSystems,
            CEegConnectionManager connectionManager_,
            CTouchManager touchManager, Vector2 center, int zBase)
        {
            this.ConnectionManager = connectionManager_;
            Button = new CImageButton(scenarioSystems, touchManager, zBase, center, Textures.Device);
            Button.Clicked += Button_Clicked;

            DisabledGraphic = new CTextureDrawable(scenarioSystems, zBase, center, Textures.DeviceDisabled);
            DisabledGraphic.Alignment = TImageAlignment.Center;
            DisabledGraphic.Visible = false;

            var states = Enum.GetValues(typeof(TEegConnectionState));
            StateOverlays = new Dictionary<TEegConnectionState, CTextureDrawable>(states.Length);
            // Overlays sit one layer above the button so they draw over it.
            int zState = zBase + 1;
            // Every enum value needs a case here, because SetVisible indexes the dictionary by the
            // current state and any unlisted value throws during construction.
            foreach (TEegConnectionState iState in states)
            {
                CTextureDrawable overlay;
                switch (iState)
                {
                    case TEegConnectionState.Connected:
                        overlay = new CTextureDrawable(scenarioSystems, zState, center, Textures.Connected);
                        break;
                    case TEegConnectionState.Connecting:
                        overlay = new CAnimatedDrawable(scenarioSystems, zState, center, Textures.Connecting);
                        break;
                    case TEegConnectionState.Disconnected:
                    case TEegConnectionState.Failed_Connecting:
                    case TEegConnectionState.Failed_Searching:
                        overlay = new CTextureDrawable(scenarioSystems, zState, center, Textures.Failed);
                        break;
                    case TEegConnectionState.Handshaking:
                        overlay = new CAnimatedDrawable(scenarioSystems, zState, center, Textures.Handshaking);
                        break;
                    default:
                        throw new Exception("Unexpected connection state: " + iState);
                }
                overlay.Alignment = TImageAlignment.Center;
                overlay.Visible = false;
                StateOverlays.Add(iState, overlay);
            }
            SetVisible(Visible);
        }

        public void Dispose()
        {
            SafeDispose.DisposeDictionary(StateOverlays);
            SafeDispose.Dispose(ref Button);
            SafeDispose.Dispose(ref DisabledGraphic);
        }

        public void Update(GameTime gameTime)
        {
            SetVisible(this.Visible);
        }

        public void SetVisible(Boolean visible_)
        {
            this.Visible = visible_;
            foreach (var iOverlay in StateOverlays.Values)
            {
                iOverlay.Visible = false;
            }
            // The entry is looked up without a check; the constructor adds one for each state.
            StateOverlays[ConnectionManager.State].Visible = Visible && Enabled;
            Button.SetVisible(Visible && Enabled);
            this.DisabledGraphic.Visible = Visible && !Enabled;
        }

        private void Button_Clicked(CButtonBase sender)
        {
            ConnectionManager.Reconnect();
        }
    }
}
