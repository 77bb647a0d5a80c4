/*
 * Draws a sprite-font string at a scale, positioned by the sprite's alignment against its measured
 * and scaled size.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SolviZa.ScenarioFrameworkCore
{
	public class CImageTextDrawable : CTextDrawableBase 
	{
		public float Scale { get { return _Scale; } set { _Scale = value; PositionDirty = true; } }
		
		private float _Scale = 1;
		Vector2 TextSize;

		public CImageTextDrawable(IScenarioSystems scenarioSystems,int zLayer_,Vector2 position_,CAssetInfo fontInfo,string text_)
			: base(scenarioSystems,zLayer_,position_,fontInfo,text_)
		{
		}

		public override void Recalculate()
		{
			// Work is skipped unless the position, alignment, scale, text or font has changed. The
			// base PreRender clears PositionDirty; TextDirty is cleared here.
			if (!PositionDirty && !TextDirty)
				return;
			// The unscaled measurement is multiplied by Scale, so text measuring 40x10 at scale 2
			// is aligned as 80x20.
			TextSize = Font.MeasureString (Text)*Scale;
			DrawPosition = CalculateDrawPosition (Position, TextSize, Alignment);
			TextDirty = false;
		}

		protected override void DrawSprite(SpriteBatch spriteBatch)
		{
			// A zero origin makes scaling grow the text from DrawPosition, which matches the
			// top-left corner computed in Recalculate.
			spriteBatch.DrawString(Font,Text,DrawPosition,DrawColor,0,Vector2.Zero,Scale,SpriteEffects.None,0);
		}
	}
}
