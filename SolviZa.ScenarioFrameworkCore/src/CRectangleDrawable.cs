/*
 * Draws a solid rectangle by stretching a one-pixel texture over DrawRect, tinted with DrawColor.
 * Changing Width or Height marks the position dirty, so Recalculate rebuilds DrawRect from the
 * aligned position.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SolviZa.ScenarioFrameworkCore
{
    public class CRectangleDrawable : CDrawableSpriteBase
    {
        public int Width
        {
            get
            {
                return _Width;
            }
            set
            {
                _Width = value;
                PositionDirty = true;
            }
        }
        
        public int Height
        {
            get
            {
                return _Height;
            }
            set
            {
                _Height = value;
                PositionDirty = true;
            }
        }

        private int _Width;
        private int _Height;



        protected Rectangle DrawRect;

        /// <summary>
        /// Owned by this drawable and disposed with it.
        /// </summary>
        private CPixelTexture Pixel;


        public CRectangleDrawable(IScenarioSystems scenarioSystems, int zLayer_, Vector2 position_, int width_, int height_)
            : base(scenarioSystems.DrawManager, zLayer_, position_)
        {
            Pixel = new CPixelTexture(scenarioSystems.AppSystems);

            Width = width_;
            Height = height_;
        }


        public override void Dispose()
        {
            SafeDispose.Dispose(ref Pixel);
            base.Dispose();
        }

        
        public override void Recalculate()
        {
            if (!PositionDirty)
            {
                return;
            }

            // Alignment is applied to the full size, and the resulting position is truncated to
            // whole pixels.
            Vector2 visibleSize = new Vector2(Width, Height);
            Vector2 drawPosition = CalculateDrawPosition(Position, visibleSize, Alignment);

            DrawRect = new Rectangle((int)drawPosition.X, (int)drawPosition.Y, Width, Height);
        }


        protected override void DrawSprite(SpriteBatch spriteBatch)
        {
            // A null source rectangle uses the whole pixel, which the batch scales up to DrawRect.
            spriteBatch.Draw(Pixel.Texture, DrawRect, null, DrawColor);
        }
    }
}
