/*
 * Builds attention-test graphs for the player, either for today or for the whole history, from
 * PlayerSettings.AttentionData. Both graph methods turn average reaction times into scores through
 * ConvertTimesToPercents, where faster means higher. They place a CGraph at the backing's
 * top-left, one Z layer above it. When there is no data, or none from today for the daily graph,
 * they return the base class's empty graph instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SolviZa.ScenarioFrameworkCore;
using Microsoft.Xna.Framework;

namespace SolviZa.LemonCore.FrontEndScenario
{
    class CAttentionGraphHelper : CGraphHelperBase
    {
        public CAttentionGraphHelper(CPlayerSettings playerSettings_, IScenarioSystems scenarioSystems_, CTextureDrawable backing_)
            : base(playerSettings_, scenarioSystems_, backing_)
        {
        }

        public override int GetGameCount()
        {
            return PlayerSettings.AttentionData.Count;
        }

        public override CGraph GenerateDailyGraph()
        {
            var circlePosition = Backing.GetRelativePosition(TImageAlignment.TopLeft);
            var attentionDatas = PlayerSettings.AttentionData;

            if (attentionDatas.Count() == 0)
                return CreateEmptyGraph(circlePosition, true);

            // Only the date part is compared, so a session at any time today counts.
            var todayTests = attentionDatas.Where(x => x.Date.Date == DateTime.Today);

            if (todayTests.Count() == 0)
                return CreateEmptyGraph(circlePosition, true);

            attentionDatas = todayTests.ToList();

            // The daily graph gets one point per session, in stored order, with no averaging.
            var values = attentionDatas.Select(x => x.AverageReactionMs);

            var percents = ConvertTimesToPercents(values);

            return new CGraph(
                ScenarioSystems,
                circlePosition,
                Backing.ZLayer + 1,
                Backing.Width,
                Backing.Height,
                percents,
                true);
        }

        public override CGraph GenerateLifetimeGraph()
        {
            var circlePosition = Backing.GetRelativePosition(TImageAlignment.TopLeft);
            var attentionDatas = PlayerSettings.AttentionData;

            if (attentionDatas.Count() == 0)
                return CreateEmptyGraph(circlePosition, false);

            // Work on a copy, so that removing entries below leaves the player's own list
            // unchanged.
            var unprocessedDatas = new List<CAttentionData>(attentionDatas.Count);
            unprocessedDatas.AddRange(attentionDatas);

            var processedDatas = new SortedDictionary<DateTime, float>();

            // Each pass takes the first remaining entry and all entries from the same calendar
            // day, then removes them. The loop therefore ends, since every pass removes at least
            // one entry. Example: Mon 300, Tue 500, Mon 400 gives Mon 350 and Tue 500.
            do
            {
                var dataPool = new List<CAttentionData>();
                var firstEntry = unprocessedDatas.First();
                var keyDate = firstEntry.Date.Date;
                dataPool.Add(firstEntry);
                unprocessedDatas.RemoveAt(0);

                var matchingSessions = unprocessedDatas.Where(x => x.Date.Date == keyDate);

                var sPool = matchingSessions.ToList();

                dataPool.AddRange(sPool);
                foreach (var sm in sPool)
                    unprocessedDatas.Remove(sm);

                var avgReaction = 0f;
                foreach (var data in dataPool)
                    avgReaction += data.AverageReactionMs;
                // dataPool always holds firstEntry, so the count is at least 1 and never divides
                // by zero.
                avgReaction /= dataPool.Count;

                // Each day is added only once, because its entries were already removed, so Add
                // cannot hit a duplicate key. The sorted keys give values in date order whatever
                // the stored order.
                processedDatas.Add(keyDate, avgReaction);

            } while (unprocessedDatas.Count > 0);

            var percents = ConvertTimesToPercents(processedDatas.Values);
            return new CGraph(
                ScenarioSystems,
                circlePosition,
                Backing.ZLayer + 1,
                Backing.Width,
                Backing.Height,
                percents,
                false);
        }

        private IEnumerable<double> ConvertTimesToPercents(IEnumerable<float> times)
        {
            var percents = new List<double>(times.Count());

            foreach (var time in times)
            {
                // A time of exactly -1 scores 0 instead of going through the formula.
                if (time == -1)
                    percents.Add(0.0);
                else
                {
                    // Faster means higher: 420 ms scores 1 - 420/2100 = 0.8, 2100 ms (the longest
                    // glow) scores 0, and longer times go below 0.
                    var percent = time / Sports.AttentionFootballScenario.Constants.GlowMs;
                    percent = 1.0f - percent;
                    percents.Add(percent);
                }
            }

            return percents;
        }
    }
}
