using System;
using TIME.Tools.Reflection;

namespace TIME.Tools.Optimisation
{
    /// <summary>
    /// One downhill pattern search (Hooke and Jeeves) from a random point: each parameter in turn
    /// is moved up or else down by its step (delta times its range) when that improves; after an
    /// improving exploration the search jumps on the same way again (pattern move) while that
    /// pays; when nothing improves the steps are halved, at most nbHalving times, all within
    /// maxIterations model runs.
    /// </summary>
    [Serializable]
    public class PatternSearch : OptimiserModelConfiguration
    {
        public PatternSearch(PatternSearchOptimiser optimiser) : base(optimiser)
        {
            maxIterations = optimiser.maxIterations;
            delta = optimiser.delta;
            nbHalving = optimiser.nbHalving;
        }

        public double delta { get; set; }

        public int nbHalving { get; set; }

        public double objectiveOfResult
        {
            get { return _result == null ? double.NaN : _result.objValue; }
        }

        public double minimisableObjectiveOfResult
        {
            get { return minimisableObjValue; }
        }

        public void search()
        {
            aw = false;
            _startOptimisation = DateTime.Now;
            ParameterSet x = getRandomPointInParamSpace();
            x.enforceBoundaries = true;
            minimisableObjectiveValue(x);
            advanceTo(x, "Starting point");

            AccessorMemberInfo[] parameters = optimisedParameters(x);
            double[] steps = new double[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                steps[i] = delta * (x.maximum(parameters[i]) - x.minimum(parameters[i]));
            }

            int halvings = 0;
            while (!aw && nbRuns < maxIterations)
            {
                ParameterSet y = explore(x, parameters, steps);
                if (y.CompareTo(x) < 0)
                {
                    // pattern moves: keep going the way the exploration went while it pays
                    while (!aw && nbRuns < maxIterations)
                    {
                        ParameterSet pattern = new ParameterSet(y);
                        foreach (AccessorMemberInfo p in parameters)
                        {
                            pattern[p] = 2 * y[p] - x[p];
                        }
                        x = y;
                        minimisableObjectiveValue(pattern);
                        if (pattern.CompareTo(_result) < 0) advanceTo(pattern, "Pattern move after " + nbRuns + " runs");
                        ParameterSet z = explore(pattern.CompareTo(x) < 0 ? pattern : x, parameters, steps);
                        if (z.CompareTo(x) >= 0) break;
                        y = z;
                    }
                    continue;
                }
                if (halvings >= nbHalving) break;
                halvings++;
                for (int i = 0; i < steps.Length; i++) steps[i] /= 2;
            }
            _advancementStatus = 1.0;
            _endOptimisation = DateTime.Now;
            OnAdvanced(EventArgs.Empty);
        }

        /// <summary>
        /// Moves each parameter in turn up, or else down, by its step when that improves on the
        /// best point so far, which is returned
        /// </summary>
        private ParameterSet explore(ParameterSet start, AccessorMemberInfo[] parameters, double[] steps)
        {
            ParameterSet x = start;
            for (int i = 0; i < parameters.Length && !aw && nbRuns < maxIterations; i++)
            {
                foreach (int sign in new[] {1, -1})
                {
                    if (nbRuns >= maxIterations) break;
                    ParameterSet y = new ParameterSet(x);
                    y[parameters[i]] = x[parameters[i]] + sign * steps[i];
                    if (y[parameters[i]] == x[parameters[i]]) continue;
                    minimisableObjectiveValue(y);
                    if (y.CompareTo(x) < 0)
                    {
                        x = y;
                        if (y.CompareTo(_result) < 0) advanceTo(y, "Better point after " + nbRuns + " runs");
                        break;
                    }
                }
            }
            return x;
        }

        private void advanceTo(ParameterSet x, string comment)
        {
            _result = x;
            _latestPoint = x;
            setParamHistory(x, comment);
            _advancementStatus = Math.Min(1.0, (double) nbRuns / Math.Max(1, maxIterations));
            OnAdvanced(EventArgs.Empty);
        }
    }
}
