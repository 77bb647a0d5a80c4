/*
 * Turns the touch manager's global press, move and release events into Pressed, MovedOut and
 * Clicked events for one fixed rectangle. The constructor subscribes to the manager and Dispose
 * unsubscribes. A touch id is tracked only if its press lands inside the rectangle. A tracked id
 * raises MovedOut and is dropped when it moves outside, or raises Clicked and is dropped when it
 * is released. Disabling the area ends every tracked touch with MovedOut.
 */
using System;
using System.Collections.Generic;
using SolviZa.ScenarioFrameworkCore;
using Microsoft.Xna.Framework;

namespace SolviZa.LemonCore
{
    internal class CTouchEventArea : IDisposable
    {
        public bool Enabled
        {
            get { return _Enabled; }
            set
            {
                _Enabled = value;
                // Fires MovedOut once per tracked touch, with only this area as sender, then
                // forgets them all so their later releases raise no click; re-enabling restores
                // nothing.
                if (!_Enabled)
                {
                    // Send 'moved outs' for anything that's pressing right now
                    foreach (var touchId in TouchingIds)
                    {
                        if (MovedOut != null)
                        {
                            MovedOut(this);
                        }
                    }

                    TouchingIds.Clear();
                }
            }
        }
        private readonly CTouchManager TouchManager;

        private readonly Rectangle Bounds;

        public SimpleDelegate<CTouchEventArea> Pressed; 
        public SimpleDelegate<CTouchEventArea> MovedOut;
        public SimpleDelegate<CTouchEventArea> Clicked;

        /// <summary>
        /// Ids of touches that were pressed inside Bounds while enabled and have not yet left or
        /// lifted; only TouchEvent_Pressed adds to it.
        /// </summary>
        private readonly List<int> TouchingIds = new List<int>();
        private bool _Enabled = true;
        
        public CTouchEventArea(CTouchManager touchManager_, Rectangle bounds_)
        {
            TouchManager = touchManager_;
            Bounds = bounds_;

            TouchManager.Pressed += TouchEvent_Pressed;
            TouchManager.Moved += TouchEvent_Moved;
            TouchManager.Released += TouchEvent_Released;
        }

        public void Dispose()
        {
            TouchManager.Pressed -= TouchEvent_Pressed;
            TouchManager.Moved -= TouchEvent_Moved;
            TouchManager.Released -= TouchEvent_Released;
        }

        private void TouchEvent_Pressed(CTouchManager sender, int touchId, Vector2 position)
        {
            if (!Enabled)
            {
                return;
            }

            // Pressed is raised before the id is tracked.
            if (CheckCollision(position))
            {
                if (Pressed != null)
                {
                    Pressed(this);
                }

                TouchingIds.Add(touchId);
            }
        }

        private void TouchEvent_Moved(CTouchManager sender, int touchId, Vector2 position)
        {
            // Touches pressed elsewhere are ignored, so dragging into the area never starts a
            // press.
            if (!TouchingIds.Contains(touchId))
            {
                return;
            }

            if (!CheckCollision(position))
            {
                if (MovedOut != null)
                {
                    MovedOut(this);
                }

                TouchingIds.Remove(touchId);
            }
        }

        private void TouchEvent_Released(CTouchManager sender, int touchId, Vector2 position)
        {
            // The release position is not checked; a tracked id has not been seen outside, since
            // any move outside would already have removed it.
            if (TouchingIds.Contains(touchId))
            {
                if (Clicked != null)
                {
                    Clicked(this);
                }

                TouchingIds.Remove(touchId);
            }
        }

        /// <summary>
        /// Treats the touch as a 1x1 rectangle at the truncated coordinates, so (10.7, 5.2) tests
        /// pixel (10, 5); with Bounds (0,0,10,10), x = 9 hits but x = 10 misses, because Intersects
        /// needs strict overlap.
        /// </summary>
        private bool CheckCollision(Vector2 position)
        {
            var touchRect = new Rectangle((int) position.X, (int) position.Y, 1, 1);
            return Bounds.Intersects(touchRect);
        }
    }
}
