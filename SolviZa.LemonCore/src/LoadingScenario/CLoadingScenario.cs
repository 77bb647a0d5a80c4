using System;
using System.Collections.Generic;
using SolviZa.ScenarioFrameworkCore;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Linq;

namespace SolviZa.LemonCore.LoadingScenario
{
	/// <summary>
	/// Loads all asset managers one asset per frame, filling the bar as it goes, then switches to
	/// the front end.
	/// </summary>
	internal class CLoadingScenario : CLemonScenarioBase
	{
		private IEnumerator<CAssetManager> Enumerator;
		private CTextureDrawable Background;
		private CTextureDrawable LoadingBarOverlay;
		private CRectangleDrawable LoadingBar;
		private readonly int TotalAssetCount;
		private int LoadedAssetCount;
		private readonly float FinalBarWidth;
		private bool DrawHappened;

		public CLoadingScenario(ILemonAppSystems appSystems_,
								CAssetManager assetManager_,
								IEnumerable<CAssetManager> allAssetManagers)
			: base(TScenarioType.Loading, appSystems_, assetManager_)
		{
			// An empty list would leave the enumerator with no current manager.
			if (allAssetManagers.Count() == 0)
			{
				throw new Exception("No assets to load!");
			}

			foreach (CAssetManager assetManager in allAssetManagers)
			{
				// Don't count self assets:
				if (assetManager != AssetManager)
				{
					// The loading screen's own assets are excluded from the total, so they never
					// move the bar.
					TotalAssetCount += assetManager.AssetCount;
				}
			}

			// Enumerator points to first element by default:
			Enumerator = allAssetManagers.GetEnumerator();
			// MoveNext is needed before Current is valid; Update relies on Current being set.
			Enumerator.MoveNext();

			// Setup sprites:
			const int BackgroundZ = 0;
			Background = new CTextureDrawable(this,
											  BackgroundZ,
											  Vector2.Zero,
											  Textures.Background);

			const int BarZ = 1;
			const int FrontZ = 2;
			// Centred on the screen.
			Vector2 loadingBarPos = new Vector2(DrawManager.Width / 2, DrawManager.Height / 2);

			LoadingBarOverlay = new CTextureDrawable(this,
													 FrontZ,
													 loadingBarPos,
													 Textures.LoadingBarOverlay);
			LoadingBarOverlay.Alignment = TImageAlignment.Center;
			// The bar grows to the overlay's width; its width is fixed here.
			FinalBarWidth = LoadingBarOverlay.Width;

			Vector2 barPosition = LoadingBarOverlay.GetRelativePosition(TImageAlignment.MiddleLeft);
			LoadingBar = new CRectangleDrawable(this,
												BarZ,
												barPosition,
												1,
												(int)LoadingBarOverlay.Height);
			LoadingBar.Alignment = TImageAlignment.MiddleLeft;
			LoadingBar.Tint = Color.Blue;
		}

		public override void Dispose()
		{
			SafeDispose.Dispose(ref Background);
			SafeDispose.Dispose(ref LoadingBarOverlay);
			SafeDispose.Dispose(ref LoadingBar);
			base.Dispose();
		}

		public override void Update(GameTime gameTime)
		{
			// Loading only happens after a frame was drawn, so the bar progress is shown between
			// loads; each frame loads at most one asset.
			if (DrawHappened == true)
			{
				// Update only occurs after draw happens so the logo gets drawn
				DrawHappened = false;

				bool findNextObj = true;

				// Don't call LoadNext on the app contents manager:
				if (Enumerator.Current != AssetManager)
				{
					// If we can find the next obj and proceed normally,
					// we'll do so. Otherwise we will shift the enumerator
					// further and update again.
					findNextObj = !Enumerator.Current.LoadNext();

					if (findNextObj == false)
					{
						LoadedAssetCount++;
					}
				}

				// Alter Loading Bar fill length:
				float ratio = (float)LoadedAssetCount / this.TotalAssetCount;
				LoadingBar.Width = (int)(this.FinalBarWidth * ratio);

				// Find the next yield return with a non-null object or move to front-end:
				if (findNextObj && !Enumerator.MoveNext())
				{
					// We've finished loading everything, time to proceed to the game!
					InvokeRequestScenarioChange(true, TScenarioType.FrontEnd);
				}
			}
		}

		/// <summary>
		/// Left empty so the loading screen cannot be hidden.
		/// </summary>
		public override void SetVisible(bool visible)
		{
			// never visible, always drawn
		}
		
		public override void Draw(GameTime gameTime)
		{
			DrawHappened = true;
			base.Draw(gameTime);
		}
	}
}
