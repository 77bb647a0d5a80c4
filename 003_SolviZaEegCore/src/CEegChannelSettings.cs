/*
 * Editable artifact sensitivities for one channel; signal systems read them through
 * IConstEegChannelSettings.
 */
namespace SolviZa.EegCore
{
	public class CEegChannelSettings : IConstEegChannelSettings
	{
		public TArtifactSensitivity EyeBlinkSensitivity { get; set; }
		public TArtifactSensitivity EyeMovementSensitivity { get; set; }
		public TArtifactSensitivity FacialActivitySensitivity { get; set; }
	}
}
