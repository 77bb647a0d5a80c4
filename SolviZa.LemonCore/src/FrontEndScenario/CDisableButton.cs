using Microsoft.Xna.Framework;

using SolviZa.ScenarioFrameworkCore;


namespace SolviZa.LemonCore.FrontEndScenario
{
	// same as the CImageButton, but can 'disable' button clicks via the 'Enabled' flag.
	class CDisableButton : CImageButton
	{
		// PROPERTIES.

		public bool Enabled
		{
			get
			{
				return _Enabled;
			}
			set
			{
				// The early return keeps the sprite frame untouched when the flag does not change.
				if (Enabled == value)
					return;

				_Enabled = value;
				// Frame 0 shows the normal face and frame 2 the disabled one, so the image asset
				// needs at least three frames.
				ImageSprite.CurrentFrame = value ? 0 : 2;  // frame 2 is the loading frame.
			}
		}
		private bool _Enabled = true;


		// CONSTRUCTOR.

		public CDisableButton (IScenarioSystems scenarioSystems, CTouchManager touchManager, int zBase, Vector2 center, CMultiframeTextureInfo imageInfo)
				: base (scenarioSystems, touchManager, zBase, center, imageInfo)
		{
		}


		// -- Touchable methods --

		protected override void HandleClicked ()
		{
			// While disabled, clicks are swallowed here before any click handler in the base class
			// runs.
			if (Enabled)
				base.HandleClicked ();
		}

		/// <summary>
		/// Press and move-out are gated the same way, so a disabled button never shows a pressed
		/// state.
		/// </summary>
		protected override void HandleMovedOut ()
		{
			if (Enabled)
				base.HandleMovedOut ();
		}

		protected override void HandlePressed ()
		{
			if (Enabled)
				base.HandlePressed ();
		}
	}
}
