/*
 * Shot evaluator for the player, with no first-shot delay, whose chance comes from the EEG graded
 * score and is zero while the EEG reports an error.
 */
using SolviZa.LemonCore.Eeg;

namespace SolviZa.LemonCore.Sports.Neuro
{
    internal class CEegPlayEvaluator : CPlayEvaluatorBase
    {
        private readonly CEegEvaluator Evaluator;

        public CEegPlayEvaluator(CEegEvaluator evaluator_) : base(false)
        {
            Evaluator = evaluator_;
        }

        protected override double GetShotChance()
        {
            if (Evaluator.AnyEegError)
            {
                return 0;
            }

            var percent = Evaluator.GradedScore;

            // Rounds down to a quarter step: 0.62 becomes 62, then 2, then 50, then 0.5. A graded
            // score of 1 stays 1, and anything below 0.25 becomes 0.
            var integerValue = (int) (percent*100);
            var rounded = integerValue/25;
            integerValue = rounded*25;

            percent = integerValue/100f;

            return percent;
        }
    }
}
