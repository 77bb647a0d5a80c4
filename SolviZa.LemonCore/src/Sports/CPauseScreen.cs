/*
 * Manages the in-game pause overlay: a corner pause or exit button and, once paused, a dimmed
 * full-screen backing with play, restart and home buttons. Button clicks go to handlers that
 * change the Paused flag, report a TPauseScreenAction to PauseScreenEvent subscribers and call
 * RefreshVisible. RefreshVisible works out every button's visibility from Use and Paused. Click
 * handlers are attached in the constructor and detached in Dispose before the buttons are
 * disposed.
 */
using System;
using Microsoft.Xna.Framework;
using SolviZa.ScenarioFrameworkCore;

namespace SolviZa.LemonCore.Sports
{
	class CPauseScreen : IDisposable
	{
		#region Events
		public delegate void PauseScreenDelegate(CPauseScreen sender, TPauseScreenAction action);
		/// <summary>
		/// Receives the Pause, Resume, Restart and Exit actions; nothing is raised when no handler
		/// is attached.
		/// </summary>
		public PauseScreenDelegate PauseScreenEvent;
		#endregion

		#region Private
		CImageButton PauseButton;
		CImageButton ExitButton;

		CRectangleDrawable Backing;
		CImageButton PlayButton;
		CImageButton RestartButton;
		CImageButton HomeButton;

		/// <summary>
		/// Together with Use, this flag decides everything RefreshVisible shows.
		/// </summary>
		bool Paused = false;
		/// <summary>
		/// Records whether handlers are attached, so a detach only runs after an attach.
		/// </summary>
		bool EventsRigged = false;
		#endregion

		public TPauseScreenUse Use 
		{
			get { return _Use; }
			// Setting Use refreshes visibility at once. For example, switching to ExitOnly hides
			// the pause button and the overlay and shows the exit button in the same corner.
			set
			{
				_Use = value;
				RefreshVisible();
			}
		}
		TPauseScreenUse _Use = TPauseScreenUse.PlayPause;

		public CPauseScreen(IScenarioSystems scenarioSystems, CTouchManager touchManager, int zBase)
		{
			PauseButton = new CImageButton(scenarioSystems, touchManager, (int)TZLayer.HudItem, SportsConstants.PauseButtonCenter, SportsTextures.PauseButton,
				SportsConstants.ButtonWidth, SportsConstants.ButtonHeight);
			// The pause and exit buttons share PauseButtonCenter, and RefreshVisible shows at most
			// one of them.
			ExitButton = new CImageButton(scenarioSystems, touchManager, (int)TZLayer.HudItem, SportsConstants.PauseButtonCenter, SportsTextures.HomeButton,
				SportsConstants.ButtonWidth, SportsConstants.ButtonHeight);

			var dm = scenarioSystems.DrawManager;
			// The backing covers the whole draw area in black at 75% opacity, one layer apart from
			// the three overlay buttons at zBase + 1.
			Backing = new CRectangleDrawable(scenarioSystems, zBase, Vector2.Zero, (int)dm.Width, (int)dm.Height);
			Backing.Tint = Color.Black;
			Backing.Opacity = 0.75f;

			PlayButton = new CImageButton(scenarioSystems, touchManager, zBase + 1, SportsConstants.PlayButtonCenter, SportsTextures.PlayButton,
				SportsConstants.ButtonWidth, SportsConstants.ButtonHeight);
			RestartButton = new CImageButton(scenarioSystems, touchManager, zBase + 1, SportsConstants.RestartButtonCenter, SportsTextures.RestartButton,
				SportsConstants.ButtonWidth, SportsConstants.ButtonHeight);
			HomeButton = new CImageButton(scenarioSystems, touchManager, zBase + 1, SportsConstants.HomeButtonCenter, SportsTextures.HomeButton, SportsConstants.ButtonWidth, SportsConstants.ButtonHeight);

			RefreshVisible();

			RigEvents(true);
		}

		public void Dispose()
		{
			RigEvents(false);

			SafeDispose.Dispose(ref PauseButton);
			SafeDispose.Dispose(ref ExitButton);
			SafeDispose.Dispose(ref Backing);
			SafeDispose.Dispose(ref PlayButton);
			SafeDispose.Dispose(ref RestartButton);
			SafeDispose.Dispose(ref HomeButton);
		}

		void RigEvents(bool add)
		{
			if (add)
			{
				PauseButton.Clicked += PauseButton_Clicked;
				// The exit button reuses the home handler, so both buttons report Exit.
				ExitButton.Clicked += HomeButton_Clicked;
				PlayButton.Clicked += PlayButton_Clicked;
				RestartButton.Clicked += RestartButton_Clicked;
				HomeButton.Clicked += HomeButton_Clicked;
			}
			else if (EventsRigged)
			{
				PauseButton.Clicked -= PauseButton_Clicked;
				ExitButton.Clicked -= HomeButton_Clicked;
				PlayButton.Clicked -= PlayButton_Clicked;
				RestartButton.Clicked -= RestartButton_Clicked;
				HomeButton.Clicked -= HomeButton_Clicked;
			}

			EventsRigged = add;
		}

		void RefreshVisible()
		{
			//If we are on pause button use state and we aren't paused, display it.
			PauseButton.SetVisible(Use == TPauseScreenUse.PlayPause && !Paused);
			ExitButton.SetVisible(Use == TPauseScreenUse.ExitOnly);

			//The rest else only display if we are on pause use and we are paused.
			var pausePagesActive = Use == TPauseScreenUse.PlayPause && Paused;
			Backing.Visible = pausePagesActive;
			PlayButton.SetVisible(pausePagesActive);
			RestartButton.SetVisible(pausePagesActive);
			HomeButton.SetVisible(pausePagesActive);
		}

		void PauseButton_Clicked(CButtonBase sender)
		{
			RaiseEvent(TPauseScreenAction.Pause);
			Paused = true;
			RefreshVisible();
		}

		void PlayButton_Clicked(CButtonBase sender)
		{
			Resume();
		}

		public void Resume()
		{
			// Public so the owner can resume without a click; it raises Resume whether or not the
			// screen was paused.
			RaiseEvent(TPauseScreenAction.Resume);
			Paused = false;
			RefreshVisible();
		}

		void RestartButton_Clicked(CButtonBase sender)
		{
			// Restart resumes first, so subscribers receive Resume and then Restart, and the
			// overlay is already hidden when Restart arrives.
			Resume();
			RaiseEvent(TPauseScreenAction.Restart);
		}

		void HomeButton_Clicked(CButtonBase sender)
		{
			RaiseEvent(TPauseScreenAction.Exit);
		}

		void RaiseEvent(TPauseScreenAction action)
		{
			if (PauseScreenEvent != null)
			{
				PauseScreenEvent(this, action);
			}
		}
	}
}
