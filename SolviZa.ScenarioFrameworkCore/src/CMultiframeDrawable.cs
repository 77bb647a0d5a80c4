/*
 * Draws one frame of a texture laid out as a horizontal strip of equal-width frames, choosing the
 * source rectangle from CurrentFrame. Setting CurrentFrame rebuilds that rectangle at once, and a
 * position change rebuilds it during Recalculate.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SolviZa.ScenarioFrameworkCore
{
    public class CMultiframeDrawable : CTextureDrawable
    {
        public int FrameCount
        {
            get 
            {
                return _FrameCount;
            }
        }

        public int CurrentFrame
        {
            get 
            {
                return _CurrentFrame;
            }
            set 
            {
                // Setting the same frame does nothing; anything outside 0 to FrameCount - 1
                // throws.
                if (CurrentFrame == value)
                {
                    return;
                }

                if (value < 0 || value >= FrameCount)
                {
                    throw new Exception("Frame out of range.");
                }

                _CurrentFrame = value;

                RecalculateFrame();
            }             
        }

        public readonly int TextureFrameWidth;

        private int _FrameCount;
        private int _CurrentFrame;

        private Rectangle FrameRect;


        public CMultiframeDrawable(IScenarioSystems scenarioSystems, int zLayer_, Vector2 position_, CMultiframeTextureInfo textureInfo)
            :base(scenarioSystems, zLayer_, position_, textureInfo)
        {
            _FrameCount = textureInfo.FrameCount;
            // Integer division: a 250-pixel strip of 4 frames gives 62-pixel frames, and the last
            // 2 pixels are never shown.
            TextureFrameWidth = Texture.Width / FrameCount;

            ResetScale();
        }

        public override void ResetScale()
        {
            // Returning on zero frames avoids dividing by zero.
            if (FrameCount == 0)
            {
                return;
            }
            Width = Texture.Width / FrameCount;
            Height = Texture.Height;
        }

        public override void Recalculate()
        {
            if (!PositionDirty)
            {
                return;
            }

            base.Recalculate();

            RecalculateFrame();
        }

        private void RecalculateFrame()
        {
            // With 62-pixel frames, frame 2 starts at x 124 and spans the full texture height.
            FrameRect = new Rectangle(TextureFrameWidth * CurrentFrame, 0, TextureFrameWidth, Texture.Height);
        }

        protected override void DrawSprite(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(Texture, DrawRect, FrameRect, DrawColor);
        }
    }
}
