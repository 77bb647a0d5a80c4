/*
 * Editable lists of filter and channel settings; the explicit interface members hand the same
 * lists to a signal system as sequences.
 */
using System.Collections.Generic;

namespace SolviZa.EegCore
{
	public class CEegSystemSettings : IConstEegSystemSettings
	{
		public List<CEegFilterSettings> FilterSettings { get; } = new List<CEegFilterSettings>();
		public List<CEegChannelSettings> ChannelSettings { get; } = new List<CEegChannelSettings>();

		/// <summary>
		/// CEegSystem enumerates these once, in its constructor, so entries added or removed
		/// afterwards do not reach an existing system.
		/// </summary>
		IEnumerable<IConstEegFilterSettings> IConstEegSystemSettings.FilterSettings { get { return FilterSettings; } }
		IEnumerable<IConstEegChannelSettings> IConstEegSystemSettings.ChannelSettings { get { return ChannelSettings; } }
	}
}
