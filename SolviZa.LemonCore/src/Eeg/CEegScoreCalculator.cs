/*
 * Turns live EEG filter amplitudes into one score between 0 and 1 for the current frame. Update
 * walks the configured filters, and for each training filter measures its immediate amplitude
 * against the player's CalmAwareness assessment averages, fetched once at construction, as a
 * standardized distance. GetSystemScore then averages and clamps these scores. The result stays in
 * LastFrameScore until the next Update or Reset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SolviZa.EegCore;
using Microsoft.Xna.Framework;

namespace SolviZa.LemonCore.Eeg
{
    internal class CEegScoreCalculator
    {
        private readonly Boolean AllowNegativeFilterScores;
        private readonly CProtocolAssessmentData AssessmentData;
        private CEegSystem EegSystem;
        private double _LastFrameScore;

        public double LastFrameScore { get { return this._LastFrameScore; } }

        public CEegScoreCalculator(CEegSystem eegSystem_, CPlayerSettings playerSettings, Boolean allowNegativeFilterScores_)
        {
            this.EegSystem = eegSystem_;
            this.AllowNegativeFilterScores = allowNegativeFilterScores_;
            this.AssessmentData = playerSettings.AssessmentData.GetAverageData(TEegProtocolId.CalmAwareness);
        }

        public void Reset()
        {
            this._LastFrameScore = 0;
        }

        public void Update(GameTime gameTime)
        {
            int nFilters = EegSystem.Settings.FilterSettings.Count();
            var filterScores = new List<double>(nFilters);
            // The same index picks the settings, the live stats and the assessment data, so those
            // three sequences must line up filter by filter; filters that are not in training add
            // nothing to the average.
            for (int iFilter = 0; iFilter < nFilters; iFilter++)
            {
                var filterSettings = EegSystem.Settings.FilterSettings.ElementAt(iFilter);
                if (filterSettings.FilterActivity == TFilterActivity.Training)
                {
                    double trainingUv = EegSystem.GetFilterStats(iFilter).TrainingImmediateAmplitude;
                    var assessFilterData = AssessmentData.FilterData.ElementAt(iFilter);
                    double thisFilterScore = GetFilterScore(trainingUv, 
                        assessFilterData.TrainingMean, assessFilterData.SnippedStdDev, filterSettings.TrainingGoal, 
                        this.AllowNegativeFilterScores);
                    filterScores.Add(thisFilterScore);
                }
            }
            _LastFrameScore = GetSystemScore(filterScores);
        }

        public static double GetFilterScore(double trainingUv, double assessmentTrainingMean, double assessmentSnippedStdDev,
            TEegRangeComparison trainingGoal, Boolean allowNegativeFilterScores = false)
        {
            // Scores how many assessment standard deviations the amplitude lies from the mean. For
            // example, 12 uV against a mean of 10 and a std dev of 4 gives 0.5; for Lout the sign
            // flips to -0.5, which is raised to 0 unless negatives are allowed.
            double ret = trainingUv - assessmentTrainingMean;
            double stdDev = assessmentSnippedStdDev;
            if (trainingGoal == TEegRangeComparison.Lout)
            {
                stdDev = -stdDev;
            }
            ret /= stdDev;

            if (!allowNegativeFilterScores) //attenuate negative suppression scores.
            {
                ret = Math.Max(0, ret);
            }
            return ret;
        }

        public static double GetSystemScore(IEnumerable<double> filterScores)
        {
            double total = 0;
            foreach (double filterScore in filterScores)
            {
                total += filterScore;
            }

            // With no training filters there is nothing to average, so the score is 0.
            double ret = filterScores.Any() ? total / filterScores.Count() : 0;
            // Averaging comes before clamping, so filter scores of 0.5 and 1.8 average to 1.15 and
            // are reported as 1.
            return Math.Max(0, Math.Min(1, ret)); // clamp to 0-1
        }
    }
}
