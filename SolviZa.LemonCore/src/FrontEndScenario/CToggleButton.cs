/*
 * Provides buttons that hold a selected state. A press flips Selected, shows frame 1 when selected
 * and frame 0 otherwise, and raises Clicked at once, while release and move-out events are
 * ignored. CTextToggleButton adds a centred text label one layer above the image.
 */
using SolviZa.ScenarioFrameworkCore;
using SolviZa.LemonCore;
using Microsoft.Xna.Framework;

namespace SolviZa.LemonCore.FrontEndScenario
{
    internal class CToggleButton : CImageButton
    {
        /// <summary>
        /// When false, pressing an already selected button does nothing, so it can only be switched
        /// off by code setting Selected.
        /// </summary>
        private readonly bool AllowUntoggle;

        private bool _Selected;
        public bool Selected
        {
            get
            {
                return _Selected;
            }
            // The frame follows the value even when Selected is set from code, as
            // RefreshFromSettings does.
            set
            {
                _Selected = value;
                ImageSprite.CurrentFrame = value ? 1 : 0;
            }
        }

        public CToggleButton(IScenarioSystems scenarioSystems, CTouchManager touchManager, int zBase, Vector2 center, CMultiframeTextureInfo imageInfo, bool allowUntoggle_)
            : base(scenarioSystems, touchManager, zBase, center, imageInfo)
        {
            AllowUntoggle = allowUntoggle_;
        }

        /// <summary>
        /// Overriding without calling the base stops the image button from resetting the frame to 0
        /// and from raising Clicked on release; Clicked comes from HandlePressed instead.
        /// </summary>
        protected override void HandleClicked()
        {
            // Do nothing
        }

        protected override void HandleMovedOut()
        {
            // Do nothing
        }

        protected override void HandlePressed()
        {
            if (!AllowUntoggle && Selected)
            {
                return;
            }

            // Selected changes before Clicked is raised so that handlers read the new state.
            Selected = !Selected;
            InvokeClicked();
        }
    }

    internal class CTextToggleButton : CToggleButton
    {
        protected CImageTextDrawable TextSprite;

        public CTextToggleButton(IScenarioSystems scenarioSystems, CTouchManager touchManager, int zBase, Vector2 center, CMultiframeTextureInfo imageInfo, string text, CAssetInfo fontInfo, Color textColor, bool allowUntoggle)
            : base(scenarioSystems, touchManager, zBase, center, imageInfo, allowUntoggle)
        {
            TextSprite = new CImageTextDrawable(scenarioSystems, zBase + 1, center, fontInfo, text);
            TextSprite.Alignment = TImageAlignment.Center;
            TextSprite.Tint = textColor;
        }

        public override void Dispose()
        {
            SafeDispose.Dispose(ref TextSprite);

            base.Dispose();
        }

        public override void SetVisible(bool visible)
        {
            base.SetVisible(visible);
            TextSprite.Visible = visible;
        }
    }
}
