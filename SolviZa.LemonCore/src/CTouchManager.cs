/*
 * Polls the touch panel once per Update and reports each touch point as a pressed, moved or
 * released event. Each position is first mapped through the draw manager's inverted camera matrix.
 * Setting Paused skips the polling entirely.
 */
using System;
using SolviZa.ScenarioFrameworkCore;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace SolviZa.LemonCore
{
    class CTouchManager
    {
        public delegate void Event(CTouchManager sender, Int32 touchId, Vector2 position);
        CDrawManager DrawManager;

        /// <summary>
        /// While true, Update returns before reading the touch panel, so no events are raised for
        /// that frame.
        /// </summary>
        public bool Paused = false;

        public Event Pressed;
        public Event Moved;
        public Event Released;

        #region init

        public CTouchManager(CDrawManager drawManager_)
        {
            DrawManager = drawManager_;
        }

        #endregion init

        #region update

        public void Update(GameTime gameTime)
        {
            if (Paused)
                return;

            TouchCollection collection = TouchPanel.GetState();
            foreach (TouchLocation location in collection)
            {
                // Applying the inverse of the camera transform turns the raw screen position into
                // the coordinate space the camera draws in.
                Vector2 transformedPosition = Vector2.Transform(location.Position, DrawManager.InvertedCameraMatrix);
                switch (location.State)
                {
                    case TouchLocationState.Pressed:
                        if (Pressed != null)
                            Pressed(this, location.Id, transformedPosition);
                        break;
                    case TouchLocationState.Moved:
                        if (Moved != null)
                            Moved(this, location.Id, transformedPosition);
                        break;
                    case TouchLocationState.Released:
                        if (Released != null)
                            Released(this, location.Id, transformedPosition);
                        break;
                    // Any other state, such as Invalid, throws and ends the update.
                    default:
                        throw new System.Exception("Unexpected touch state: " + location.State.ToString());
                }
            }
        }

        #endregion update
    }
}
