using System;
using System.Collections.Generic;
using TIME.Tools.Reflection;

namespace TIME.Tools.Optimisation
{
    /// <summary>
    /// A complex of m points of a shuffled complex evolution, evolved by competitive complex
    /// evolution: beta times, q points are drawn (the better a point, the likelier) and alpha times
    /// the worst of them is replaced by its reflection through the centroid of the others, or
    /// failing that by the contraction towards it, or failing that by a random point of the
    /// smallest box holding the complex.
    /// </summary>
    [Serializable]
    public class Complex : OptimiserModelConfiguration
    {
        private readonly int _m;
        private readonly int _q;
        private readonly int _alpha;
        private readonly int _beta;
        private readonly ParameterSet[] _points;

        public Complex(int m, int q, int alpha, int beta, ParameterSet[] points, ShuffledComplexEvolution sce) : base(sce)
        {
            _m = m;
            _q = Math.Min(Math.Max(2, q), m);
            _alpha = alpha;
            _beta = beta;
            _points = points;
            Array.Sort(_points);
        }

        public int m
        {
            get { return _m; }
        }

        public ParameterSet[] points
        {
            get { return _points; }
        }

        public bool CreateRandomIfReflectionOutOfBounds { get; set; }

        public double minObjValue
        {
            get { return _points[0].minimisableObjValue; }
        }

        public void evolve()
        {
            if (_m < 2) return;
            AccessorMemberInfo[] parameters = optimisedParameters(_points[0]);
            for (int b = 0; b < _beta && !aw; b++)
            {
                int[] chosen = choose();
                ParameterSet[] sub = Array.ConvertAll(chosen, i => _points[i]);
                for (int a = 0; a < _alpha && !aw; a++)
                {
                    Array.Sort(sub);
                    ParameterSet worst = sub[sub.Length - 1];
                    ParameterSet centroid = new ParameterSet(worst);
                    foreach (AccessorMemberInfo p in parameters)
                    {
                        double sum = 0;
                        for (int i = 0; i < sub.Length - 1; i++) sum += sub[i][p];
                        centroid.paramSpec(p).Value = sum / (sub.Length - 1);
                    }
                    ParameterSet candidate = pointBetween(centroid, worst, -1.0, parameters);
                    if (candidate == null) candidate = randomPointInComplex(worst, parameters);
                    minimisableObjectiveValue(candidate);
                    if (candidate.CompareTo(worst) >= 0)
                    {
                        candidate = pointBetween(centroid, worst, 0.5, parameters);
                        minimisableObjectiveValue(candidate);
                        if (candidate.CompareTo(worst) >= 0)
                        {
                            candidate = randomPointInComplex(worst, parameters);
                            minimisableObjectiveValue(candidate);
                        }
                    }
                    sub[sub.Length - 1] = candidate;
                    nbIteration++;
                }
                Array.Sort(sub);
                Array.Sort(chosen);
                for (int i = 0; i < chosen.Length; i++) _points[chosen[i]] = sub[i];
                Array.Sort(_points);
                _result = _latestPoint = _points[0];
                setParamHistory(_points[0], "Best point of the complex after " + nbRuns + " runs");
                _advancementStatus = (b + 1.0) / _beta;
                OnAdvanced(EventArgs.Empty);
            }
        }

        /// <summary>
        /// q distinct indices, index i (best first) drawn with a weight of m - i
        /// </summary>
        private int[] choose()
        {
            List<int> chosen = new List<int>();
            while (chosen.Count < _q)
            {
                double total = 0;
                for (int i = 0; i < _m; i++)
                    if (!chosen.Contains(i)) total += _m - i;
                double r = nextRandomDouble() * total;
                for (int i = 0; i < _m; i++)
                {
                    if (chosen.Contains(i)) continue;
                    r -= _m - i;
                    if (r < 0 || i == _m - 1)
                    {
                        chosen.Add(i);
                        break;
                    }
                }
            }
            return chosen.ToArray();
        }

        /// <summary>
        /// centroid + factor * (worst - centroid); a point out of bounds is brought back on them
        /// unless CreateRandomIfReflectionOutOfBounds, in which case null is returned
        /// </summary>
        private ParameterSet pointBetween(ParameterSet centroid, ParameterSet worst, double factor, AccessorMemberInfo[] parameters)
        {
            ParameterSet result = new ParameterSet(worst);
            foreach (AccessorMemberInfo p in parameters)
            {
                double v = centroid[p] + factor * (worst[p] - centroid[p]);
                double bounded = Math.Max(result.minimum(p), Math.Min(result.maximum(p), v));
                if (bounded != v && CreateRandomIfReflectionOutOfBounds) return null;
                result.paramSpec(p).Value = bounded;
            }
            return result;
        }

        private ParameterSet randomPointInComplex(ParameterSet template, AccessorMemberInfo[] parameters)
        {
            ParameterSet result = new ParameterSet(template);
            foreach (AccessorMemberInfo p in parameters)
            {
                double min, max;
                ParameterSet.GetSmallestIntervalForValues(_points, p, out min, out max);
                result.paramSpec(p).Value = min + (max - min) * nextRandomDouble();
            }
            return result;
        }
    }
}
