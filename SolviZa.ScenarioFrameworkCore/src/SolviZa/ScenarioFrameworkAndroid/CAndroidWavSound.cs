/*
 * Plays a SoundEffect through a fresh instance on each Play. It does not read the sound's end from
 * the instance; instead it counts elapsed game time in Update and stops once the count reaches the
 * CWavInfo length. PlayTimeMs is -1 whenever nothing is playing.
 */
using System;
using SolviZa.ScenarioFrameworkCore;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework;

namespace SolviZa.ScenarioFrameworkAndroid
{
	public class CAndroidWavSound : ISound
	{
		readonly CWavInfo Info;
		readonly SoundEffect XnaSoundEffect;

		SoundEffectInstance Instance;
		double PlayTimeMs = -1;

		public CAndroidWavSound (CWavInfo wavInfo, SoundEffect xnaSoundEffect_)
		{
			Info = wavInfo;
			XnaSoundEffect = xnaSoundEffect_;
		}

		#region IDisposable implementation

		public void Dispose ()
		{
			if (IsPlaying()) {
				Instance.Stop();
			}
			SafeDispose.Dispose(ref Instance);
		}

		#endregion

		#region ISound implementation
		public bool IsPlaying()
		{
			return PlayTimeMs != -1;
		}

		public void Play (float volumePercent = 1)
		{
			if (IsPlaying ())
				return;
			// Zero volume plays nothing and leaves IsPlaying false.
			if (volumePercent == 0)
				return;
			Instance = XnaSoundEffect.CreateInstance();
			Instance.Volume = volumePercent;
			Instance.Play ();
			PlayTimeMs = 0;
		}

		public void Stop ()
		{
			if (!IsPlaying ())
				return;
			Instance.Stop ();
			SafeDispose.Dispose (ref Instance);
			PlayTimeMs = -1;
		}

		#endregion

		public void Update(GameTime gameTime)
		{
			if (!IsPlaying())
				return;
			PlayTimeMs += gameTime.ElapsedGameTime.TotalMilliseconds;
			// Timing depends on Update being called each frame. For example, a 500 ms sound with
			// 16 ms frames stops on the 32nd Update, at 512 ms.
			if (PlayTimeMs >= Info.Milliseconds) {
				Stop ();
			}
		}
	}
}
