/*
 * Shows a block of wrapped promotional text with two buttons. One button asks the base screen to
 * change to the main screen. The other opens the upgrade store page in the platform's browser. The
 * constructor builds and wires the three parts, SetVisible keeps them in step with the screen, and
 * Dispose releases them before the base.
 */
using SolviZa.ScenarioFrameworkCore;
using Microsoft.Xna.Framework;

namespace SolviZa.LemonCore.FrontEndScenario {
   internal class CAdScreen : CScreenBase {
      private CImageButton ExitButton;
      private CWrapTextDrawable AdText;
      private CImageButton UpgradeButton;
      public CAdScreen(IScenarioSystems scenarioSystems_, int zBase) : base(scenarioSystems_) {
         // The exit button sits one z layer above the text and the upgrade button, and it is given
         // the small button size explicitly.
         ExitButton = new CImageButton(ScenarioSystems, TouchManager, (zBase + 1), InfoConstants.ExitCenter, Textures.HomeButton, Constants.SmallButtonWidth, Constants.SmallButtonHeight);
         ExitButton.Clicked += ExitButton_Clicked;
         // The text is tinted black and wraps; its width limit is set just after construction,
         // once the draw width is known.
         AdText = new CWrapTextDrawable(ScenarioSystems, zBase, Constants.AdPosition, Fonts.Small, "Please consider upgrading to MindZone Football which requires the MindWave Mobile headset made by NeuroSky to analyze your brainwave activity. Once you upgrade, the Open Awareness game will become available. Additionally, you will be able to play sets of three and five games. With the MindWave Mobile headset, you win at MindZone Football when you are in the Open Awareness zone, maintaining a positive alert and attentive state. The more successful you are at maintaining this mental state, the more the brain on the game screen will glow and the higher your score will be. Your ability to increase your attention, as measured by MindZone Football's EEG feedback, will be graphed.\n\nPlease visit our website to learn more about this app and to explore our other products. We appreciate your questions and feedback. You can contact us via email on our website www.sample-studio.example. Thank you for your support!") {
            Tint = Color.Black
         };
         // Text is kept symmetric on the screen: the left margin is mirrored on the right, e.g. an
         // X of 62 on a 1024-px-wide screen gives 1024 - 124 = 900 px.
         AdText.MaxWidthPx = (int)(ScenarioSystems.DrawManager.Width - Constants.AdPosition.X * 2f);
         UpgradeButton = new CImageButton(ScenarioSystems, TouchManager, zBase, Constants.AdUpgradeCenter, Textures.UpgradeButton);
         UpgradeButton.Clicked += UpgradeButton_Clicked;
      }
      public override void Dispose() {
         SafeDispose.Dispose(ref ExitButton);
         SafeDispose.Dispose(ref AdText);
         SafeDispose.Dispose(ref UpgradeButton);
         base.Dispose();
      }
      public override void SetVisible(bool visible_) {
         base.SetVisible(visible_);
         // The children copy the screen's Visible after the base call rather than visible_, so
         // they follow whatever the base settled on.
         ExitButton.SetVisible(Visible);
         AdText.Visible = Visible;
         UpgradeButton.SetVisible(Visible);
      }
      private void ExitButton_Clicked(CButtonBase sender) {
         // This only requests the main screen through the base; nothing here hides or disposes
         // this screen.
         InvokeScreenChange(TScreenType.Main);
      }
      private void UpgradeButton_Clicked(CButtonBase sender) {
         // The screen stays as it is while the store page opens.
         ScenarioSystems.AppSystems.Platform.OpenWebBrowser(Constants.UpgradeStoreUrl);
      }
   }
}
