/*
 * Image button whose text labels draw one layer above its image, at the button's centre, in the
 * given font and colour. The one-line constructor leaves LineTwo null. The two-line constructor
 * anchors the first label by its bottom edge and the second by its top edge. TopLine and
 * BottomLine read and write the labels' text, and SetVisible and Dispose extend the base to cover
 * the labels.
 */
using SolviZa.ScenarioFrameworkCore;
using Microsoft.Xna.Framework;
namespace SolviZa.LemonCore.FrontEndScenario {
   /// <summary>
   /// Button with one centred label, or two labels meeting at the centre point: the first above
   /// it, the second below.
   /// </summary>
   internal class CTwoLineTextImageButton : CImageButton {
      private CImageTextDrawable LineOne;
      private CImageTextDrawable LineTwo;
      public string TopLine {
         get { return LineOne.Text; }
         set { LineOne.Text = value; }
      }
      public string BottomLine {
         // This requires the two-line constructor; with the one-line form LineTwo is null.
         get { return LineTwo.Text; }
         set { LineTwo.Text = value; }
      }
      public CTwoLineTextImageButton(IScenarioSystems scenarioSystems, CTouchManager touchManager, int zBase, Vector2 center, CMultiframeTextureInfo imageInfo, string line1, CAssetInfo fontInfo, Color textColor) : base(scenarioSystems, touchManager, zBase, center, imageInfo) {
         LineOne = new CImageTextDrawable(scenarioSystems, zBase + 1, center, fontInfo, line1) {
            Alignment = TImageAlignment.Center,
            Tint = textColor
         };
         // A null LineTwo marks the one-line form, and SetVisible checks for it.
         LineTwo = null;
      }
      public CTwoLineTextImageButton(IScenarioSystems scenarioSystems, CTouchManager touchManager, int zBase, Vector2 center, CMultiframeTextureInfo imageInfo, string line1, string line2, CAssetInfo fontInfo, Color textColor) : base(scenarioSystems, touchManager, zBase, center, imageInfo) {
         // Bottom-centre alignment puts this label's lower edge on the centre point, so it sits
         // just above it.
         LineOne = new CImageTextDrawable(scenarioSystems, zBase + 1, center, fontInfo, line1) {
            Alignment = TImageAlignment.BottomCenter,
            Tint = textColor
         };
         LineTwo = new CImageTextDrawable(scenarioSystems, zBase + 1, center, fontInfo, line2) {
            Alignment = TImageAlignment.TopCenter,
            Tint = textColor
         };
      }
      public override void Dispose() {
         SafeDispose.Dispose(ref LineOne);
         SafeDispose.Dispose(ref LineTwo);
         base.Dispose();
      }
      public override void SetVisible(bool visible) {
         // The base image is set first, then each label takes the same flag.
         base.SetVisible(visible);
         LineOne.Visible = visible;
         if (LineTwo != null) {
            LineTwo.Visible = visible;
         }
      }
   }
}
