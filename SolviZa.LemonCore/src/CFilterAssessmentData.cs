#region Usings
using System;
using System.IO;
#endregion

namespace SolviZa.LemonCore
{
	/// <summary>
	/// File for saving the state of the neuro screening assessment.
	/// </summary>
	internal class CFilterAssessmentData : CFileData
	{
		#region Enum TVersion
		private enum TVersion
		{
			/// <summary>
			/// Each saved format gets its own enum value; Latest is the version written by the
			/// default constructor and passed to the base file class.
			/// </summary>
			Ver_1000 = 1000,
			/// <summary>
			/// Only one format exists, so any older version reaching Baptize is unexpected and
			/// throws.
			/// </summary>
			Latest = Ver_1000
		}
		#endregion

		#region Class Members
		/// <summary>
		/// The standard deviation of the training wideband parameter set.
		/// </summary>
		private double _TrainingStdDev;

		/// <summary>
		/// The mean of the training wideband parameter set.
		/// </summary>
		private double _TrainingMean;

		/// <summary>
		/// The standard deviation of the snipped wideband parameter set.
		/// </summary>
		private double _SnippedStdDev;

		/// <summary>
		/// The mean of the snipped wideband parameter set.
		/// </summary>
		private double _SnippedMean;
		#endregion

		#region Class Properties
		/// <summary>
		/// Gets the standard deviation of the training stddev.
		/// </summary>
		public double TrainingStdDev { get { return _TrainingStdDev; } }

		/// <summary>
		/// Gets the mean of the training stddev.
		/// </summary>
		public double TrainingMean { get { return _TrainingMean; } }

		/// <summary>
		/// Gets the standard deviation of the snipped stddev.
		/// </summary>
		public double SnippedStdDev { get { return _SnippedStdDev; } }

		/// <summary>
		/// Gets the mean of the snipped stddev.
		/// </summary>
		public double SnippedMean { get { return _SnippedMean; } }
		#endregion

		#region Constructor
		/// <summary>
		/// Default constructor.
		/// </summary>
		public CFilterAssessmentData()
			: base((int)TVersion.Latest, new string[]{"_TrainingStdDev",
												       "_TrainingMean",
												       "_SnippedStdDev",
												       "_SnippedMean"})
		{
		}

		/// <summary>
		/// Parameterized constructor.
		/// 
		/// <param name="trainingStdDev_">The standard deviation of the training wideband parameter set.</param>
		/// <param name="trainingMean_">The mean of the training wideband parameter set.</param>
		/// <param name="snippedStdDev_">The standard deviation of the snipped wideband parameter set.</param>
		/// <param name="snippedMean_">The mean of the snipped wideband parameter set.</param>
		/// </summary>
		public CFilterAssessmentData(double trainingStdDev_, double trainingMean_, double snippedStdDev_, double snippedMean_)
			: this()
		{
			// The base constructor has already run through this(), so these assignments override
			// the defaults for the four listed member names.
			_TrainingStdDev = trainingStdDev_;
			_TrainingMean = trainingMean_;
			_SnippedStdDev = snippedStdDev_;
			_SnippedMean = snippedMean_;
		}
		#endregion

		#region Operations
		/// <summary>
		/// Overriden to determine if this file exists on disk.
		/// </summary>
		public override bool AnyMemberBaptized()
		{
			// If the version is not set, then we never saved data.
			return Baptized;
		}

		/// <summary>
		/// Handler for baptisms.
		/// </summary>
		protected override void Baptize(int dirtyVersion, CFileReadWrite fileReadWrite)
		{
			// With a single known format there is no upgrade path; any version that needs
			// baptizing is treated as an error rather than migrated.
			throw new Exception("Unexpected Settings version " + dirtyVersion);
		}
		#endregion
	}
}
