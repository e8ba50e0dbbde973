/*
 * Minimises the objective from one random start by stepping along orthonormal directions in a
 * space where each parameter is scaled by its range. After an improving trial, a direction's step
 * triples; after a failing one it reverses at half size. When every direction has both succeeded
 * and failed in a stage, the directions are rebuilt from the accumulated moves and every step is
 * reset to delta. The best point so far is kept in _result, and progress is reported after each
 * trial.
 */
using System;
using TIME.Tools.Reflection;

namespace TIME.Tools.Optimisation
{
    /// <summary>
    /// One search by Rosenbrock's rotating coordinates method from a random point. Along each
    /// direction a trial step is taken; a better point is kept and the step tripled, otherwise
    /// the step is reversed and halved. Once every direction has had a success and a failure, the
    /// directions are turned (Gram-Schmidt) towards the progress made. Parameters are scaled to
    /// their ranges; the search stops after maxIterations model runs or when the steps vanish.
    /// </summary>
    [Serializable]
    public class RosenbrockSearch : OptimiserModelConfiguration
    {
        /// <summary>
        /// A step at or below this size counts as vanished. A rebuilt direction with a norm below
        /// it makes rotate keep the old directions.
        /// </summary>
        private const double SmallestStep = 1e-12;

        public RosenbrockSearch(RosenbrockOptimiser optimiser) : base(optimiser)
        {
            maxIterations = optimiser.maxIterations;
            delta = optimiser.delta;
        }

        public double delta { get; set; }

        public void search()
        {
            aw = false;
            _startOptimisation = DateTime.Now;
            ParameterSet x = getRandomPointInParamSpace();
            x.enforceBoundaries = true;
            minimisableObjectiveValue(x);
            _result = x;
            setParamHistory(x, "Starting point");

            AccessorMemberInfo[] parameters = optimisedParameters(x);
            int n = parameters.Length;
            double[][] directions = new double[n][];
            for (int i = 0; i < n; i++)
            {
                directions[i] = new double[n];
                directions[i][i] = 1;
            }
            double[] steps = initialSteps(n);
            double[] moved = new double[n];
            bool[] success = new bool[n], failure = new bool[n];

            // Also ends once every step has shrunk to 1e-12 or less. With delta 0.1, a direction
            // needs 37 straight failures to get there, since 0.1/2^37 is about 7.3e-13.
            while (!aw && nbRuns < maxIterations && n > 0 && Array.Exists(steps, s => Math.Abs(s) > SmallestStep))
            {
                for (int i = 0; i < n && !aw && nbRuns < maxIterations; i++)
                {
                    ParameterSet y = new ParameterSet(x);
                    for (int j = 0; j < n; j++)
                    {
                        double range = x.maximum(parameters[j]) - x.minimum(parameters[j]);
                        // The step is scaled per parameter by its range. For example, step 0.1
                        // along direction (0.6, 0.8) with ranges 10 and 1 moves the parameters by
                        // 0.6 and 0.08.
                        y[parameters[j]] = x[parameters[j]] + steps[i] * directions[i][j] * range;
                    }
                    minimisableObjectiveValue(y);
                    if (y.CompareTo(x) < 0)
                    {
                        x = y;
                        moved[i] += steps[i];
                        steps[i] *= 3;
                        success[i] = true;
                        _result = x;
                        setParamHistory(x, "Better point after " + nbRuns + " runs");
                    }
                    else
                    {
                        // Failures reverse and halve the step, for example 0.1, then -0.05, then
                        // 0.025.
                        steps[i] *= -0.5;
                        failure[i] = true;
                    }
                    _latestPoint = x;
                    _advancementStatus = Math.Min(1.0, (double) nbRuns / Math.Max(1, maxIterations));
                    OnAdvanced(EventArgs.Empty);
                }
                // A stage completes only when every direction has both succeeded and failed.
                if (Array.TrueForAll(success, b => b) && Array.TrueForAll(failure, b => b))
                {
                    directions = rotate(directions, moved);
                    steps = initialSteps(n);
                    moved = new double[n];
                    success = new bool[n];
                    failure = new bool[n];
                }
            }
            _result = x;
            _advancementStatus = 1.0;
            _endOptimisation = DateTime.Now;
        }

        private double[] initialSteps(int n)
        {
            double[] steps = new double[n];
            for (int i = 0; i < n; i++) steps[i] = delta;
            return steps;
        }

        /// <summary>
        /// New orthonormal directions, the first along the whole progress of the stage
        /// </summary>
        private static double[][] rotate(double[][] directions, double[] moved)
        {
            // Gram-Schmidt on the sums a_i = Σ_{k≥i} moved[k]·d_k, so the first new direction
            // points along the stage's whole progress. If a sum collapses, for example when
            // moved[n-1] is 0 and a_{n-1} is zero, the old directions are returned unchanged.
            int n = directions.Length;
            double[][] result = new double[n][];
            for (int i = 0; i < n; i++)
            {
                double[] a = new double[n];
                for (int k = i; k < n; k++)
                    for (int j = 0; j < n; j++)
                        a[j] += moved[k] * directions[k][j];
                for (int p = 0; p < i; p++)
                {
                    double dot = 0;
                    for (int j = 0; j < n; j++) dot += a[j] * result[p][j];
                    for (int j = 0; j < n; j++) a[j] -= dot * result[p][j];
                }
                double norm = 0;
                for (int j = 0; j < n; j++) norm += a[j] * a[j];
                norm = Math.Sqrt(norm);
                if (norm < SmallestStep) return directions;
                for (int j = 0; j < n; j++) a[j] /= norm;
                result[i] = a;
            }
            return result;
        }
    }
}
