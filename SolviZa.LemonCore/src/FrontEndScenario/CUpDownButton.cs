using System;
using SolviZa.ScenarioFrameworkCore;
using Microsoft.Xna.Framework;

namespace SolviZa.LemonCore.FrontEndScenario
{
	/// <summary>
	/// An up/down button can be pressed to increment or decrement some value.
	/// </summary>
	class CUpDownButton : IDisposable
	{
		/// <summary>
		/// What the button is doing now.
		/// </summary>
		enum TState
		{
			Released,
			TopPressed,
			BottomPressed,
		}

		#region Overridable Constants

		// Milliseconds between which we fire events while the button is depressed.
		private const int RepeatMs = Constants.UpDownRepeatMs;

		#endregion

		/// <summary>
		/// Old sprite for drawing.
		/// </summary>
		CMultiframeDrawable Sprite;

		/// <summary>
		/// Top area for tap control.
		/// </summary>
		CTouchEventArea Top;

		/// <summary>
		/// Bottom area for tap control.
		/// </summary>
		CTouchEventArea Bottom;

		/// <summary>
		/// Amount of time since we invoked up or down event with the button
		/// held down.  Do not advance while button is released or while
		/// button is held down and we are waiting for repeat controls.
		/// </summary>
		TimeSpan TimeSinceLastEvent;

		/// <summary>
		/// The state of this button asking for control presses.
		/// </summary>
		TState State;

		/// <summary>
		/// The number of events we have sent since the button was pressed.
		/// </summary>
		int EventCount;

		/// <summary>
		/// Raised when the up button is pushed.
		/// </summary>
		public SimpleDelegate<CUpDownButton> UpClicked;

		/// <summary>
		/// Raised when the down button is pushed.
		/// </summary>
		public SimpleDelegate<CUpDownButton> DownClicked;

		/// <summary>
		/// User wants a new button.  Note, textureinfo is assumed to have "Finalized" properties.
		/// </summary>
		/// <param name="topLeft">The draw position.</param>
		/// <param name="zLayer">The depth.</param>
		/// <param name="textureInfo">The texture to use.</param>
		public CUpDownButton(IScenarioSystems scenarioSystems, CTouchManager touchManager,
			Vector2 topLeft, int zLayer, CMultiframeTextureInfo textureInfo)
		{
			// Top and bottom halves split the sprite height with integer division, so for an odd
			// height (e.g. 61) each half is 30 and the bottom pixel row belongs to neither.
			Sprite = new CMultiframeDrawable(scenarioSystems, zLayer, topLeft, textureInfo);

			int yDivider = (int)(Sprite.Height / 2);

			Rectangle topBorders = new Rectangle((int)topLeft.X, (int)topLeft.Y, (int)Sprite.Width, yDivider);
			Top = new CTouchEventArea(touchManager, topBorders);
			Top.Pressed += Top_Pressed;
			Top.MovedOut += Top_MovedOut;
			Top.Clicked += Top_Clicked;

			Vector2 bottom = Sprite.GetRelativePosition(TImageAlignment.MiddleLeft);
			Rectangle bottomBorders = new Rectangle((int)bottom.X, (int)bottom.Y, (int)Sprite.Width, yDivider);
			Bottom = new CTouchEventArea(touchManager, bottomBorders);
			Bottom.Pressed += Bottom_Pressed;
			Bottom.MovedOut += Bottom_MovedOut;
			Bottom.Clicked += Bottom_Clicked;
		}

		public void Dispose()
		{
			SafeDispose.Dispose(ref Sprite);
			SafeDispose.Dispose(ref Top);
			SafeDispose.Dispose(ref Bottom);
		}

		/// <summary>
		/// While a half is held, the first event fires after UpDownFirstRepeatMs and then repeats
		/// every RepeatMs; both are 500 ms, so holding for 1600 ms fires at 500, 1000 and 1500 ms.
		/// </summary>
		public void Update(GameTime gameTime)
		{
			if (State != TState.Released)
			{
				// Time accumulates only while pressed; Press resets it, so a new press always
				// waits the full delay.
				TimeSinceLastEvent += gameTime.ElapsedGameTime;
				if ((EventCount == 0 && TimeSinceLastEvent.TotalMilliseconds >= Constants.UpDownFirstRepeatMs) || 
					(EventCount > 0 && TimeSinceLastEvent.TotalMilliseconds >= RepeatMs))
				{
					if (State == TState.TopPressed)
					{
						InvokeUp();
					}
					else
					{
						InvokeDown();
					}
				}
			}

		}

		public void SetVisible(bool visible)
		{
			Sprite.Visible = visible;
			Top.Enabled = visible;
			Bottom.Enabled = visible;
		}

		/// <summary>
		/// Top button has been pressed.
		/// </summary>
		/// <param name="sender"></param>
		void Top_Pressed(CTouchEventArea sender)
		{
			// Frame 0 is drawn when released, 1 while the top is pressed, 2 while the bottom is
			// pressed.
			Sprite.CurrentFrame = 1;
			Press(true);
		}

		void Top_MovedOut(CTouchEventArea sender)
		{
			Release();
		}

		/// <summary>
		/// Releasing after repeats already fired sends nothing more, so a hold never produces an
		/// extra step on lift.
		/// </summary>
		void Top_Clicked(CTouchEventArea sender)
		{
			//Do not invoke event if some events have already been sent i.e. the button has been
			//held down for some amount of time.
			if (EventCount == 0)
			{
				InvokeUp();
			}

			// Release clears EventCount, so the next tap counts as a fresh single click.
			Release();
		}

		/// <summary>
		/// Bottom button has been pressed.
		/// </summary>
		/// <param name="sender"></param>
		void Bottom_Pressed(CTouchEventArea sender)
		{
			Sprite.CurrentFrame = 2;
			Press(false);
		}

		void Bottom_MovedOut(CTouchEventArea sender)
		{
			Release();
		}

		void Bottom_Clicked(CTouchEventArea sender)
		{
			//Do not invoke event if some events have already been sent i.e. the button has been
			//held down for some amount of time.

			if (EventCount == 0)
			{
				InvokeDown();
			}

			Release();
		}

		void Release()
		{
			State = TState.Released;
			Sprite.CurrentFrame = 0;
			EventCount = 0;
		}

		void InvokeUp()
		{
			if (UpClicked != null)
			{
				UpClicked(this);
			}
			// Resetting here restarts the repeat delay from this event rather than from the press.
			TimeSinceLastEvent = TimeSpan.Zero;

			EventCount++;
		}

		void InvokeDown()
		{
			if (DownClicked != null)
			{
				DownClicked(this);
			}
			TimeSinceLastEvent = TimeSpan.Zero;

			EventCount++;
		}

		void Press(bool top)
		{
			EventCount = 0;
			TimeSinceLastEvent = TimeSpan.Zero;
			State = top ? TState.TopPressed : TState.BottomPressed;
		}
	}
}
