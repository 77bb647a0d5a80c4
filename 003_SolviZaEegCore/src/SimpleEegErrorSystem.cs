namespace SolviZa.EegCore
{
	/// <summary>
	/// Boils a reader's or a signal system's condition down to the one error a player is shown.
	/// </summary>
	public static class SimpleEegErrorSystem
	{
		/// <summary>
		/// Poor-signal reports above this mean the headset's contact is in doubt; small values come
		/// and go as the wearer moves.
		/// </summary>
		const int PoorSignalLimit = 50;

		/// <summary>
		/// DeviceDisconnected unless the headset streams; IndeterminateSignal while its poor-signal
		/// report is above the limit.
		/// </summary>
		public static TSimpleEegError GetReaderError(CEegReader reader)
		{
			if (reader.State != TEegReaderState.Connected)
				return TSimpleEegError.DeviceDisconnected;
			if (reader.PoorSignal > PoorSignalLimit)
				return TSimpleEegError.IndeterminateSignal;
			return TSimpleEegError.None;
		}

		/// <summary>
		/// The reader's error, with an indeterminate signal reported as SignalPoor; otherwise
		/// MuscleClenching while an artifact is active. Never IndeterminateSignal.
		/// </summary>
		public static TSimpleEegError GetSystemError(CEegSystem system)
		{
			TSimpleEegError error = GetReaderError(system.Reader);
			if (error == TSimpleEegError.IndeterminateSignal)
				return TSimpleEegError.SignalPoor;
			if (error == TSimpleEegError.None && system.ArtifactActive)
				return TSimpleEegError.MuscleClenching;
			return error;
		}

		public static string GetDisplayText(TSimpleEegError error)
		{
			switch (error)
			{
				case TSimpleEegError.DeviceDisconnected:
					return "Headset disconnected.";
				case TSimpleEegError.SignalPoor:
				case TSimpleEegError.IndeterminateSignal:
					return "Poor signal: check the headset's sensor and ear clip.";
				case TSimpleEegError.MuscleClenching:
					return "Relax your face and keep still.";
				default:
					return "";
			}
		}
	}
}
