/*
 * Checks the scenario framework's parts one at a time on the Android platform: the resume
 * manager's frame event, simple dialog buttons, one-asset-per-call loading, layered drawing, text
 * wrapping, MP3 replay and animation stepping. Most tests start a CGameHarness so that a graphics
 * device and the content folder exist, build the part by hand on the active scenario, and dispose
 * it before the harness deletes its temporary HOME. The assembly attribute turns off parallel runs
 * for all test collections, since the harness sets process-wide state: HOME, the current directory
 * and the static Game.Activity.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SolviZa.LemonCore;
using SolviZa.ScenarioFrameworkAndroid;
using SolviZa.ScenarioFrameworkCore;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SolviZa.Tests
{
	public class FrameworkTests
	{
		[Fact]
		public void ResumeManagerRaisesFirstResumeFrameOncePerResume()
		{
			CResumeManager resumeManager = new CAndroidPlatform().GetResumeManager();
			int frames = 0;
			resumeManager.FirstResumeFrame += m => frames++;

			// An update before any suspend or resume raises nothing.
			resumeManager.Update(new GameTime());
			Assert.Equal(0, frames);
			resumeManager.InvokeSuspend();
			// Resuming alone raises no event; the first Update after it must raise it.
			resumeManager.InvokeResume();
			Assert.Equal(0, frames);
			resumeManager.Update(new GameTime());
			// A second Update after the same resume adds nothing, so the count stays at 1.
			resumeManager.Update(new GameTime());
			Assert.Equal(1, frames);
			// A resume with no suspend before it still counts as a new resume and raises the event
			// on the next Update.
			resumeManager.InvokeResume();
			resumeManager.Update(new GameTime());
			Assert.Equal(2, frames);
		}

		[Theory]
		[InlineData(TDialogStyle.Ok, "OK", null)]
		[InlineData(TDialogStyle.OkCancel, "OK", "Cancel")]
		[InlineData(TDialogStyle.YesNo, "Yes", "No")]
		[InlineData(TDialogStyle.SaveDiscard, "Save", "Discard")]
		public void SimpleDialogButtonsConfirmOrCancel(TDialogStyle style, string positive, string negative)
		{
			// Game.Activity is static, so each case sets a fresh one before any dialog is shown.
			Game.Activity = new AndroidGameActivity();
			CDialogBase dialog = new CAndroidPlatform().ShowSimpleDialog("Title", "Message", style);
			AlertDialog shown = AlertDialog.Latest;
			Assert.Equal(positive, shown.PositiveText);
			Assert.Equal(negative, shown.NegativeText);
			Assert.Equal(TDialogState.Open, dialog.State);

			// Not cancelable: Back leaves the dialog open.
			shown.Cancel();
			Assert.True(shown.IsShowing);
			shown.Click(DialogButtonType.Negative);
			// TDialogStyle.Ok has no negative button (NegativeText null), so clicking Negative
			// must leave the dialog Open; the other styles turn it Canceled.
			Assert.Equal(negative == null ? TDialogState.Open : TDialogState.Canceled, dialog.State);

			// A second dialog checks that Positive confirms, since the first may already be
			// closed.
			dialog = new CAndroidPlatform().ShowSimpleDialog("Title", "Message", style);
			AlertDialog.Latest.Click(DialogButtonType.Positive);
			Assert.Equal(TDialogState.Confirmed, dialog.State);
		}

		[Fact]
		public void AssetManagerLoadsOneAssetPerCallSkippingNullAndRepeatedIds()
		{
			using (CGameHarness harness = new CGameHarness().Start())
			{
				CAssetInfo texture = LemonCore.LoadingScenario.Textures.Background;
				CAssetInfo wav = LemonCore.Sports.SportsWavs.HighScoreCheer;
				CAssetInfo mp3 = LemonCore.Sports.SportsMp3s.EndGame;
				CAssetInfo font = LemonCore.FrontEndScenario.Fonts.Large;
				CAssetManager assets = new CAssetManager(harness.Game, "Content", "", new[] { texture, null, texture },
					"", new[] { wav }, "", new[] { mp3 }, "", new[] { font });
				// AssetCount counts every listed entry, including the null and the repeated
				// texture: 3 + 1 + 1 + 1 = 6, though only four distinct assets exist.
				Assert.Equal(6, assets.AssetCount);

				// Each probe says whether one asset can be read yet.
				Func<bool>[] loaded = {
					() => Loaded(() => assets.Textures[texture]), () => Loaded(() => assets.Wavs[wav]),
					() => Loaded(() => assets.Mp3s[mp3]), () => Loaded(() => assets.Fonts[font]) };
				// Call n must leave exactly the first n assets loaded, in the order textures,
				// wavs, mp3s, fonts, so the null and the second copy of the texture take no call
				// of their own.
				for (int call = 1; call <= 4; call++)
				{
					Assert.True(assets.LoadNext());
					Assert.Equal(Enumerable.Range(0, 4).Select(i => i < call), loaded.Select(l => l()));
				}
				// Once all four are in, LoadNext returns false and keeps returning false.
				Assert.False(assets.LoadNext());
				Assert.False(assets.LoadNext());
				// The Mp3s table holds a file path built from the content root, the Mp3s folder
				// and the asset's name.
				Assert.Equal("Content/Mp3s/EndGame.mp3", assets.Mp3s[mp3]);
				assets.Dispose();
			}
		}

		[Fact]
		public void DrawManagerDrawsEachLayerOverTheLayersBelowIt()
		{
			using (CGameHarness harness = new CGameHarness().Start())
			{
				CScenarioBase scenario = harness.ActiveScenario;
				GraphicsDevice device = harness.Game.GraphicsDevice;
				// Forty sprites 8 units apart in x on rising layers 1000 to 1039, with alternating
				// tints, so each one overlaps the next.
				CTextureDrawable[] sprites = Enumerable.Range(0, 40).Select(i => new CTextureDrawable(scenario, 1000 + i, new Vector2(8 * i, 0),
					LemonCore.FrontEndScenario.Textures.GraphBacking) { Tint = i % 2 == 0 ? Color.Blue : Color.Red }).ToArray();
				scenario.DrawManager.Draw(new GameTime());
				using (RenderTarget2D target = new RenderTarget2D(device, device.Viewport.Width, device.Viewport.Height))
				{
					device.SetRenderTarget(target);
					scenario.DrawManager.Draw(new GameTime());
					device.SetRenderTarget(null);
					// Each sprite starts 8 units right of the one below it, so the band it starts
					// shows its own tint.
					Color[] row = new Color[device.Viewport.Width];
					// Reads the single pixel row at y = 20 from the target.
					target.GetData(0, new Rectangle(0, 20, row.Length, 1), row, 0, row.Length);
					// Samples each sprite 4 units right of its left edge, mapped through the
					// camera matrix to pixels; the next sprite starts at +8, so the point shows
					// this sprite's tint only if no lower layer was drawn over it.
					Color[] bands = sprites.Select(sprite => row[(int)Vector2.Transform(sprite.Position + new Vector2(4, 0), scenario.DrawManager.CameraMatrix).X]).ToArray();
					// Red sprites must sample redder than blue and blue ones bluer, sprite by
					// sprite.
					Assert.Equal(sprites.Select(sprite => sprite.Tint == Color.Red), bands.Select(color => color.R > color.B));
				}
				foreach (CTextureDrawable sprite in sprites)
					sprite.Dispose();
			}
		}

		[Fact]
		public void WrapTextBreaksOnlyALineOverTheLimitAndDrawsEmptyText()
		{
			using (CGameHarness harness = new CGameHarness().Start())
			{
				CAssetInfo font = LemonCore.FrontEndScenario.Fonts.Small;
				CWrapTextDrawable text = new CWrapTextDrawable(harness.ActiveScenario, 0, Vector2.Zero, font, "");
				// Recalculating with empty text must not fail.
				text.Recalculate();

				// The limit is the width of "one two " with its trailing space, so "one two" fits
				// on a line and "one two three" does not.
				text.MaxWidthPx = (int)harness.ActiveScenario.AssetManager.Fonts[font].MeasureString("one two ").X;
				text.Text = "abcdefghijklmnopqrstuvwxyz one two three\nfour";
				text.Recalculate();
				// A word with no space stays whole on its own line, and the newline before "four"
				// is kept.
				Assert.Equal("abcdefghijklmnopqrstuvwxyz\none two\nthree\nfour", CGameHarness.Get<string>(text, "ShownText"));
				text.Dispose();
			}
		}

		[Fact]
		public void Mp3PlayedAgainReleasesThePlayerItReplaces()
		{
			// Only the harness's environment is needed, with no running game; Dispose still
			// deletes the temporary HOME.
			using (CGameHarness harness = new CGameHarness())
			{
				CAndroidMp3Sound sound = new CAndroidMp3Sound("Content/Mp3s/EndGame.mp3");
				sound.Play();
				Android.Media.MediaPlayer first = CGameHarness.Get<Android.Media.MediaPlayer>(sound, "MediaPlayer");
				sound.SetPause(true);
				sound.Play();
				// Pausing and playing again replaces the media player, and the player read before
				// must be left Released.
				Assert.Equal("Released", CGameHarness.Get<object>(first, "State").ToString());
				Assert.True(sound.IsPlaying());
				sound.Dispose();
			}
		}

		/// <summary>
		/// Turns the framework's "Asset not yet loaded!" exception into false; any other exception
		/// still fails the test.
		/// </summary>
		static bool Loaded(Func<object> read)
		{
			try
			{
				return read() != null;
			}
			catch (Exception ex) when (ex.Message.StartsWith("Asset not yet loaded!"))
			{
				return false;
			}
		}

		/// <summary>
		/// Starting at frame 1 of 3, each array is the frame after each of four draws: ForwardLoop
		/// wraps 2 to 0, BackwardLoop wraps 0 to 2, Bounce steps down to 0 then turns at each end,
		/// the To styles go to their end frame and stay there, and None stays at 1.
		/// </summary>
		[Theory]
		[InlineData(TAnimationStyle.ForwardLoop, new[] { 2, 0, 1, 2 })]
		[InlineData(TAnimationStyle.BackwardLoop, new[] { 0, 2, 1, 0 })]
		[InlineData(TAnimationStyle.ToLastFrame, new[] { 2, 2, 2, 2 })]
		[InlineData(TAnimationStyle.ToFirstFrame, new[] { 0, 0, 0, 0 })]
		[InlineData(TAnimationStyle.Bounce, new[] { 0, 1, 2, 1 })]
		[InlineData(TAnimationStyle.None, new[] { 1, 1, 1, 1 })]
		public void AnimatedDrawableStepsThroughItsFramesByStyle(TAnimationStyle style, int[] frames)
		{
			using (CGameHarness harness = new CGameHarness().Start())
			using (SpriteBatch spriteBatch = new SpriteBatch(harness.Game.GraphicsDevice))
			{
				CAnimatedDrawable drawable = new CAnimatedDrawable(harness.ActiveScenario, 0, Vector2.Zero, LemonCore.FrontEndScenario.Textures.Connecting);
				Assert.Equal(3, drawable.FrameCount);
				drawable.AnimationStyle = style;
				drawable.CurrentFrame = 1;
				// Each draw's elapsed time is exactly one FrameMs, so each Draw moves at most one
				// frame.
				GameTime frameTime = new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(drawable.FrameMs));

				spriteBatch.Begin();
				int[] shown = frames.Select(f => { drawable.Draw(spriteBatch, frameTime); return drawable.CurrentFrame; }).ToArray();
				spriteBatch.End();
				Assert.Equal(frames, shown);
				drawable.Dispose();
			}
		}
	}
}
