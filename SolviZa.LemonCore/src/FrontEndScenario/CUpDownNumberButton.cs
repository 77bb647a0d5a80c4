/*
 * Numeric up/down control: a box that shows the value as text, with an up/down button placed just
 * to its right. Clicks on the button step Value by one. The Value setter clamps the value to the
 * Min–Max range and refreshes the text. Update must run each frame so the button can handle
 * touches.
 */
using System;
using SolviZa.ScenarioFrameworkCore;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SolviZa.LemonCore.FrontEndScenario
{
  internal class CUpDownNumberButton : IDisposable
  {
    // Controls
    private CUpDownButton Button;
    private CTextureDrawable Box;
    private CImageTextDrawable Text;

    // Values
    private int _Value = 0;
    public int Value
    {
      get { return _Value; }
      set
      {
        // Clamp, then display: with the default range 0 to 100, setting 105 stores and shows 100,
        // and setting -3 stores and shows 0.
        _Value = Math.Min(Max, Math.Max(Min, value));
        Text.Text = _Value.ToString();
      }
    }

    /// <summary>
    /// The range is 0 to 100 until SetMinMax is called.
    /// </summary>
    private int Min = 0;
    private int Max = 100;

    public CUpDownNumberButton(IScenarioSystems scenarioSystems, CTouchManager touchManager, Vector2 middleLeft, int zBase)
    {
      // Create the box
      Box = new CTextureDrawable(scenarioSystems, zBase, middleLeft, Textures.UpDownBox);
      Box.Alignment = TImageAlignment.MiddleLeft;

      // Create the text
      Vector2 textPosition = Box.GetRelativePosition(TImageAlignment.Center);
      // The initial text matches the starting _Value of 0, since the setter is not run here.
      Text = new CImageTextDrawable(scenarioSystems, zBase + 1, textPosition, Fonts.Large, "0");
      Text.Alignment = TImageAlignment.Center;
      Text.Tint = Color.Black;

      // Position of up/down button
      var buttonTexture = scenarioSystems.AssetManager.Textures[Textures.UpDownButton];
      Vector2 buttonPos = Box.GetRelativePosition(TImageAlignment.MiddleRight) + Constants.UpDownTextMargin;
      buttonPos.Y -= buttonTexture.Height / 2;

      // Create up/down button
      Button = new CUpDownButton(scenarioSystems, touchManager, buttonPos, zBase, Textures.UpDownButton);
      Button.UpClicked += Button_UpClicked;
      Button.DownClicked += Button_DownClicked;
    }

    public void Dispose()
    {
      SafeDispose.Dispose(ref Button);
      SafeDispose.Dispose(ref Box);
      SafeDispose.Dispose(ref Text);
    }

    public void SetMinMax(int newMin, int newMax)
    {
      // Equal bounds are allowed and pin the value to a single number.
      if (newMin > newMax)
      {
        throw new Exception("Min must be <= max.");
      }

      Min = newMin;
      Max = newMax;

      // Assigning the value to itself runs the setter again, so the current value is clamped into
      // the new range and the text is updated.
      Value = Value;
    }

    public void SetVisible(bool visible)
    {
      Button.SetVisible(visible);
      Box.Visible = visible;
      Text.Visible = visible;
    }

    public void Update(GameTime gameTime)
    {
      Button.Update(gameTime);
    }

    private void Button_UpClicked(CUpDownButton sender)
    {
      Value++;
    }

    private void Button_DownClicked(CUpDownButton sender)
    {
      Value--;
    }
  }
}
