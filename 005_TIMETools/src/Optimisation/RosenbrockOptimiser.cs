/*
 * Repeats an independent RosenbrockSearch numSearches times, each from its own random start point.
 * It sums their run and evaluation counts, gathers their parameter history, and keeps the best
 * result by CompareTo. current exposes the search in progress so that stop can halt it mid-search,
 * not only between searches.
 */
using System;

namespace TIME.Tools.Optimisation
{
    /// <summary>
    /// Runs numSearches Rosenbrock searches from random points and keeps the best result
    /// </summary>
    [Serializable]
    public class RosenbrockOptimiser : OptimiserModelConfiguration, IGenericOptimiser
    {
        private int _numSearches = 1;
        private RosenbrockSearch current;

        public RosenbrockOptimiser(Type modelType) : base(modelType)
        {
            maxIterations = 200;
            delta = 0.1;
        }

        public int numSearches
        {
            get { return _numSearches; }
            // Clamped so that zero or a negative count still gives one search.
            set { _numSearches = Math.Max(1, value); }
        }

        /// <summary>
        /// Initial step, as a fraction of the parameters' ranges
        /// </summary>
        public double delta { get; set; }

        public ParameterSet calibratedParameters
        {
            get { return _result; }
        }

        public void optimise()
        {
            aw = false;
            _result = null;
            _startOptimisation = DateTime.Now;
            // The loop ends early once aw is set, which leaves the best result of the finished
            // searches.
            for (int i = 0; i < numSearches && !aw; i++)
            {
                RosenbrockSearch search = current = new RosenbrockSearch(this);
                search.search();
                nbRuns += search.nbRuns;
                nbFunctionEvaluation += search.nbFunctionEvaluation;
                _parameterSets.add(search.parameterSets);
                // Only a strictly better result replaces the kept one, so on a tie the earlier
                // search wins.
                if (_result == null || search.result.CompareTo(_result) < 0)
                    _result = search.result;
                _latestPoint = _result;
                // Progress counts finished searches; for example, the second of three gives 2/3.
                _advancementStatus = (i + 1.0) / numSearches;
                OnAdvanced(EventArgs.Empty);
            }
            _endOptimisation = DateTime.Now;
        }

        public override void stop()
        {
            base.stop();
            if (current != null) current.stop();
        }

        public double progressReport()
        {
            return _advancementStatus;
        }

        public string summary()
        {
            return "Rosenbrock searches" + Environment.NewLine + (_result == null ? "no result" + Environment.NewLine : _result + usageStatistics());
        }
    }
}
