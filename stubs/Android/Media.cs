// Stand-in for Android.Media.MediaPlayer (Mono.Android): the player's states only, as Android
// moves through them; there is no sound output.
using System;
using System.IO;

namespace Android.Media
{
	/// <summary>
	/// Tracks only the player's states and throws InvalidOperationException on a call its state
	/// forbids; no sound is decoded or played, so IsPlaying reports the Started state alone, and
	/// SetDataSource only checks that the file exists and is long enough.
	/// </summary>
	public enum Stream
	{
		Music = 3,
	}

	public class MediaPlayer : IDisposable
	{
		enum TState { Idle, Initialized, Prepared, Started, Paused, Stopped, Released }

		TState State = TState.Idle;

		public bool Looping { get; set; }
		public float LeftVolume { get; private set; } = 1;
		public float RightVolume { get; private set; } = 1;
		public Stream AudioStreamType { get; private set; }
		public bool IsPlaying { get { return State == TState.Started; } }

		public void SetAudioStreamType(Stream streamType)
		{
			AudioStreamType = streamType;
		}

		public void SetDataSource(Java.IO.FileDescriptor fd, long offset, long length)
		{
			Expect(State == TState.Idle, "SetDataSource");
			if (!File.Exists(fd.Path) || offset + length > new FileInfo(fd.Path).Length)
				throw new IOException("Cannot open data source: " + fd.Path);
			State = TState.Initialized;
		}

		public void Prepare()
		{
			Expect(State == TState.Initialized || State == TState.Stopped, "Prepare");
			State = TState.Prepared;
		}

		public void Start()
		{
			Expect(State == TState.Prepared || State == TState.Started || State == TState.Paused, "Start");
			State = TState.Started;
		}

		public void Pause()
		{
			Expect(State == TState.Started || State == TState.Paused, "Pause");
			State = TState.Paused;
		}

		public void Stop()
		{
			Expect(State != TState.Idle && State != TState.Initialized && State != TState.Released, "Stop");
			State = TState.Stopped;
		}

		/// <summary>
		/// Android clamps each volume to 0..1.
		/// </summary>
		public void SetVolume(float leftVolume, float rightVolume)
		{
			LeftVolume = Math.Clamp(leftVolume, 0f, 1f);
			RightVolume = Math.Clamp(rightVolume, 0f, 1f);
		}

		public void Dispose()
		{
			State = TState.Released;
		}

		void Expect(bool allowed, string call)
		{
			if (!allowed)
				throw new InvalidOperationException(call + " called in state " + State);
		}
	}
}
