/*
 * Owns a 1x1 Color texture filled with one pixel whose bits are all set. It rewrites that pixel on
 * each FirstResumeFrame event from the platform's resume manager. Dispose unsubscribes from the
 * event before releasing the texture.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SolviZa.ScenarioFrameworkCore
{
	public class CPixelTexture : IDisposable
	{
		readonly CResumeManager ResumeManager;

		public Texture2D Texture;

		public CPixelTexture (IAppSystems appSystems)
		{
			Texture = new Texture2D (appSystems.GraphicsDevice, 1, 1, false, SurfaceFormat.Color);
			ResumeManager = appSystems.Platform.GetResumeManager ();
			// Subscribing before the first fill means every resume after construction refills the
			// texture.
			ResumeManager.FirstResumeFrame += FirstResumeFrame;
			CreateTexture ();
		}

		#region IDisposable implementation

		public void Dispose ()
		{
			ResumeManager.FirstResumeFrame -= FirstResumeFrame;
			SafeDispose.Dispose (ref Texture);
		}

		#endregion

		public void FirstResumeFrame(CResumeManager mgr)
		{
			CreateTexture ();
		}

		void CreateTexture()
		{
			uint[] data = new uint[] { 0xffffffff };
			// Element count is Width*Height, which is 1 here, matching the one-entry array.
			Texture.SetData (data, 0, Texture.Width * Texture.Height);
		}
	}

}
