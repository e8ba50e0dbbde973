using System;
using System.Collections.Generic;
using System.Reflection;
using TIME.Core;
using TIME.DataTypes;
using TIME.Science.Probability.RandomNumbers;
using TIME.Tools.Reflection;

namespace TIME.Tools.Optimisation
{
    /// <summary>
    /// The common part of the optimisers: evaluates parameter sets by running the configured model
    /// and asking the objective calculator, draws random points in the parameter space, keeps the
    /// best result, the history of parameter sets and the usage counts, and raises Advanced.
    /// </summary>
    [Serializable]
    public abstract class OptimiserModelConfiguration : ModelConfiguration
    {
        protected ObjectiveCalculator _objCalculator;
        protected ParameterSet _result;
        protected ParameterSet _latestPoint;
        protected ParameterSets _parameterSets = new ParameterSets();
        protected double _advancementStatus;
        protected DateTime _startOptimisation = DateTime.Now;
        protected DateTime _endOptimisation = DateTime.Now;

        /// <summary>
        /// Abort flag: set by stop()
        /// </summary>
        protected bool aw;

        private ParameterSet _parameterSpace;

        protected OptimiserModelConfiguration(Type modelType) : base(modelType)
        {
        }

        /// <summary>
        /// A configuration of the same model, series and objective (copied) as the source
        /// </summary>
        protected OptimiserModelConfiguration(OptimiserModelConfiguration source) : base(source)
        {
            if (source._objCalculator != null) objCalculator = source._objCalculator.copy();
            _parameterSpace = source._parameterSpace;
        }

        public event AdvancedEventHandler Advanced;

        protected void OnAdvanced(EventArgs e)
        {
            if (Advanced != null) Advanced(this, e);
        }

        /// <summary>
        /// The objective; it is given the recorded series of the outputs it compares
        /// </summary>
        public ObjectiveCalculator objCalculator
        {
            get { return _objCalculator; }
            set
            {
                _objCalculator = value;
                if (value == null) return;
                foreach (KeyValuePair<MemberInfo, TimeSeries> entry in _recorded)
                {
                    value.setData(entry.Key, entry.Value);
                }
            }
        }

        public ParameterSet result
        {
            get { return _result; }
        }

        public ParameterSet latestPoint
        {
            get { return _latestPoint; }
        }

        public ParameterSets parameterSets
        {
            get { return _parameterSets; }
        }

        /// <summary>
        /// The fraction of the optimisation done
        /// </summary>
        public double completion
        {
            get { return _advancementStatus; }
        }

        public double minimisableObjValue
        {
            get { return _result == null ? double.NaN : _result.minimisableObjValue; }
        }

        public int nbRuns { get; set; }

        public int nbIteration { get; set; }

        public int nbFunctionEvaluation { get; set; }

        public int maxIterations { get; set; }

        /// <summary>
        /// The parameters of the model instance, with their ranges: the space the points are drawn in
        /// </summary>
        protected ParameterSet parameterSpace
        {
            get
            {
                if (_parameterSpace == null) _parameterSpace = new ParameterSet(model);
                return _parameterSpace;
            }
        }

        public virtual void stop()
        {
            aw = true;
        }

        /// <summary>
        /// Runs the model, reset and given the parameter set, and stores in the set the objective
        /// value of the run and its minimisable value, which it returns
        /// </summary>
        public double minimisableObjectiveValue(ParameterSet ps)
        {
            IModel m = (IModel) model;
            m.reset();
            ps.applyParametersTo(m);
            runner.execute();
            foreach (KeyValuePair<MemberInfo, TimeSeries> entry in _recorded)
            {
                _objCalculator.setData(entry.Key, entry.Value);
            }
            nbRuns++;
            nbFunctionEvaluation++;
            ps.minimisableObjValue = _objCalculator.MinimisableValue;
            ps.objValue = _objCalculator.Value;
            return ps.minimisableObjValue;
        }

        public double nextRandomDouble()
        {
            return RandomNumberGenerator.nextRandomDouble();
        }

        /// <summary>
        /// A copy of the parameter space with each free parameter drawn uniformly within its range
        /// </summary>
        public ParameterSet getRandomPointInParamSpace()
        {
            ParameterSet ps = new ParameterSet(parameterSpace);
            foreach (AccessorMemberInfo ami in optimisedParameters(ps))
            {
                ParameterSpec spec = ps.paramSpec(ami);
                spec.setValue(spec.min + (spec.max - spec.min) * nextRandomDouble());
            }
            return ps;
        }

        /// <summary>
        /// The parameters the searches move: the free ones holding doubles (int parameters keep
        /// the model's value), constraining ones first
        /// </summary>
        protected static AccessorMemberInfo[] optimisedParameters(ParameterSet ps)
        {
            List<AccessorMemberInfo> result = new List<AccessorMemberInfo>();
            foreach (ParameterSpec spec in ps.sortedForOptimisation)
            {
                FieldInfo field = spec.member as FieldInfo;
                Type valueType = field != null ? field.FieldType : ((PropertyInfo) spec.member).PropertyType;
                if (!spec.isFixed && valueType == typeof (double))
                    result.Add(spec.accessor);
            }
            return result.ToArray();
        }

        protected void setParamHistory(ParameterSet ps, string comment)
        {
            _parameterSets.add(comment);
            _parameterSets.add(new ParameterSet(ps));
        }

        protected void setParamHistory(string comment)
        {
            _parameterSets.add(comment);
        }

        protected virtual string usageStatistics()
        {
            return usageStatistics(nbRuns, nbFunctionEvaluation, _endOptimisation - _startOptimisation, GetType().Name);
        }

        protected string usageStatistics(int runs, int functionEvaluations, TimeSpan elapsed, string optimiserName)
        {
            return optimiserName + ": performed " + runs + " runs and " + functionEvaluations + " objective function evaluations in "
                   + elapsed.Hours + "h " + elapsed.Minutes + "min." + elapsed.Seconds + " s" + Environment.NewLine;
        }
    }
}
