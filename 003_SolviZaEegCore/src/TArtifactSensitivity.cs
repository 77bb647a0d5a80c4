namespace SolviZa.EegCore
{
	/// <summary>
	/// How readily a kind of artifact is detected on a channel; Off does not look for it.
	/// </summary>
	public enum TArtifactSensitivity
	{
		Off,
		High,
	}
}
