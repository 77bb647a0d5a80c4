namespace SolviZa.LemonCore.Sports.AttentionFootballScenario
{
	// a simple class that stores idle style and speed.
	class CDifficultyInfo
	{
		// FIELDS.

		public readonly TIdleStyle IdleStyle;
		public readonly float Speed;


		// CONSTRUCTOR.

		public CDifficultyInfo (TIdleStyle idleStyle_, float speed_)
		{
			// store passed speeds.
			IdleStyle = idleStyle_;
			Speed = speed_;
		}
	}
}
