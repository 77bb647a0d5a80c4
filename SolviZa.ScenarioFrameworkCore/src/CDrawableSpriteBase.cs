/*
 * Adds sprite state (visibility, anchor position, alignment, tint and opacity) on top of a managed
 * drawable. Position and alignment setters raise PositionDirty. PreRender calls the subclass's
 * Recalculate to turn that state into draw data, then clears the flag. Draw hands off to
 * DrawSprite. Two static helpers convert between an anchor point and the sprite's top-left corner.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace SolviZa.ScenarioFrameworkCore
{
	public abstract class CDrawableSpriteBase : CDrawableBase,ISprite
	{
		public bool Visible { get {return _Visible;}set {_Visible = value;}}
		public Vector2 Position { get{ return _Position; } set { _Position = value; PositionDirty = true; }}
		public TImageAlignment Alignment { get { return _Alignment; } set { _Alignment = value; PositionDirty = true; } }
		/// <summary>
		/// DrawColor caches the tint premultiplied by opacity, so drawing never recomputes it. For
		/// example, White at opacity 0.5 scales all four channels by half.
		/// </summary>
		public Color Tint { get { return _Tint; } set { _Tint = value; DrawColor = Tint * Opacity; } }
		public float Opacity { get { return _Opacity; } set { 
				// Out-of-range values are clamped before use, so 1.5 becomes 1 and -0.2 becomes 0.
				_Opacity = MathHelper.Clamp (value, 0, 1); DrawColor = Tint * Opacity; } }

		private bool _Visible = true;
		private Vector2 _Position;
		private TImageAlignment _Alignment;
		private Color _Tint = Color.White;
		private float _Opacity = 1;

		/// <summary>
		/// Starts true so the first visible PreRender always lets Recalculate compute draw data.
		/// </summary>
		protected bool PositionDirty = true;
		protected Color DrawColor = Color.White;

		public CDrawableSpriteBase(CDrawManager drawManager_, int zLayer_, Vector2 position_) : base(drawManager_,zLayer_)
		{
			// Assigned through the property so PositionDirty is raised as well.
			Position = position_;
		}

		public override void Draw(SpriteBatch spriteBatch,GameTime gameTime)
		{
			if (!Visible)
				return;
			DrawSprite (spriteBatch);
		}

		public override void PreRender()
		{
			// A hidden sprite skips Recalculate and keeps its dirty flag, so pending changes are
			// applied once it is shown again.
			if (!Visible)
				return;
			Recalculate ();
			PositionDirty = false;
		}

		public abstract void Recalculate();

		protected abstract void DrawSprite (SpriteBatch spriteBatch);

		/// <summary>
		/// Alignment names which point of the box the position marks, and this returns the top-left
		/// corner. For example, BottomCenter with position (100,50) and size (20,10) gives (90,40).
		/// An alignment outside the nine handled cases throws.
		/// </summary>
		protected static Vector2 CalculateDrawPosition(Vector2 position, Vector2 size, TImageAlignment alignment)
		{
			switch (alignment) {
			case TImageAlignment.BottomLeft:
				return new Vector2 (position.X, position.Y - size.Y);
			case TImageAlignment.BottomCenter:
				return new Vector2 (position.X - size.X / 2, position.Y - size.Y);
			case TImageAlignment.BottomRight:
				return new Vector2 (position.X - size.X, position.Y - size.Y);
			case TImageAlignment.MiddleLeft:
				return new Vector2 (position.X,position.Y - size.Y / 2);
			case TImageAlignment.Center:
				return new Vector2 (position.X - size.X / 2,position.Y - size.Y / 2);
			case TImageAlignment.MiddleRight:
				return new Vector2 (position.X - size.X, position.Y - size.Y / 2);
			case TImageAlignment.TopLeft:
				return position;
			case TImageAlignment.TopCenter:
				return new Vector2 (position.X - size.X / 2, position.Y);
			case TImageAlignment.TopRight:
				return new Vector2 (position.X - size.X, position.Y);
			default:
				throw new Exception ("Unexpected image alignment:" + alignment);
			}
		}

		/// <summary>
		/// First finds the top-left corner from the pin point and pin alignment, then returns the
		/// point named by relativeAlignment on the same box. For example, pin (100,50) TopLeft,
		/// size (20,10) and Center gives (110,55).
		/// </summary>
		public static Vector2 GetRelativePosition(Vector2 pinPosition,TImageAlignment pinAlignment,Vector2 size,TImageAlignment relativeAlignment)
		{
			Vector2 drawPosition = CalculateDrawPosition (pinPosition, size, pinAlignment);
			switch (relativeAlignment) {
			case TImageAlignment.BottomLeft:
				return new Vector2 (drawPosition.X,drawPosition.Y + size.Y);
			case TImageAlignment.BottomCenter:
				return new Vector2 (drawPosition.X + size.X / 2,drawPosition.Y + size.Y);
			case TImageAlignment.BottomRight:
				return new Vector2 (drawPosition.X + size.X,drawPosition.Y + size.Y);
			case TImageAlignment.MiddleLeft:
				return new Vector2 (drawPosition.X,drawPosition.Y + size.Y / 2);
			case TImageAlignment.Center:
				return new Vector2 (drawPosition.X + size.X / 2,drawPosition.Y + size.Y / 2);
			case TImageAlignment.MiddleRight:
				return new Vector2 (drawPosition.X + size.X,drawPosition.Y + size.Y / 2);
			case TImageAlignment.TopLeft:
				return drawPosition;
			case TImageAlignment.TopCenter:
				return new Vector2 (drawPosition.X + size.X / 2,drawPosition.Y);
			case TImageAlignment.TopRight:
				return new Vector2 (drawPosition.X + size.X,drawPosition.Y);
			default:
				throw new Exception ("Unexpected image alignment:" + relativeAlignment);
			}
		}
	}

}
