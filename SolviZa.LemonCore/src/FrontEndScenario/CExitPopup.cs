/*
 * Exit confirmation dialog with a centred backing and title, yes and no buttons, and two banners
 * that open the store rating page and a website in the browser. It owns its own touch manager, so
 * its owner must call Update each frame or no button receives touches. Yes and no call the dialog
 * base's HandleOk or HandleCancel and then hide every part. The banners leave the dialog open.
 */
using SolviZa.ScenarioFrameworkCore;
using Microsoft.Xna.Framework;

namespace SolviZa.LemonCore.FrontEndScenario {
   internal class CExitPopup : CDialogBase {
      private readonly IScenarioSystems ScenarioSystems;
      private readonly CTouchManager TouchManager;
      private CTextureDrawable Backing;
      private CImageTextDrawable Title;
      private CImageButton OkButton;
      private CImageButton CancelButton;
      private CImageButton RateButton;
      private CImageButton WebsiteButton;
      public CExitPopup(IScenarioSystems scenarioSystems_, int zBase) {
         ScenarioSystems = scenarioSystems_;
         // This private touch manager holds only these buttons, so touches reach them separately
         // from the screen underneath.
         TouchManager = new CTouchManager(ScenarioSystems.DrawManager);
         Backing = new CTextureDrawable(ScenarioSystems, zBase, ExitConatants.BackingCenter, Textures.ExitBacking) {
            Alignment = TImageAlignment.Center
         };
         // The title is one layer above the backing, as the buttons are, so it draws on top of it.
         Title = new CImageTextDrawable(ScenarioSystems, (zBase + 1), ExitConatants.TitleCenter, Fonts.Large, ExitConatants.TitleText) {
            Alignment = TImageAlignment.Center,
            Tint = Color.Black
         };
         OkButton = new CImageButton(ScenarioSystems, TouchManager, (zBase + 1), ExitConatants.OkCenter, Textures.YesButton);
         OkButton.Clicked += OkButton_Clicked;
         CancelButton = new CImageButton(ScenarioSystems, TouchManager, (zBase + 1), ExitConatants.CancelCenter, Textures.NoButton);
         CancelButton.Clicked += CancelButton_Clicked;
         RateButton = new CImageButton(ScenarioSystems, TouchManager, (zBase + 1), ExitConatants.RateCenter, Textures.RateBanner);
         RateButton.Clicked += RateButton_Clicked;
         WebsiteButton = new CImageButton(ScenarioSystems, TouchManager, (zBase + 1), ExitConatants.WebsiteCenter, Textures.WebsiteBanner);
         WebsiteButton.Clicked += WebsiteButton_Clicked;
      }
      public override void Dispose() {
         SafeDispose.Dispose(ref Backing);
         SafeDispose.Dispose(ref Title);
         SafeDispose.Dispose(ref OkButton);
         SafeDispose.Dispose(ref CancelButton);
         SafeDispose.Dispose(ref RateButton);
         SafeDispose.Dispose(ref WebsiteButton);
         base.Dispose();
      }
      /// <summary>
      /// This only hides the parts and disposes nothing, so Dispose is still required afterwards.
      /// </summary>
      private void Close() {
         Backing.Visible = false;
         Title.Visible = false;
         OkButton.SetVisible(false);
         CancelButton.SetVisible(false);
         RateButton.SetVisible(false);
         WebsiteButton.SetVisible(false);
      }
      public void Update(GameTime gameTime) {
         // Button clicks arrive only through this call, because the touch manager belongs to the
         // dialog.
         TouchManager.Update(gameTime);
      }
      /// <summary>
      /// Public so the owner can dismiss the dialog exactly as the no button does: the base handler
      /// runs first, then every part is hidden.
      /// </summary>
      public void Cancel() {
         HandleCancel();
         Close();
      }
      private void OkButton_Clicked(CButtonBase sender) {
         // The base's OK handling runs before the parts are hidden.
         HandleOk();
         Close();
      }
      private void CancelButton_Clicked(CButtonBase sender) {
         Cancel();
      }
      private void RateButton_Clicked(CButtonBase sender) {
         // The dialog stays shown after the browser opens; only yes or no close it.
         ScenarioSystems.AppSystems.Platform.OpenWebBrowser(Constants.StoreUrl);
      }
      private void WebsiteButton_Clicked(CButtonBase sender) {
         ScenarioSystems.AppSystems.Platform.OpenWebBrowser("http://www.sample-studio.example");
      }
   }
}
