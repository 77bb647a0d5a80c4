/*
 * Draws a clickable rectangle with a 3-pixel black border, a coloured inner fill and centred
 * wrapping text, stacked on three z layers. Pressing darkens the fill. Clicking or dragging off
 * restores the normal colour. The touch area covers the full outer size.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using SolviZa.ScenarioFrameworkCore;

namespace SolviZa.LemonCore.FrontEndScenario
{
    class CRectangleButton
        : CButtonBase
    {
        /// <summary>
        /// Thickness of the black border on each side; the inner rectangle is smaller by twice this
        /// in each dimension.
        /// </summary>
        const int OuterLineWidth = 3;

        CRectangleDrawable OuterRect = null;

        CRectangleDrawable InnerRect = null;

        CWrapTextDrawable TextSprite = null;

        Color ButtonColor;
        Color ButtonPressedColor;

        public CRectangleButton(IScenarioSystems scenarioSystems, CTouchManager touchManager, int zBase,
            Vector2 center, int width, int height, Color buttonColor_, string text,
            CAssetInfo fontInfo, Color textColor)
        {
            this.ButtonColor = buttonColor_;

            // Each channel is darkened by 25. Example: a fill of (200, 150, 100) is shown as (175,
            // 125, 75) while pressed.
            this.ButtonPressedColor = new Color(ButtonColor.R - 25, ButtonColor.G - 25, ButtonColor.B - 25);

            this.OuterRect = new CRectangleDrawable(scenarioSystems, zBase,
                center, width, height);

            this.OuterRect.Alignment = TImageAlignment.Center;
            this.OuterRect.Tint = Color.Black;

            // Example: a 100x40 button gets a 94x34 inner fill, leaving 3 pixels of black on every
            // side.
            int smallerWidth = width - (OuterLineWidth * 2);
            int smallerHeight = height - (OuterLineWidth * 2);

            this.InnerRect = new CRectangleDrawable(scenarioSystems, zBase + 1,
                center, smallerWidth, smallerHeight);

            this.InnerRect.Alignment = TImageAlignment.Center;
            this.InnerRect.Tint = this.ButtonColor;

            this.TextSprite = new CWrapTextDrawable(scenarioSystems, zBase + 2,
                center, fontInfo, text);

            this.TextSprite.Alignment = TImageAlignment.Center;
            this.TextSprite.Tint = textColor;

            // Uses the outer width and height, so touches on the border count as touches on the
            // button.
            this.InitTouchArea(touchManager, center, width, height);
        }

        public override void Dispose()
        {
            SafeDispose.Dispose<CRectangleDrawable>(ref this.OuterRect);
            SafeDispose.Dispose<CRectangleDrawable>(ref this.InnerRect);
            SafeDispose.Dispose<CWrapTextDrawable>(ref this.TextSprite);

            base.Dispose();
        }

        public override void SetVisible(bool visible)
        {
            base.SetVisible(visible);

            this.OuterRect.Visible = visible;
            this.InnerRect.Visible = visible;
            this.TextSprite.Visible = visible;
        }

        /// <summary>
        /// Restores the normal fill after a completed click, undoing the pressed colour set in
        /// HandlePressed.
        /// </summary>
        protected override void HandleClicked()
        {
            this.InnerRect.Tint = this.ButtonColor;
        }

        /// <summary>
        /// A touch that slides off the button also restores the normal fill, so the darker colour
        /// never stays after the finger leaves.
        /// </summary>
        protected override void HandleMovedOut()
        {
            this.InnerRect.Tint = this.ButtonColor;
        }

        protected override void HandlePressed()
        {
            this.InnerRect.Tint = this.ButtonPressedColor;
        }
    }
}
