using System;
using System.Collections.Generic;
using System.Linq;


namespace SolviZa.LemonCore
{
    /*
     * Assessment datas blocks must be saved in a particular order.  First, read properties of the file.
     * Second, iterate over the assessment.  Every CProtocolAssessment must have its _TrainingData and _SnippedData
     * attached immediately after it.
     */
    class CAssessmentData : CFileData
    {
        // Lists the different file versions.  Used for templating.
        enum TVersion
        {
            // The original file version.
            Ver_1000 = 1000,

            // Always make me equal the latest file version.
            Latest = Ver_1000
        }

        private const int MAX_PROTOCOL_ASSESSMENT_COUNT = 5;

        private List<CProtocolAssessmentData> AssessmentList = new List<CProtocolAssessmentData>();
        private Dictionary<TEegProtocolId, List<CProtocolAssessmentData>> ProtocolAssessments =
          new Dictionary<TEegProtocolId, List<CProtocolAssessmentData>>();


        public CAssessmentData()
        :base(
          // Pass the trajectory for version tracking.
          (int) TVersion.Latest,

          // Pass all field names to the base class.
          "AssessmentList"
        )
        {}

        /// <summary>
        /// The flat list is read by the base class and then spread into the per-protocol
        /// dictionary; AddAssessment throws if a file holds more than MAX_PROTOCOL_ASSESSMENT_COUNT
        /// entries for one protocol.
        /// </summary>
        override public void Load(CFileReadWrite fileReadWrite)
        {
            // Read all assessment blobs.
            base.Load(fileReadWrite);


            foreach (CProtocolAssessmentData protocolAssessmentData in AssessmentList)
            {
                // Place the data into location locations for fast lookup.
                AddAssessment(protocolAssessmentData);
            }
        }


        /// <summary>
        /// The dictionary is not a listed field; only the rebuilt flat list reaches disk, and it
        /// always holds the dictionary's current contents.
        /// </summary>
        public override void Save(CFileReadWrite fileReadWrite)
        {
            // Explode the dictionary into a flat list.  Hide the dictionary field so that the base class doesn't choke
            // on its data type.
            AssessmentList.Clear();
            foreach (List<CProtocolAssessmentData> protocolAssessments in ProtocolAssessments.Values)
            {
                foreach (CProtocolAssessmentData protocolAssessment in protocolAssessments)
                {
                    AssessmentList.Add(protocolAssessment);
                }
            }

            base.Save(fileReadWrite);
        }

        public override bool AnyMemberBaptized()
        {
            foreach (var protocolData in ProtocolAssessments.Values)
            {
                foreach (CProtocolAssessmentData data in protocolData)
                {
                    if (data.AnyMemberBaptized())
                        return true;
                }
            }

            return Baptized;
        }

        protected override void Baptize(int dirtyVersion, CFileReadWrite fileReadWrite)
        {
            throw new Exception("Unexpected Settings version " + dirtyVersion);
        }



        /// <summary>
        /// True when a protocol has no assessments; otherwise true only while under the cap of 5
        /// and the newest entry is dated before today.
        /// </summary>
        public bool CheckDailyAssessmentRequired(TEegProtocolId protocolId)
        {
            if (!CheckAnyAssessments(protocolId))
            {
                return true;
            }

            var assessments = ProtocolAssessments[protocolId];
            // Last() is the most recently added, so this assumes assessments are added in date
            // order.
            CProtocolAssessmentData lastAssessment = assessments.Last();

            return assessments.Count < MAX_PROTOCOL_ASSESSMENT_COUNT &&
              lastAssessment.Date < DateTime.Today;
        }


        public bool CheckAnyAssessments(TEegProtocolId protocolId)
        {
            List<CProtocolAssessmentData> assessments = null;
            ProtocolAssessments.TryGetValue(protocolId, out assessments);

            return
              assessments != null &&
              assessments.Count() > 0;
        }


        public void AddAssessment(CProtocolAssessmentData protocolAssessmentData)
        {
            List<CProtocolAssessmentData> assesments = null;
            if (!ProtocolAssessments.TryGetValue(protocolAssessmentData.ProtocolId, out assesments))
            {
                assesments = new List<CProtocolAssessmentData>();
                ProtocolAssessments.Add(protocolAssessmentData.ProtocolId, assesments);
            }

            if (assesments.Count() >= MAX_PROTOCOL_ASSESSMENT_COUNT)
            {
                throw new Exception("Cannot add more assessment data to " + protocolAssessmentData.ProtocolId);
            }

            assesments.Add(protocolAssessmentData);
        }


        /// <summary>
        /// Assumes every assessment of the protocol has the same number of filters as the first; a
        /// shorter later one makes ElementAt throw.
        /// </summary>
        public CProtocolAssessmentData GetAverageData(TEegProtocolId protocolId)
        {
            List<CProtocolAssessmentData> assessments = null;
            if (!ProtocolAssessments.TryGetValue(protocolId, out assessments))
            {
                throw new Exception("No data to average for protocol: " + protocolId);
            }


            // A protocol emptied by Clear still has its key, so assessments[0] throws here rather
            // than the message above being given.
            int filterCount = assessments[0].FilterData.Count();

            // Copy all data from a unique object so that we don't corrupt the original.
            int assessmentCount = assessments.Count;
            List<CFilterAssessmentData> averageFilterData = new List<CFilterAssessmentData>();
            averageFilterData.AddRange(assessments[0].FilterData);


            // Sum from the 2nd element on.
            for (int assessmentIndex = 1; assessmentIndex < assessmentCount; assessmentIndex++)
            {
                CProtocolAssessmentData assessment = assessments[assessmentIndex];
                for (int filterIndex = 0; filterIndex < filterCount; filterIndex++)
                {
                    CFilterAssessmentData rightSide = assessment.FilterData.ElementAt(filterIndex);
                    CFilterAssessmentData leftSide = averageFilterData[filterIndex];
                    averageFilterData[filterIndex] =
                      new CFilterAssessmentData(
                        leftSide.TrainingStdDev + rightSide.TrainingStdDev,
                        leftSide.TrainingMean + rightSide.TrainingMean,
                        leftSide.SnippedStdDev + rightSide.SnippedStdDev,
                        leftSide.SnippedMean + rightSide.SnippedMean);
                }
            }

            // Divide by assessment count here at the end to to more rounding errors.
            for (int filterIndex = 0; filterIndex < filterCount; filterIndex++)
            {
                // Example: means 2, 4 and 6 across three assessments sum to 12 and divide to 4.
                CFilterAssessmentData totalData = averageFilterData[filterIndex];
                averageFilterData[filterIndex] =
                  new CFilterAssessmentData(
                    totalData.TrainingStdDev / assessmentCount,
                    totalData.TrainingMean / assessmentCount,
                    totalData.SnippedStdDev / assessmentCount,
                    totalData.SnippedMean / assessmentCount);
            }

            return new CProtocolAssessmentData(protocolId, DateTime.Today, averageFilterData);
        }


        /// <summary>
        /// Empties the protocol's list but keeps its key, so CheckAnyAssessments returns false
        /// afterwards.
        /// </summary>
        public void Clear(TEegProtocolId protocolId)
        {
            if (!ProtocolAssessments.ContainsKey(protocolId))
            {
                return;
            }

            ProtocolAssessments[protocolId].Clear();
        }
    }
}
