/*
 * Wraps a CTextBox in a fixed rectangle so the player can drag its text vertically with one
 * finger, with flick momentum that decays over time. The touch handlers on the shared
 * CTouchManager only record state: Pressed claims one touch that lands inside the bounds, Moved
 * stores that touch's latest position, and Released frees it. Update turns the stored position
 * into a speed in units per millisecond, moves the text, clamps it to the bounds and damps the
 * speed. Dispose must run to unhook the touch handlers.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SolviZa.ScenarioFrameworkCore;

namespace SolviZa.LemonCore.FrontEndScenario
{
	class CScrollingTextBox : IDisposable
	{
		private CTextBox TextBox;
		private CTextureDrawable Arrow;
		/// <summary>
		/// Shared with other users and not owned here: Dispose only unsubscribes from it and does
		/// not dispose it.
		/// </summary>
		private CTouchManager TouchManager;

		public CScrollingTextBox(IScenarioSystems scenarioSystems, CTouchManager touchManager_, int zLayer, Vector2 topLeft, int width, int height)
		{
			TouchManager = touchManager_;
			TextBox = new CTextBox(scenarioSystems, zLayer, topLeft, width);
			// Only the width goes to the text box, so the text can be taller than these bounds;
			// Update's clamps keep it scrolling inside them.
			Bounds = new Rectangle((int)topLeft.X, (int)topLeft.Y, width, height);
			// Right edge at mid-height; with MiddleRight alignment the arrow sits just inside the
			// box's right edge, two layers above the text.
			var arrowPos = topLeft + new Vector2(width, height / 2f);
			Arrow = new CTextureDrawable(scenarioSystems, zLayer + 2, arrowPos, Textures.Arrow);
			Arrow.Alignment = TImageAlignment.MiddleRight;
			RigEvents(true);
		}

		public void Dispose()
		{
			RigEvents(false);
			SafeDispose.Dispose(ref TextBox);
			SafeDispose.Dispose(ref Arrow);
		}

		/// <summary>
		/// Removal is skipped when nothing is attached, so a repeated Dispose does not try to
		/// unhook again.
		/// </summary>
		private void RigEvents(bool add)
		{
			if (add)
			{
				TouchManager.Moved += new CTouchManager.Event(TouchManager_Moved);
				TouchManager.Pressed += new CTouchManager.Event(TouchManager_Pressed);
				TouchManager.Released += new CTouchManager.Event(TouchManager_Released);
			}
			else if (EventsRigged)
			{
				TouchManager.Moved -= new CTouchManager.Event(TouchManager_Moved);
				TouchManager.Pressed -= new CTouchManager.Event(TouchManager_Pressed);
				TouchManager.Released -= new CTouchManager.Event(TouchManager_Released);
			}

			EventsRigged = add;
		}

		public void SetVisible(bool visible)
		{
			Enabled = visible;
			TextBox.SetVisible(visible);
			Arrow.Visible = visible;
			// Hiding drops the held touch, so a release that arrives while hidden cannot leave the
			// box locked to a stale finger.
			if (!visible)
				PressedId = -1;
		}

		public void Update(GameTime gameTime)
		{
			// Vector2.Zero means no pending move, so a move reported exactly at the origin is
			// ignored.
			if (NewTouchPos != Vector2.Zero)
			{
				// Speed is the finger's Y change since the last recorded position, divided by the
				// time since then. Example: Y from 300 to 260 over 20 ms gives MoveSpeed -2,
				// moving the text up 2 units per ms.
				var timeElapsed = gameTime.TotalGameTime - PressedTime;
				// With zero elapsed time the pending position is kept for a later frame, which
				// avoids dividing by zero.
				if (timeElapsed.TotalMilliseconds > 0)
				{
					var newMoveSpeed = NewTouchPos.Y - PressedFingerPos.Y;
					MoveSpeed = newMoveSpeed / (float)timeElapsed.TotalMilliseconds;
					LastUpdateTime = gameTime.TotalGameTime;
					UpdateTouchPosition(NewTouchPos);
					NewTouchPos = Vector2.Zero;
				}
			}

			if (Math.Abs(MoveSpeed) > 0.001)
			{
				var amount = MoveSpeed * gameTime.ElapsedGameTime.TotalMilliseconds;
				var newY = TextBox.TextPosition.Y + (float)amount;

				//Prevent moving off the display.
				if (newY >= Bounds.Top)
				{
					newY = Bounds.Top;
					MoveSpeed = 0;
				}
				// Checked after the top clamp, so text shorter than the box ends aligned to the
				// box's bottom edge.
				if (newY + TextBox.Height <= Bounds.Bottom)
				{
					newY = Bounds.Bottom - TextBox.Height;
					MoveSpeed = 0;
				}

				TextBox.TextPosition = new Vector2(TextBox.TextPosition.X, newY);

				// At a 16 ms frame the drop-off is 0.0025 × 16 = 0.04, so speed keeps 96%; frames
				// of 400 ms or more stop it outright, and any speed below MinMoveSpeed is then
				// zeroed.
				var dropOffPercent = (float)Math.Min(MoveDropOffRatePerMillisecond * gameTime.ElapsedGameTime.TotalMilliseconds, 1);
				MoveSpeed *= 1 - dropOffPercent;

				//Clear speed remainder
				if (Math.Abs(MoveSpeed) < MinMoveSpeed)
					MoveSpeed = 0;
			}

			// Stamped every frame, because a press or move uses this time as the start of its
			// speed measurement.
			LastUpdateTime = gameTime.TotalGameTime;
		}

		/// <summary>
		/// Jumps the text back to the top; a running fling keeps its speed.
		/// </summary>
		public void Reset()
		{
			TextBox.TextPosition = new Vector2(TextBox.TextPosition.X, Bounds.Top);
		}

		void TouchManager_Pressed(CTouchManager sender, int touchId, Vector2 position)
		{
			if (!Enabled)
				return;
			// Only one finger is tracked; further touches are ignored until it is released.
			if (PressedId != -1)
				return;
			if (CheckCollision(position))
			{
				PressedId = touchId;
				UpdateTouchPosition(position);
				// Touching the text stops any running fling.
				MoveSpeed = 0;
			}
		}

		private void TouchManager_Moved(CTouchManager sender, int touchId, Vector2 position)
		{
			if (touchId != PressedId)
				return;
			NewTouchPos = position;
		}

		private void UpdateTouchPosition(Vector2 position)
		{
			PressedFingerPos = position;
			// The handler receives no time, so the press time is the previous frame's time.
			PressedTime = LastUpdateTime;
		}

		void TouchManager_Released(CTouchManager sender, int touchId, Vector2 position)
		{
			if (touchId == PressedId)
				PressedId = -1;
		}

		private bool CheckCollision(Vector2 position)
		{
			// The touch point becomes a 1×1 rectangle, truncated to whole units, for the bounds
			// test.
			var pressedRectangle = new Rectangle((int)position.X, (int)position.Y, 1, 1);
			return Bounds.Intersects(pressedRectangle);
		}

		private const double MoveDropOffRatePerMillisecond = 0.0025;
		private const double MinMoveSpeed = 0.1;

		private Rectangle Bounds;

		/// <summary>
		/// -1 means no touch is held.
		/// </summary>
		private int PressedId = -1;
		private Vector2 PressedFingerPos;
		private TimeSpan PressedTime;
		private Vector2 NewTouchPos;
		private TimeSpan LastUpdateTime;
		private float MoveSpeed;

		private bool EventsRigged;
		private bool Enabled = true;
	}
}
