/*
 * Shows the EEG connection status as tinted text centered on a backing box. Each Update maps the
 * connection manager's state to a message and colour, and when connected it also checks the
 * reader's signal error. The text is visible only when the backing is visible and Enabled is true.
 * Changing either SetVisible or Enabled therefore keeps the text hidden whenever the box is hidden
 * or the control is disabled.
 */
using System;
using SolviZa.EegCore;
using SolviZa.ScenarioFrameworkCore;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SolviZa.LemonCore.FrontEndScenario
{
	/// <summary>
	/// A text sprite that updates depending on the current connection state
	/// </summary>
	class CConnectionStatusText : IDisposable
	{
		CEegConnectionManager ConnectionManager;
		CImageTextDrawable Sprite;
		CTextureDrawable Backing;

		/// <summary>
		/// Reads the backing's current visibility, so enabling does not show the text while the box
		/// is hidden.
		/// </summary>
		public bool Enabled { get { return _Enabled; } set { _Enabled = value; Sprite.Visible = Backing.Visible && _Enabled; } }
		bool _Enabled = true;

		public CConnectionStatusText(IScenarioSystems scenarioSystems, CEegConnectionManager connectionManager_, Vector2 center, int zLayer)
		{
			ConnectionManager = connectionManager_;

			Backing = new CTextureDrawable(scenarioSystems, zLayer, center, Textures.ConnectionStatusBox);
			Backing.Alignment = TImageAlignment.Center;
			// One layer above the backing, so the text draws over the box.
			Sprite = new CImageTextDrawable(scenarioSystems, zLayer + 1, center, Fonts.Small, "");
			Sprite.Alignment = TImageAlignment.Center;
		}

		public void Dispose()
		{
			SafeDispose.Dispose(ref Sprite);
			SafeDispose.Dispose(ref Backing);
		}

		public void Update(GameTime gameTime)
		{
			string text;
			Color color;

			switch (ConnectionManager.State)
			{
				case TEegConnectionState.Connected:
					// Only an indeterminate signal counts as poor, and any other reader result is
					// reported as a good connection.
					TSimpleEegError readerError = SimpleEegErrorSystem.GetReaderError(ConnectionManager.EegReader);
					if (readerError == TSimpleEegError.IndeterminateSignal)
					{
						text = "Connection: Poor";
						color = Color.Red;
					}
					else
					{
						text = "Connection: Good";
						color = Color.Green;
					}
					break;
				case TEegConnectionState.Connecting:
				case TEegConnectionState.Handshaking:
					text = "Connecting...";
					color = Color.Black;
					break;
				case TEegConnectionState.Disconnected:
					text = "Disconnected.";
					color = Color.Black;
					break;
				case TEegConnectionState.Failed_Connecting:
					text = "Could not connect to device.";
					color = Color.Red;
					break;
				case TEegConnectionState.Failed_Searching:
					text = "Could not find a Bluetooth paired device.";
					color = Color.Red;
					break;
				// A state without a message here throws, so each new connection state needs its
				// own case.
				default:
					throw new Exception("Unexpected connection manager state: " + ConnectionManager.State.ToString());
			}

			Sprite.Text = text;
			Sprite.Tint = color;
		}

		public void SetVisible(bool visible)
		{
			Sprite.Visible = visible && _Enabled;
			Backing.Visible = visible;
		}
	}
}
