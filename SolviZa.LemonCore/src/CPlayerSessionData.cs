/*
 * Stores one user's session records, grouped by EEG protocol in memory and flattened into a single
 * list for saving. The constructor creates an empty list for every protocol value, so lookups by
 * protocol always find a key. Save copies every grouped session into SessionList before the base
 * class writes it. Load lets the base class fill SessionList and then sorts each entry into its
 * protocol group. AnyMemberBaptized reports true if any stored session, or the object itself, is
 * flagged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SolviZa.EegCore;

namespace SolviZa.LemonCore
{
    /// <summary>
    /// Saved data that discerns between individual users and tells their most recent statistics
    /// </summary>
    class CPlayerSessionData : CFileData
    {
        public IEnumerable<CSingleSessionData> GetSessionData(TEegProtocolId protocolId)
        {
            return SessionData[protocolId];
        }

        enum TVersion { Ver_1000 = 1000, Latest = Ver_1000 }
        /// <summary>
        /// Staging copy whose name is the one member name passed to the base constructor. It is
        /// rebuilt on save and read on load, while SessionData holds the working data.
        /// </summary>
        List<CSingleSessionData> SessionList = new List<CSingleSessionData>();
        Dictionary<TEegProtocolId, List<CSingleSessionData>> SessionData;

        public CPlayerSessionData()
            :
            base((int)TVersion.Latest, new string[] { "SessionList" })
        {
            Array protocols = Enum.GetValues(typeof(TEegProtocolId));
            SessionData = new Dictionary<TEegProtocolId, List<CSingleSessionData>>(protocols.Length);
            foreach (TEegProtocolId protocol in protocols)
                SessionData.Add(protocol, new List<CSingleSessionData>());
        }

        public override void Load(CFileReadWrite fileReadWrite)
        {
            base.Load(fileReadWrite);
            // Each loaded entry is appended to its protocol group through AddData, and the groups'
            // existing contents are kept.
            foreach (CSingleSessionData session in SessionList)
                AddData(session);
        }

        public override void Save(CFileReadWrite fileReadWrite)
        {
            // Clearing first stops the list from piling up entries across repeated saves.
            SessionList.Clear();
            foreach (List<CSingleSessionData> session in SessionData.Values)
                SessionList.AddRange(session);
            base.Save(fileReadWrite);
        }

        public override bool AnyMemberBaptized()
        {
            foreach (List<CSingleSessionData> session in SessionData.Values)
            {
                foreach (CSingleSessionData singleSession in session)
                {
                    if (singleSession.AnyMemberBaptized())
                        return true;
                }
            }

            return Baptized;
        }

        protected override void Baptize(int dirtyVersion, CFileReadWrite fileReadWrite)
        {
            throw new Exception("Unexpected Settings version " + dirtyVersion);
        }

        public void AddData(CSingleSessionData singleSession)
        {
            SessionData[singleSession.ProtocolId].Add(singleSession);
        }

        public void Clear(TEegProtocolId protocolId)
        {
            SessionData[protocolId].Clear();
        }
    }
}
