/*
 * Shows a centred sprite that the user drags with a touch, limited to a rectangle and to one axis
 * or free movement. It subscribes to the touch manager's pressed, moved and released events when
 * built, and removes them again on Dispose. A press inside the bounds claims that touch id. Later
 * moves of the same touch are clamped to the bounds, locked to the drag axis and applied to the
 * sprite, firing Moved whenever the position changes. A release of that touch, or hiding the
 * image, frees it for the next press.
 */
using System;
using Microsoft.Xna.Framework;
using SolviZa.ScenarioFrameworkCore;

namespace SolviZa.LemonCore.FrontEndScenario
{
    class CDragImage
        : IDisposable
    {
        CTouchManager TouchManager;

        CTextureDrawable Sprite;

        public Vector2 Center
        {
            get
            {
                return this.Sprite.Position;
            }
            set
            {
                this.Sprite.Position = value;
            }
        }

        /// <summary>
        /// Serves two purposes: a press counts only if it lands inside this area, and every drag is
        /// clamped to it.
        /// </summary>
        public readonly Rectangle Bounds = new Rectangle();

        /// <summary>
        /// Raised after each move that actually changes the sprite position, so listeners can read
        /// the new Center.
        /// </summary>
        public SimpleDelegate<CDragImage> Moved;

        bool EventsRigged = false;
        bool Enabled = true;
        /// <summary>
        /// Holds the id of the touch currently dragging the sprite; -1 means no touch owns it and
        /// the next press inside Bounds may claim it.
        /// </summary>
        int PressedId = -1;

        /// <summary>
        /// Vertical keeps the sprite's X fixed, Horizontal keeps its Y fixed, and FreeMovement
        /// follows both coordinates.
        /// </summary>
        public TDragStyle DragStyle = TDragStyle.Vertical;

        public CDragImage(IScenarioSystems scenarioSystems, CTouchManager touchManager_, 
            Vector2 center, int zLayer, Rectangle bounds_, CAssetInfo textureInfo)
        {
            this.TouchManager = touchManager_;
            this.Bounds = bounds_;

            this.Sprite = new CTextureDrawable(scenarioSystems, zLayer, center, textureInfo);
            this.Sprite.Alignment = TImageAlignment.Center;

            // Subscribing here means every instance must be disposed, or the touch manager keeps
            // calling it.
            this.RigEvents(true);
        }

        public void Dispose()
        {
            this.RigEvents(false);
            SafeDispose.Dispose<CTextureDrawable>(ref this.Sprite);
        }

        /// <summary>
        /// Removal runs only when EventsRigged is set, so calling Dispose twice does not
        /// unsubscribe handlers that are no longer attached.
        /// </summary>
        private void RigEvents(bool add)
        {
            if (add)
            {
                this.TouchManager.Moved += this.TouchManager_Moved;
                this.TouchManager.Pressed += this.TouchManager_Pressed;
                this.TouchManager.Released += this.TouchManager_Released;
            }
            else if (this.EventsRigged)
            {
                this.TouchManager.Moved -= this.TouchManager_Moved;
                this.TouchManager.Pressed -= this.TouchManager_Pressed;
                this.TouchManager.Released -= this.TouchManager_Released;
            }

            this.EventsRigged = add;
        }

        public void SetVisible(bool visible)
        {
            this.Enabled = visible;
            this.Sprite.Visible = visible;

            if (!visible)
            {
                // Dropping the owning touch means a drag that was in progress when the image was
                // hidden does not resume when it is shown again.
                this.PressedId = -1;
            }
        }

        void TouchManager_Pressed(CTouchManager sender, int touchId, Vector2 position)
        {
            if (!this.Enabled)
            {
                return;
            }

            // While one touch owns the drag, presses from other fingers are ignored.
            if (this.PressedId != -1)
            {
                return;
            }

            if (this.CheckCollision(position))
            {
                this.PressedId = touchId;
            }
        }

        /// <summary>
        /// Only the touch that pressed inside Bounds moves the sprite; other touch ids and moves
        /// with no owner (-1) are ignored.
        /// </summary>
        void TouchManager_Moved(CTouchManager sender, int touchId, Vector2 position)
        {
            if (touchId != this.PressedId)
            {
                return;
            }

            // Clamps each coordinate to the rectangle edges. Example: Bounds (100, 50, 20, 300)
            // with a touch at (400, 20) gives (120, 50), because Right is 100 + 20.
            if (!this.CheckCollision(position))
            {
                if (position.Y < Bounds.Y)
                {
                    position.Y = Bounds.Y;
                }

                if (position.Y > Bounds.Bottom)
                {
                    position.Y = Bounds.Bottom;
                }

                if (position.X < Bounds.X)
                {
                    position.X = Bounds.X;
                }

                if (position.X > Bounds.Right)
                {
                    position.X = Bounds.Right;
                }
            }

            // The axis lock runs after clamping. With the default Vertical style, the clamped
            // (120, 50) becomes (sprite X, 50).
            switch (this.DragStyle)
            {
                // Copies the sprite's current Y, then falls through to the shared block that
                // applies the position.
                case TDragStyle.Horizontal:
                    position.Y = this.Sprite.Position.Y;
                    goto case TDragStyle.FreeMovement;

                case TDragStyle.Vertical:
                    position.X = this.Sprite.Position.X;
                    goto case TDragStyle.FreeMovement;

                case TDragStyle.FreeMovement:
                    {
                        // Skipping unchanged positions stops Moved from firing for moves that only
                        // run along the locked axis.
                        if (this.Sprite.Position != position)
                        {
                            this.Sprite.Position = position;

                            if (this.Moved != null)
                            {
                                this.Moved(this);
                            }
                        }
                    }
                    break;

                default:
                    throw new System.Exception("Unexpected drag style: " + this.DragStyle.ToString());
            }
        }

        void TouchManager_Released(CTouchManager sender, int touchId, Vector2 position)
        {
            // A release from any other touch leaves the current drag owner in place.
            if (touchId == this.PressedId)
            {
                this.PressedId = -1;
            }
        }

        bool CheckCollision(Vector2 position)
        {
            // Truncates the position to a 1x1 rectangle so the Rectangle intersection test works
            // as a point-in-rectangle check.
            Rectangle queryBounds = new Rectangle((int)position.X, (int)position.Y, 1, 1);
            return this.Bounds.Intersects(queryBounds);
        }
    }
}
