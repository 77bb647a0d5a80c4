using System.Collections.Generic;

namespace SolviZa.EegCore
{
	/// <summary>
	/// A signal system's filters, in index order, and its channels, entry i for channel i.
	/// </summary>
	public interface IConstEegSystemSettings
	{
		IEnumerable<IConstEegFilterSettings> FilterSettings { get; }
		IEnumerable<IConstEegChannelSettings> ChannelSettings { get; }
	}
}
