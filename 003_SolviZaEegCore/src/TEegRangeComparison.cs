namespace SolviZa.EegCore
{
	/// <summary>
	/// The side of the baseline a training filter rewards: Inside rewards amplitude above the
	/// baseline mean, Lout amplitude below it.
	/// </summary>
	public enum TEegRangeComparison
	{
		Inside,
		Lout,
	}
}
