/*
 * Draws a straight line by stretching and rotating a one-pixel texture from Head toward Tail. The
 * geometry is rebuilt in PreRender only when Head, Tail or Width changed.
 */
using Microsoft.Xna.Framework;
using System;
using Microsoft.Xna.Framework.Graphics;

namespace SolviZa.ScenarioFrameworkCore
{
	public class CLineDrawable : CDrawableBase
	{
		public Vector2 Head { get { return _Head; } set { if (_Head == value) return; _Head = value; Dirty = true; }}
		public Vector2 Tail { get { return _Tail; } set { if (_Tail == value) return; _Tail = value; Dirty = true; }}
		public int Width {
			get { return _Width; } 
			set {
				if (_Width == value)
					return;
				// Width becomes the rectangle height, so zero or negative values are rejected with
				// an exception.
				if (value <= 0)
					throw new Exception ("Invalid line width: "+value);
				_Width = value;
				Dirty = true;
			}
		}

		int _Width = 1;
		Rectangle DrawRect;
		float Rotation;

		public Color Color = Color.White;
		public bool Visible = true;

		Vector2 _Head;
		Vector2 _Tail;
		bool Dirty = true;

		/// <summary>
		/// Owned by this line and released in Dispose before the drawable unregisters from the
		/// manager.
		/// </summary>
		CPixelTexture Pixel;

		public CLineDrawable (IScenarioSystems scenarioSystems , int zLayer_) : base(scenarioSystems.DrawManager,zLayer_)
		{
			Pixel = new CPixelTexture (scenarioSystems.AppSystems);
		}

		#region IDisposable implementation

		public override void Dispose ()
		{
			SafeDispose.Dispose (ref Pixel);
			base.Dispose ();
		}

		#endregion

		public override void Draw (SpriteBatch spriteBatch, GameTime gameTime)
		{
			if (!Visible)
				return;
			spriteBatch.Draw (Pixel.Texture, DrawRect, null, Color, Rotation, Vector2.Zero, SpriteEffects.None, 0.0f);
		}

		public override void PreRender ()
		{
			// Hidden lines keep Dirty set, so the geometry is rebuilt once they are visible again.
			if (!Visible || !Dirty)
				return;
			Vector2 delta = Tail - Head;
			// The rectangle runs along +X from Head and is rotated about its top-left corner by
			// this angle. For example, Head (0,0) and Tail (0,10) give π/2 and length 10.
			Rotation = (float)Math.Atan2 (delta.Y,delta.X);
			// Clamped to at least 1 so a zero-length line still produces a one-pixel rectangle.
			float length = Math.Max (delta.Length (), 1);
			DrawRect = new Rectangle ((int)Head.X, (int)Head.Y, (int)length, Width);
			Dirty = false;
		}
	}

}
