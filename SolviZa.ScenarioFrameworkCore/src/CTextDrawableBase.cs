/*
 * Base for text sprites: holds the font and string and raises TextDirty when either changes, so
 * subclasses can re-measure in Recalculate.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SolviZa.ScenarioFrameworkCore
{
	public abstract class CTextDrawableBase : CDrawableSpriteBase 
	{
		public SpriteFont Font { get { return _Font; } set { if (Font == value) return; _Font = value; TextDirty = true; } }
		/// <summary>
		/// Assigning an equal string returns early, leaving TextDirty untouched.
		/// </summary>
		public virtual string Text { get { return _Text; } set { if (_Text == value)return; _Text = value; TextDirty = true;} }

		protected Vector2 DrawPosition;
		protected bool TextDirty = true;

		private SpriteFont _Font;
		private string _Text;

		public CTextDrawableBase(IScenarioSystems scenarioSystems,int zLayer_,Vector2 position_, CAssetInfo fontInfo,string text_)
			: base(scenarioSystems.DrawManager,zLayer_,position_)
		{
			// The font is taken from the asset manager's Fonts table, keyed by the given asset
			// info.
			Font = scenarioSystems.AssetManager.Fonts[fontInfo];
			Text = text_;
		}
	}
}
