/*
 * Draws a fixed block of wrapped black help text over a background texture. The caller can move
 * the text, read its wrapped height, show or hide both parts together, and dispose them. The
 * constructor creates both drawables, sets the wrap width and recalculates the layout before
 * anything reads Height.
 */
using System;
using SolviZa.ScenarioFrameworkCore;
using Microsoft.Xna.Framework;

namespace SolviZa.LemonCore.FrontEndScenario
{
	class CTextBox : IDisposable
	{
		/// <summary>
		/// The background of the textbox.
		/// </summary>
		CTextureDrawable Mask;

		/// <summary>
		/// The text inside the textbox.
		/// </summary>
		CWrapTextDrawable Text;

		/// <summary>
		/// Moves only the text; the mask stays where the constructor put it, at the origin.
		/// </summary>
		public Vector2 TextPosition
		{
			get
			{
				return Text.Position;
			}

			set
			{
				Text.Position = value;
			}
		}

		/// <summary>
		/// Returns the measured height of the text as laid out after wrapping to the width given at
		/// construction. It depends on that width, not on the text's position.
		/// </summary>
		public float Height
		{
			get 
			{ 
				return Text.GetMeasuredTextHeight(); 
			}
		}

		public CTextBox(IScenarioSystems scenarioSystems, int zLayer, Vector2 topLeft, int width)
		{
			// The mask is one layer apart from the text (zLayer + 1) and placed at Vector2.Zero,
			// not at topLeft, so it does not follow the text's position.
			Mask = new CTextureDrawable(scenarioSystems, zLayer + 1, Vector2.Zero, Textures.TextMask);
			Text = new CWrapTextDrawable(scenarioSystems, zLayer, topLeft, Fonts.LongText, "Welcome to Clearwave Labs's MindZone Attention!" +
				"\n\nMindZone Attention helps you to develop your ability to focus and sustain your attention. The apps of Clearwave Labs are created to " +
				"help individuals explore the infinite possibilities of the human mind and to develop their full potential. Tap the red play button to " +
				"get started. " +
				"\n\nIn the Attention Game, the goal is to practice awareness and attention by tapping the football whenever it glows as fast as you can. " +
				"Points are based on how quickly you tap the football. You can pause the game at any time. Your progress is available for viewing on the " +
				"home screen by tapping the graph button." +
				"\n\nPlease consider upgrading to MindZone Football which requires the MindWave Mobile headset made by NeuroSky to analyze your brainwave activity. " +
				"Once you upgrade, the Open Awareness game will become available. Additionally, you will be able to play sets of three and five games. With the " +
				"MindWave Mobile headset, you win at MindZone Football when you are in the Open Awareness zone, maintaining a positive alert and attentive state. " +
				"The more successful you are at maintaining this mental state, the more the brain on the game screen will glow and the higher your score will be. " +
				"Your ability to increase your attention, as measured by MindZone Football's EEG feedback, will be graphed. To see more clearly the improvements " +
				"made in your ability to stay focused by practicing this mental state, you can play the Attention Game." +
				"\n\nTo modify the game options, tap Setup. From this screen, you can adjust the difficulty level and volume settings of the games. " +
				"Press Reset to clear all game data." +
				"\n\nPlease visit our website, and explore our other games. We appreciate your questions and feedback. You can contact us via email on " +
				"our website: www.clearwave.example. Thank you for your support!");

			Text.Tint = Color.Black;
			// Recalculate runs after MaxWidthPx is assigned so that the line breaks use the new
			// width.
			Text.MaxWidthPx = width;
			Text.Recalculate();
		}

		public void Dispose()
		{
			// Both fields are passed by ref so the helper can change the field itself, not just a
			// copy of the reference.
			SafeDispose.Dispose(ref Mask);
			SafeDispose.Dispose(ref Text);
		}

		public void SetVisible(bool visible)
		{
			// Mask and text are toggled together so that neither is left showing alone.
			Mask.Visible = visible;
			Text.Visible = visible;
		}
	}
}
