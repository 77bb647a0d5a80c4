/*
 * Ties each drawable's lifetime to a CDrawManager: the constructor registers it and Dispose
 * unregisters it. Subclasses prepare their draw data in PreRender and emit it in Draw.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace SolviZa.ScenarioFrameworkCore
{
	public abstract class CDrawableBase : IDisposable
	{
		public int ZLayer
		{
			get { return _ZLayer; }
			set
			{
				// A changed layer is applied by removing and re-adding the drawable, so the
				// manager re-registers it under the new value. An unchanged value skips that work.
				if (value == _ZLayer)
					return;
				_ZLayer = value;
				DrawManager.RemoveDrawable (this);
				DrawManager.AddDrawable (this);
			}
		}

		private int _ZLayer;
		protected CDrawManager DrawManager;

		public CDrawableBase(CDrawManager drawManager_,int zLayer_)
		{
			DrawManager = drawManager_;
			_ZLayer = zLayer_;
			DrawManager.AddDrawable (this);
		}

		#region IDisposable implementation
		public virtual void Dispose()
		{
			DrawManager.RemoveDrawable (this);
		}
		#endregion

		public abstract void PreRender ();

		public abstract void Draw(SpriteBatch spriteBatch,GameTime gameTime);
	}

}
