using System;


namespace SolviZa.LemonCore
{
    /// <summary>
    /// One timed reaction record; the field names passed to the base class are the persisted
    /// fields.
    /// </summary>
    class CAttentionData : CFileData
    {
        // Lists the different file versions.  Used for templating.
        enum TVersion
        {
            // The original file version.
            Ver_1000 = 1000,

            // Always make me equal the latest file version.
            Latest = Ver_1000
        }

        DateTime _Date;
        public DateTime Date { get { return _Date; } }

        float _AverageReactionMs;
        public float AverageReactionMs { get { return _AverageReactionMs; } }



        public CAttentionData()
        : base(
        // Pass the trajectory for version tracking.
        (int)TVersion.Latest,

        // Pass all field names to the base class.
        "_Date", "_AverageReactionMs")
        {
        }

        /// <summary>
        /// Chains to the parameterless constructor so the version and field names are always
        /// registered.
        /// </summary>
        public CAttentionData(DateTime date_, float averageReactionMs_)
        : this()
        {
            _Date = date_;
            _AverageReactionMs = averageReactionMs_;
        }

        public override bool AnyMemberBaptized()
        {
            // No sub-structures.
            return Baptized;
        }

        /// <summary>
        /// Only one version exists, so any other stored version fails the load.
        /// </summary>
        protected override void Baptize(int dirtyVersion, CFileReadWrite fileReadWrite)
        {
            throw new Exception("Unexpected Settings version " + dirtyVersion);
        }
    }
}
