using System;

using Microsoft.Xna.Framework;

using SolviZa.EegCore;
using SolviZa.ScenarioFrameworkCore;


namespace SolviZa.LemonCore.Eeg
{
	/// <summary>
	/// Draws the headset brain as a stack of five sprites that move, fade and layer as one; the
	/// brain's tint, glow and error overlays follow the CEegBrain state on each Update.
	/// </summary>
	class CEegBrainSprite : ISprite, IDisposable
	{
		// CONSTANTS

		enum TZOffsets
		{
			/// <summary>
			/// Offsets from the base layer: the glow draws one layer under the brain, the colour
			/// key shares its layer, and both error overlays sit two above.
			/// </summary>
			BrainGlow = -1,
			Brain = 0,
			Gap = 1,
			Errors = 2
		}


		// FIELDS.

		private ISprite BrainSprite;
		private ISprite GlowSprite;
		private ISprite ColorKeySprite;
		private ISprite CheckDeviceSprite;
		private ISprite ExcessTensionSprite;
		private COpacityHelper GlowSpriteOpacityHelper;


		// PROPERTIES.

		public CEegBrain EegBrain
		{
			get
			{
				return _EegBrain;
			}
		}
		private CEegBrain _EegBrain;


		// -- ISprite Properties --

		public int ZLayer
		{
			get
			{
				return BrainSprite.ZLayer;
			}
			// Every child layer is derived from the brain's layer, so setting it moves the whole
			// stack and keeps the offsets intact.
			set
			{
				BrainSprite.ZLayer = value;
				GlowSprite.ZLayer = value + (int) TZOffsets.BrainGlow;
				ColorKeySprite.ZLayer = value + (int) TZOffsets.Brain;
				CheckDeviceSprite.ZLayer = value + (int) TZOffsets.Errors;
				ExcessTensionSprite.ZLayer = value + (int) TZOffsets.Errors;
			}
		}


		public bool Visible
		{
			get
			{
				return BrainSprite.Visible;
			}
			set
			{
				if (value == Visible)
					return;

				BrainSprite.Visible = value;
				// The glow is shown or hidden through its opacity helper rather than directly, so
				// it keeps its own fade state.
				GlowSpriteOpacityHelper.HardVisibility = value;  // hard visibility because the brain sprite already fades in/out.
				ColorKeySprite.Visible = value;

				// Error overlays copy Visible, so they must be refreshed after the brain's
				// visibility changes.
				RefreshErrorSpritesVisible ();
			}
		}


		public Vector2 Position
		{
			get
			{
				return BrainSprite.Position;
			}
			set
			{
				BrainSprite.Position = value;
				GlowSprite.Position = value;
				ColorKeySprite.Position = value;

				CheckDeviceSprite.Position = value;
				ExcessTensionSprite.Position = value;
			}
		}


		public Color Tint
		{
			get
			{
				// hard to say what would be appropriate (between Brain/Glow/Key/Errors
				// so just use the brain sprite.
				return BrainSprite.Tint;
			}
			set
			{
				// not supported.
			}
		}


		public float Opacity
		{
			get
			{
				return BrainSprite.Opacity;
			}
			set
			{
				BrainSprite.Opacity = value;
				// The glow's fade is capped at this opacity rather than overriding it, so fading
				// still works under an outer fade.
				GlowSpriteOpacityHelper.MaxOpacity = value;
				ColorKeySprite.Opacity = value;
				CheckDeviceSprite.Opacity = value;
				ExcessTensionSprite.Opacity = value;
			}
		}


		// read-only sprite opacities.

		public float Glow
		{
			get
			{
				return GlowSpriteOpacityHelper.Opacity;
			}
		}


		// CONSTRUCTOR.

		public CEegBrainSprite (IScenarioSystems scenarioSystems, int zLayer, Vector2 center, CEegBrain eegBrain_)
		{
			// store passed params.
			_EegBrain = eegBrain_;

			// load sprites.
			BrainSprite = CreateSprite (scenarioSystems, zLayer, TZOffsets.Brain, center, EegTextures.Brain);
			GlowSprite = CreateSprite (scenarioSystems, zLayer, TZOffsets.BrainGlow, center, EegTextures.BrainGlow);
			ColorKeySprite = CreateSprite (scenarioSystems, zLayer, TZOffsets.Brain, center, EegTextures.ColorBar);
			CheckDeviceSprite = CreateSprite (scenarioSystems, zLayer, TZOffsets.Errors, center, EegTextures.CheckDeviceBrain);
			ExcessTensionSprite = CreateSprite (scenarioSystems, zLayer, TZOffsets.Errors, center, EegTextures.ExcessTensionBrain);

			// make the opacity helper.
			GlowSpriteOpacityHelper = new COpacityHelper (GlowSprite, 250, 250, false);

			// init.
			BrainSprite.Tint = EegBrain.BrainColor;
			RefreshErrorSpritesVisible ();
		}


		// -- IDisposable Interace Methods --

		public void Dispose ()
		{
			// standard dispose pattern.
			SafeDispose.Dispose (ref BrainSprite);
			SafeDispose.Dispose (ref GlowSprite);
			SafeDispose.Dispose (ref ColorKeySprite);
			SafeDispose.Dispose (ref CheckDeviceSprite);
			SafeDispose.Dispose (ref ExcessTensionSprite);
		}


		// -- Public Methods --

		public void Update (GameTime gameTime)
		{
			// set the tint from our EEG brain.
			BrainSprite.Tint = EegBrain.BrainColor;
			RefreshErrorSpritesVisible ();

			// run the glow opacity helper, and set is from our EEG brain.
			GlowSpriteOpacityHelper.SoftVisibility = EegBrain.BrainGlowing;  // fades.
			GlowSpriteOpacityHelper.Update (gameTime);
		}


		public void Reset ()
		{
			// simply set the glow to invisible, without the fade effect.
			GlowSpriteOpacityHelper.SetSoftVisibilityWithoutFade (false);
		}


		// -- Helper Methods --

		private ISprite CreateSprite (IScenarioSystems scenarioSystems, int zLayer, TZOffsets offset, Vector2 center, CAssetInfo assetInfo)
		{
			// create the sprite at the zlayer offset.
			CTextureDrawable sprite = new CTextureDrawable (scenarioSystems, zLayer + (int) offset, center, assetInfo);
			sprite.Alignment = TImageAlignment.Center;
			return sprite;
		}


		// refreshes the visibility of the check devices sprite and the excess tension sprite, based on the EEG error state.
		private void RefreshErrorSpritesVisible ()
		{ 
			// An overlay is shown only while the whole sprite is visible; an unknown error value
			// throws rather than showing nothing.
			switch (EegBrain.EegError)
			{
				case TSimpleEegError.DeviceDisconnected:
				case TSimpleEegError.SignalPoor:
					CheckDeviceSprite.Visible = Visible;
					ExcessTensionSprite.Visible = false;
					break;

				case TSimpleEegError.MuscleClenching:
					CheckDeviceSprite.Visible = false;
					ExcessTensionSprite.Visible = Visible;
					break;

				case TSimpleEegError.None:
					CheckDeviceSprite.Visible = false;
					ExcessTensionSprite.Visible = false;
					break;

				default:
					throw new Exception ("Unexpected error type: " + EegBrain.EegError);
			}
		}
	}
}
