namespace SolviZa.EegCore
{
	/// <summary>
	/// The artifacts looked for on one channel, and how readily.
	/// </summary>
	public interface IConstEegChannelSettings
	{
		TArtifactSensitivity EyeBlinkSensitivity { get; }
		TArtifactSensitivity EyeMovementSensitivity { get; }
		TArtifactSensitivity FacialActivitySensitivity { get; }
	}
}
