/*
 * Builds a lookup from each EEG protocol id to its display name and system settings once, when the
 * type is initialized, and answers name and settings queries from that table. The static
 * constructor walks every value of the protocol enum. For each value it fills a fresh settings
 * object through a switch and adds it to the dictionary. The two public getters only index the
 * finished table.
 */
using System;
using System.Collections.Generic;
using SolviZa.EegCore;

namespace SolviZa.LemonCore
{
	static class EegProtocols
	{
		class CProtocolInfo
		{
			public string DisplayName;
			public IConstEegSystemSettings Settings;
		}

		/// <summary>
		/// Maps (via integer) protocol ids to info needed for each protocol.
		/// </summary>
		static readonly Dictionary<TEegProtocolId, CProtocolInfo> Protocols;

		public static string GetDisplayName(TEegProtocolId id)
		{
			// Indexing throws KeyNotFoundException for an id that is not in the table, such as an
			// integer cast to the enum that names no member.
			return Protocols[id].DisplayName;
		}

		public static IConstEegSystemSettings GetSettings(TEegProtocolId id)
		{
			// Every call returns the same settings object built in the static constructor, not a
			// new one.
			return Protocols[id].Settings;
		}

		static EegProtocols()
		{
			var protocolIds = Enum.GetValues(typeof(TEegProtocolId));
			// The capacity is preset to the enum's value count because the loop adds one entry per
			// value.
			Protocols = new Dictionary<TEegProtocolId, CProtocolInfo>(protocolIds.Length);

			CEegFilterSettings filterSct;
			CEegChannelSettings channelSct;

			foreach (TEegProtocolId id in protocolIds)
			{
				CEegSystemSettings settings = new CEegSystemSettings();
                string displayName;
                switch (id)
                {
                    case TEegProtocolId.CalmAwareness:
                        {
                            displayName = "Open Awareness";

                            filterSct = new CEegFilterSettings();
                            filterSct.Channel = 0;
                            // The two bands on channel 0 meet at 21, giving 13 to 21 and 21 to 33,
                            // and both are trained toward staying inside the range.
                            filterSct.LowFreq = 13;
                            filterSct.HighFreq = 21;
                            filterSct.TrainingGoal = TEegRangeComparison.Inside;
                            settings.FilterSettings.Add(filterSct);

                            filterSct = new CEegFilterSettings();
                            filterSct.Channel = 0;
                            filterSct.LowFreq = 21;
                            filterSct.HighFreq = 33;
                            filterSct.TrainingGoal = TEegRangeComparison.Inside;
                            settings.FilterSettings.Add(filterSct);

                            channelSct = new CEegChannelSettings();
                            channelSct.EyeBlinkSensitivity = TArtifactSensitivity.High;
                            channelSct.EyeMovementSensitivity = TArtifactSensitivity.High;
                            channelSct.FacialActivitySensitivity = TArtifactSensitivity.High;
                            settings.ChannelSettings.Add(channelSct);
                            break;
                        }
                    // An enum member with no case here throws inside the static constructor, so
                    // any later access to this class fails with TypeInitializationException.
                    default: throw new Exception("Unexpected protocol id: " + id.ToString());
                }
				CProtocolInfo info = new CProtocolInfo();
				info.DisplayName = displayName;
				info.Settings = settings;
				Protocols.Add(id, info);
			}
		}
	}
}
