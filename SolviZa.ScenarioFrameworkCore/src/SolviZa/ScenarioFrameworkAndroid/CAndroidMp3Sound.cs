/*
 * Plays an MP3 from the app's assets through an Android MediaPlayer. Each Play that is not already
 * playing builds a new player, and Stop stops and disposes it. Looping and volume are stored, so
 * they apply to the current player if there is one and to the next one created.
 */
using System;
using Android.Media;
using SolviZa.ScenarioFrameworkCore;
using Microsoft.Xna.Framework;

namespace SolviZa.ScenarioFrameworkAndroid
{
	public class CAndroidMp3Sound : IMusic
	{
		readonly string FilePath;

		MediaPlayer MediaPlayer;
		bool Looping = false;

		float VolumePercent = 1;

		public CAndroidMp3Sound (string filePath_)
		{
			FilePath = filePath_;
		}

		public void Dispose ()
		{
			Stop();
		}

		public bool IsPlaying()
		{
			return MediaPlayer != null && MediaPlayer.IsPlaying;
		}

		public void Play (float volumePercent_ = 1)
		{
			SetVolume (volumePercent_);
			// While the track is already playing, a call only changes its volume.
			if (IsPlaying ())
				return;
			// Releases any leftover player that is no longer playing, such as one that has
			// finished, before a new one is built.
			Stop();
			var assetFileDescriptor = Game.Activity.Assets.OpenFd(FilePath);
			MediaPlayer = new MediaPlayer();
			MediaPlayer.SetAudioStreamType(Android.Media.Stream.Music);
			MediaPlayer.SetDataSource(assetFileDescriptor.FileDescriptor, assetFileDescriptor.StartOffset, assetFileDescriptor.Length);
			// The descriptor is closed once SetDataSource has taken the file data.
			assetFileDescriptor.Close();
			MediaPlayer.Looping = Looping;
			VolumePercent = volumePercent_;
			SetVolume(volumePercent_);
			// Prepare runs synchronously, so Start follows only after the player has loaded the
			// source.
			MediaPlayer.Prepare();
			MediaPlayer.Start();
		}

		public void Stop ()
		{
			if (MediaPlayer == null)
				return;
			MediaPlayer.Stop ();
			SafeDispose.Dispose (ref MediaPlayer);
		}
	
		/// <summary>
		/// Does nothing; the MediaPlayer runs on its own.
		/// </summary>
		public void Update(GameTime gameTime)
		{

		}

		public void SetLooping(bool looping_)
		{
			Looping = looping_;
			if (IsPlaying ()) {
				// The flag is pushed to the player only while it is playing; otherwise it waits
				// for the next Play.
				MediaPlayer.Looping = Looping;
			}
		}

		public void SetVolume(float percent)
		{
			VolumePercent = percent;
			if (MediaPlayer != null) {
				// -ln(1 - v) maps the linear percent to the player level, held at most 1; e.g. 0.5
				// gives about 0.69 and 1 gives 1.
				float playerVolume = (float)Math.Min (1.0, -Math.Log (1.0f - VolumePercent));
				MediaPlayer.SetVolume (playerVolume, playerVolume);
			}
		}

		public void SetPause(bool paused)
		{
			// Without a player there is nothing to pause or resume. Resuming calls Start on the
			// existing player.
			if (MediaPlayer == null)
				return;
			if (paused) {
				MediaPlayer.Pause ();
			} else {
				MediaPlayer.Start ();
			}
		}
	}

}
