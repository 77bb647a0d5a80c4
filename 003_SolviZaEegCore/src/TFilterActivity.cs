namespace SolviZa.EegCore
{
	/// <summary>
	/// What a filter is for; a training filter counts toward the score.
	/// </summary>
	public enum TFilterActivity
	{
		Training,
	}
}
