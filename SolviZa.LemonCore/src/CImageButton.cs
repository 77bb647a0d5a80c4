/*
 * Draws a multi-frame image as a button and sizes its touch area to the image unless explicit
 * collision sizes are passed. Frame 0 is shown normally and frame 1 while pressed, and it switches
 * back on release or when the touch leaves the area.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SolviZa.ScenarioFrameworkCore;

namespace SolviZa.LemonCore
{
    internal class CImageButton : CButtonBase
    {
        protected CMultiframeDrawable ImageSprite;

        public CImageButton(IScenarioSystems scenarioSystems, CTouchManager touchManager, int zBase, Vector2 center, CMultiframeTextureInfo imageInfo, float? collisionWidth = null, float? collisionHeight = null)
        {
            ImageSprite = new CMultiframeDrawable(scenarioSystems, zBase, center, imageInfo);
            ImageSprite.Alignment = TImageAlignment.Center;
            // Each dimension defaults separately, so passing only a width still takes the height
            // from the sprite.
            if (!collisionWidth.HasValue)
            {
                collisionWidth = ImageSprite.Width;
            }
            if (!collisionHeight.HasValue)
            {
                collisionHeight = ImageSprite.Height;
            }
            InitTouchArea(touchManager, center, collisionWidth.Value, collisionHeight.Value);
        }

        /// <summary>
        /// The sprite is released first, then the base class unsubscribes the touch handlers.
        /// </summary>
        public override void Dispose()
        {
            SafeDispose.Dispose(ref ImageSprite);

            base.Dispose();
        }

        public override void SetVisible(bool visible)
        {
            // Visibility sets both the touch area's Enabled flag and the sprite, so input and
            // drawing change together.
            base.SetVisible(visible);
            ImageSprite.Visible = visible;
        }

        protected override void HandleClicked()
        {
            base.HandleClicked();

            // Set normal image
            ImageSprite.CurrentFrame = 0;
        }

        protected override void HandleMovedOut()
        {
            base.HandleMovedOut();

            // Set normal image
            ImageSprite.CurrentFrame = 0;
        }

        protected override void HandlePressed()
        {
            base.HandlePressed();

            // Set pressed image
            ImageSprite.CurrentFrame = 1;
        }
    }
}
