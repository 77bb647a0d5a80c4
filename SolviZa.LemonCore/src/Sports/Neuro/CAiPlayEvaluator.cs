/*
 * Computer opponent whose shot chance is a fixed value taken from the difficulty table, with the
 * first-shot delay on.
 */
namespace SolviZa.LemonCore.Sports.Neuro
{
    internal class CAiPlayEvaluator : CPlayEvaluatorBase
    {
        private readonly double ShotChance;

        public CAiPlayEvaluator(int difficultyIndex) : base(true)
        {
            ShotChance = NeuroSportConstants.AiDifficultyLevels[difficultyIndex];
        }

        protected override double GetShotChance()
        {
            return ShotChance;
        }
    }
}
