/*
 * Builds score graphs for the CalmAwareness protocol from the player's stored session and
 * assessment data. The daily graph plots an assessment baseline followed by one score per session
 * held today. The lifetime graph plots that baseline followed by one score per calendar day,
 * averaging each day's per-filter training means before scoring. Every score compares training
 * means against the averaged assessment's per-filter mean and snipped standard deviation, then
 * merges the filter scores into one system score. Without assessments or matching sessions an
 * empty graph is returned instead.
 */
using System;
using System.Collections.Generic;
using SolviZa.EegCore;
using SolviZa.LemonCore.Eeg;
using SolviZa.ScenarioFrameworkCore;
using Microsoft.Xna.Framework;
using System.Linq;

// ReSharper disable once CheckNamespace
namespace SolviZa.LemonCore.FrontEndScenario
{
    class CNeuroGraphHelper : CGraphHelperBase
    {
        public CNeuroGraphHelper( CPlayerSettings playerSettings_, IScenarioSystems scenarioSystems_, CTextureDrawable backing_ ) : base( playerSettings_, scenarioSystems_, backing_ )
        {
        }

        /// <summary>
        /// Counts every stored CalmAwareness session, not only today's.
        /// </summary>
        public override int GetGameCount() { return PlayerSettings.SessionData.GetSessionData( TEegProtocolId.CalmAwareness ).Count(); }

        public override CGraph GenerateDailyGraph()
        {
            // Generate todays graph in relative coordinates
            Vector2 graphPosition = Backing.GetRelativePosition( TImageAlignment.TopLeft );
            // Without an assessment there is no reference mean or deviation to score against, so
            // an empty graph is shown; the flag is true here and false in the lifetime graph,
            // matching the last CGraph argument.
            if ( !PlayerSettings.AssessmentData.CheckAnyAssessments( TEegProtocolId.CalmAwareness ) )
            {
                return CreateEmptyGraph( graphPosition, true );
            }

            IEnumerable<CSingleSessionData> sessionDataList = PlayerSettings.SessionData.GetSessionData( TEegProtocolId.CalmAwareness );
            if ( sessionDataList.Count() == 0 )
            {
                return CreateEmptyGraph( graphPosition, true );
            }
            
            // Compares date parts only, so a session at any time of day today matches.
            IEnumerable<CSingleSessionData> dailyList = sessionDataList.Where( x => x.Date.Date == DateTime.Today );
            if ( dailyList.Count() == 0 )
            {
                return CreateEmptyGraph( graphPosition, true );
            }

            // Materialises the deferred query so the repeated Count and ElementAt calls below do
            // not re-run the filter each time.
            sessionDataList = dailyList.ToList();

            CProtocolAssessmentData assessment = PlayerSettings.AssessmentData.GetAverageData( TEegProtocolId.CalmAwareness );

            IConstEegSystemSettings settings = EegProtocols.GetSettings( TEegProtocolId.CalmAwareness );
            int numFilters = settings.FilterSettings.Count();

            var valueList = new List<double>( sessionDataList.Count() );
            double[] systemScore = new double[numFilters];

            // The baseline is the first point, so the graph holds one more value than sessions:
            // three sessions today give four points.
            valueList.Add( GetAssessmentScore( assessment ) );
            // Calculate score for each game and add to list
            for ( int j = 0; j < sessionDataList.Count(); j++ )
            {
                CSingleSessionData session = sessionDataList.ElementAt( j );
                // Expects the assessment filter data, the session's training means and the filter
                // settings to line up by index and hold at least numFilters entries.
                for ( int i = 0; i < numFilters; i++ )
                {
                    var filterAssessmentData = assessment.FilterData.ElementAt( i );
                    var filterTrainingMean = session.FilterTrainingMeans.ElementAt( i );
                    var filterSettings = settings.FilterSettings.ElementAt( i );
                    // Every slot is overwritten for each session, so the shared array needs no
                    // clearing between sessions.
                    systemScore[i] = CEegScoreCalculator.GetFilterScore( filterTrainingMean, filterAssessmentData.TrainingMean,
                        filterAssessmentData.SnippedStdDev, filterSettings.TrainingGoal, false );
                }
                valueList.Add( CEegScoreCalculator.GetSystemScore( systemScore ) );
            }

            return new CGraph( ScenarioSystems, graphPosition, Backing.ZLayer + 1, Backing.Width, Backing.Height, valueList, true );
        }

        /// <summary>
        /// Generate Lifetime graph from session and assessment data
        /// </summary>
        public override CGraph GenerateLifetimeGraph()
        {
            // Generate the graph in relative coordinates
            Vector2 graphPosition = Backing.GetRelativePosition( TImageAlignment.TopLeft );
            if ( !PlayerSettings.AssessmentData.CheckAnyAssessments( TEegProtocolId.CalmAwareness ) )
            {
                return CreateEmptyGraph( graphPosition, false );
            }

            IEnumerable<CSingleSessionData> allDataList = PlayerSettings.SessionData.GetSessionData( TEegProtocolId.CalmAwareness );
            int totalEntries = allDataList.Count();

            if ( totalEntries == 0 )
            {
                return CreateEmptyGraph( graphPosition, false );
            }

            CProtocolAssessmentData assessment = PlayerSettings.AssessmentData.GetAverageData( TEegProtocolId.CalmAwareness );
            
            IConstEegSystemSettings settings = EegProtocols.GetSettings( TEegProtocolId.CalmAwareness );
            int numFilters = settings.FilterSettings.Count();

            var scoreData = new SortedDictionary<DateTime, double>();
            // This key sorts before any later session date, so the baseline stays the first value
            // in the sorted output.
            scoreData.Add( new DateTime( 1900, 1, 1 ), GetAssessmentScore( assessment ) );

            // A mutable copy that is consumed as each day is grouped; the do-while may run its
            // first pass unchecked because totalEntries is above zero here.
            var sessionDataList = new List<CSingleSessionData>( allDataList.Count() );
            sessionDataList.AddRange( allDataList );
            double[] systemScore = new double[numFilters];
            do
            {
                // The array accumulates averages below, so leftovers from the previous day must be
                // zeroed.
                Array.Clear( systemScore, 0, numFilters );
                var dailySessionList = new List<CSingleSessionData>();
                CSingleSessionData firstItem = sessionDataList.First();
                DateTime keyDate = firstItem.Date.Date;

                dailySessionList.Add( firstItem );
                // The first remaining session picks the day; it and all its same-day sessions
                // leave the list, so the loop makes progress and ends when the list is empty.
                sessionDataList.RemoveAt( 0 ); // remove first element

                // Take records of all other sessions of the same day
                IEnumerable<CSingleSessionData> matchingSessions = sessionDataList.Where( x => x.Date.Date == keyDate );
                List<CSingleSessionData> matchingSessionList = matchingSessions.ToList();
                dailySessionList.AddRange( matchingSessionList );

                // Remove matching records from list so they won't be found again
                foreach ( var session in matchingSessionList )
                {
                    sessionDataList.Remove( session );
                }

                // Aggregate and average user data for today
                foreach ( var session in dailySessionList )
                {
                    for ( int i = 0; i < numFilters; i++ )
                    {
                        // Average values together, then calculate score from the averaged value
                        systemScore[i] += session.FilterTrainingMeans.ElementAt( i ) / dailySessionList.Count();
                    }
                }

                for ( int i = 0; i < numFilters; i++ )
                {
                    var filterAssessmentData = assessment.FilterData.ElementAt( i );
                    var filterTrainingMean = systemScore[i];
                    var filterSettings = settings.FilterSettings.ElementAt( i );
                    // Replaces the averaged mean in the same slot with its filter score, so the
                    // array then holds scores for GetSystemScore.
                    systemScore[i] = CEegScoreCalculator.GetFilterScore( filterTrainingMean, filterAssessmentData.TrainingMean,
                        filterAssessmentData.SnippedStdDev, filterSettings.TrainingGoal, false );
                }

                // Each day is added once because its sessions were all removed; a repeated key
                // would make Add throw.
                scoreData.Add( keyDate, CEegScoreCalculator.GetSystemScore( systemScore ) );
            }
            while ( sessionDataList.Count > 0 );
            
            // Values come out in ascending date order whatever order the sessions were stored in.
            return new CGraph( ScenarioSystems, graphPosition, Backing.ZLayer + 1, Backing.Width, Backing.Height, scoreData.Values, false );
        }

        /// <summary>
        /// Scores the averaged assessment against itself by passing its training mean as both value
        /// and reference, producing the baseline point for both graphs; the filter count comes from
        /// the assessment rather than the settings.
        /// </summary>
        private double GetAssessmentScore( CProtocolAssessmentData assessment )
        {
            int numFilters = assessment.FilterData.Count();
            double[] systemScore = new double[numFilters];

            IConstEegSystemSettings settings = EegProtocols.GetSettings( assessment.ProtocolId );
            for ( int i = 0; i < numFilters; i++ )
            {
                CFilterAssessmentData filterData = assessment.FilterData.ElementAt( i );
                IConstEegFilterSettings filterSettings = settings.FilterSettings.ElementAt( i );
                systemScore[i] = CEegScoreCalculator.GetFilterScore( filterData.TrainingMean, filterData.TrainingMean,
                    filterData.SnippedStdDev, filterSettings.TrainingGoal, false );
            }
            return CEegScoreCalculator.GetSystemScore( systemScore );
        }
    }
}
