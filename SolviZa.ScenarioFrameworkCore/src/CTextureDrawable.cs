/*
 * Draws a texture from the asset manager into a rectangle sized by Width and Height and placed by
 * the sprite's alignment.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SolviZa.ScenarioFrameworkCore
{
	public class CTextureDrawable : CDrawableSpriteBase 
	{
		public Texture2D Texture { get { return _Texture;}}
		public float Width { get{ return _Width; } set { _Width = value; PositionDirty = true; }}
		public float Height { get{ return _Height; } set { _Height = value; PositionDirty = true; }}

		protected Rectangle DrawRect;

		private Texture2D _Texture;
		private float _Width;
		private float _Height;

		public CTextureDrawable(IScenarioSystems scenarioSystems,int zLayer_,Vector2 position_,CAssetInfo textureInfo)
			: base(scenarioSystems.DrawManager,zLayer_,position_)
		{
			_Texture = scenarioSystems.AssetManager.Textures [textureInfo];
			PositionDirty = true;
			// Starts at the texture's own pixel size.
			ResetScale ();
		}

		/// <summary>
		/// Restores Width and Height to the texture's pixel dimensions and raises PositionDirty
		/// through the setters.
		/// </summary>
		public virtual void ResetScale()
		{
			Width = Texture.Width;
			Height = Texture.Height;
		}

		public override void Recalculate()
		{
			if (!PositionDirty)
				return;
			Vector2 size = new Vector2 (Width, Height);
			Vector2 drawPosition = CalculateDrawPosition (Position, size, Alignment);
			// Position and size are cast to int, truncating toward zero, so a width of 10.7 draws
			// 10 pixels wide.
			DrawRect = new Rectangle ((int)drawPosition.X,(int)drawPosition.Y,(int)Width,(int)Height);
		}

		protected override void DrawSprite(SpriteBatch spriteBatch)
		{
			spriteBatch.Draw (Texture, DrawRect, null, DrawColor);
		}

		/// <summary>
		/// Resolves a point on this texture's current box. For example, Center on a 20x10 texture
		/// at TopLeft (100,50) gives (110,55).
		/// </summary>
		public Vector2 GetRelativePosition(TImageAlignment relativeAlignment)
		{
			Vector2 size = new Vector2 (Width, Height);
			return GetRelativePosition (Position, Alignment, size, relativeAlignment);
		}
	}
}
