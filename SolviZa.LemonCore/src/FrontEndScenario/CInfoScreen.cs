/*
 * Builds the info screen's text box, five image buttons and version label from a caller-supplied
 * base layer, and hooks each button to a click handler. SetVisible passes the screen's visibility
 * down to every child and resets the text scroll whenever the screen is shown. Update runs the
 * base update and then the text box. The exit button asks for a change to the Main screen. The
 * other four buttons each open a fixed web address through the platform and leave this screen as
 * it is.
 */
using System;
using SolviZa.ScenarioFrameworkCore;
using Microsoft.Xna.Framework;

namespace SolviZa.LemonCore.FrontEndScenario
{
    /// <summary>
    /// Info screen: scrolling text, a version label, and buttons for home, licence, privacy, store
    /// rating and website.
    /// </summary>
    internal class CInfoScreen : CScreenBase
    {
        private CImageButton ExitButton;

        private CScrollingTextBox TextBox;

        private CImageButton EulaButton;
        private CImageButton PrivacyButton;
        private CImageButton RateButton;
        private CImageButton WebsiteButton;

        private CImageTextDrawable Version;

        public CInfoScreen(IScenarioSystems scenarioSystems_, int zBase)
            : base(scenarioSystems_)
        {
            // Buttons and the version label sit at zBase + 2, which draws them above the text box
            // at zBase.
            this.ExitButton = new CImageButton(this.ScenarioSystems, this.TouchManager, zBase + 2, InfoConstants.ExitCenter, Textures.HomeButton, Constants.SmallButtonWidth, Constants.SmallButtonHeight);
            this.ExitButton.Clicked += this.ExitButton_Clicked;

            // The text box uses the same TouchManager as the buttons. It sits on the lowest layer,
            // zBase, so the buttons draw over it.
            this.TextBox = new CScrollingTextBox(this.ScenarioSystems, this.TouchManager, zBase, InfoConstants.TextTopLeft, InfoConstants.TextWidth, InfoConstants.TextHeight);

            this.EulaButton = new CImageButton(this.ScenarioSystems, this.TouchManager, zBase + 2, InfoConstants.EulaCenter, Textures.EulaButton);
            this.EulaButton.Clicked += this.EulaButton_Clicked;
            this.PrivacyButton = new CImageButton(this.ScenarioSystems, this.TouchManager, zBase + 2, InfoConstants.PrivacyCenter, Textures.PrivacyButton);
            this.PrivacyButton.Clicked += this.PrivacyButton_Clicked;
            this.RateButton = new CImageButton(this.ScenarioSystems, this.TouchManager, zBase + 2, InfoConstants.RateCenter, Textures.RateButton);
            this.RateButton.Clicked += this.RateButton_Clicked;
            this.WebsiteButton = new CImageButton(this.ScenarioSystems, this.TouchManager, zBase + 2, InfoConstants.WebsiteCenter, Textures.WebsiteButton);
            this.WebsiteButton.Clicked += this.WebsiteButton_Clicked;

            // The platform's version string is read once at construction, so the label does not
            // change while the screen exists.
            String versionText = "Version: " + this.ScenarioSystems.AppSystems.Platform.GetVersionString();
            // With MiddleRight alignment, VersionMiddleRight marks the label's right edge, so
            // longer version strings extend to the left.
            this.Version = new CImageTextDrawable(this.ScenarioSystems, zBase + 2, InfoConstants.VersionMiddleRight, Fonts.Small, versionText);
            this.Version.Alignment = TImageAlignment.MiddleRight;
            this.Version.Tint = Microsoft.Xna.Framework.Color.Black;
        }

        public override void Dispose()
        {
            // Each child is released before base.Dispose, reversing the construction order of base
            // first and then the children.
            SafeDispose.Dispose(ref this.ExitButton);
            SafeDispose.Dispose(ref this.TextBox);
            SafeDispose.Dispose(ref this.EulaButton);
            SafeDispose.Dispose(ref this.PrivacyButton);
            SafeDispose.Dispose(ref this.RateButton);
            SafeDispose.Dispose(ref this.WebsiteButton);
            SafeDispose.Dispose(ref this.Version);

            base.Dispose();
        }

        public override void SetVisible(bool visible_)
        {
            // Skips repeated calls with no change, so the text box scroll position is reset only
            // when the screen becomes visible.
            if(this.Visible == visible_)
            {
                return;
            }

            // Base is updated first, because the children read this.Visible after the base has
            // changed it.
            base.SetVisible(visible_);
            this.ExitButton.SetVisible(this.Visible);
            this.TextBox.SetVisible(this.Visible);
            this.EulaButton.SetVisible(this.Visible);
            this.PrivacyButton.SetVisible(this.Visible);
            this.RateButton.SetVisible(this.Visible);
            this.WebsiteButton.SetVisible(this.Visible);
            // Version is a plain drawable rather than a button, so its Visible property is set
            // directly instead of through SetVisible.
            this.Version.Visible = this.Visible;

            // On visible reset text box scroll offset.
            if(this.Visible)
            {
                this.TextBox.Reset();
            }
        }
        public override void Update(Microsoft.Xna.Framework.GameTime gameTime)
        {
            base.Update(gameTime);
            // The text box is the only child that gets an explicit per-frame Update here. The
            // buttons get no Update call from this screen.
            this.TextBox.Update(gameTime);
        }

        // Event callbacks.
        //   Control
        private void ExitButton_Clicked(CButtonBase sender)
        {
            // Exit asks for the Main screen through InvokeScreenChange and does not change this
            // screen's own visibility here.
            this.InvokeScreenChange(TScreenType.Main);
        }
        private void EulaButton_Clicked(CButtonBase sender)
        {
            // The licence, privacy, rate and website handlers each pass a fixed address to the
            // platform browser and keep this screen as it is.
            this.ScenarioSystems.AppSystems.Platform.OpenWebBrowser("http://www.vendor-site.example/eula");
        }
        private void PrivacyButton_Clicked(CButtonBase sender)
        {
            this.ScenarioSystems.AppSystems.Platform.OpenWebBrowser(InfoConstants.PrivacyUrl);
        }
        private void RateButton_Clicked(CButtonBase sender)
        {
            this.ScenarioSystems.AppSystems.Platform.OpenWebBrowser("https://play.google.com/store/apps/details?id=APP_ID_PLACEHOLDER");
        }
        private void WebsiteButton_Clicked(CButtonBase sender)
        {
            this.ScenarioSystems.AppSystems.Platform.OpenWebBrowser("http://www.vendor-site.example");
        }
    }
}
