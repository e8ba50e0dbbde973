/*
 * Keeps a model type and the series to play into its inputs and record from its outputs. It builds
 * the model instance and its runner only on demand, through the factory, and hands every stored
 * series to each new runner. play and record store a pair for later instances and also pass it to
 * a runner that already exists. A model is only created when runner or model is first read, or
 * when initModelInstances is called, which replaces the current instance and runner.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using TIME.DataTypes;
using TIME.Tools.ModelExecution;

namespace TIME.Tools.Optimisation
{
    /// <summary>
    /// A model type with the series played into its inputs and recorded from its outputs, and the
    /// runner (from ModelRunnerFactory) of its current instance
    /// </summary>
    [Serializable]
    public class ModelConfiguration
    {
        private readonly Type _modelType;
        private IModelRunnerFactory _modelRunnerFactory = new DefaultModelRunnerFactory();
        private ModelRunner _runner;
        /// <summary>
        /// Members are kept as MemberInfo, but runners are given only member.Name, so the runner
        /// matches inputs and outputs by name.
        /// </summary>
        protected readonly List<KeyValuePair<MemberInfo, TimeSeries>> _played = new List<KeyValuePair<MemberInfo, TimeSeries>>();
        protected readonly List<KeyValuePair<MemberInfo, TimeSeries>> _recorded = new List<KeyValuePair<MemberInfo, TimeSeries>>();

        public ModelConfiguration(Type modelType)
        {
            _modelType = modelType;
        }

        /// <summary>
        /// A configuration of the same model type playing and recording the same series
        /// </summary>
        public ModelConfiguration(ModelConfiguration source) : this(source._modelType)
        {
            // The lists are new, so later play or record calls on either configuration do not
            // reach the other. The runner is not taken over; this configuration creates its own on
            // first use.
            _modelRunnerFactory = source._modelRunnerFactory;
            _played.AddRange(source._played);
            _recorded.AddRange(source._recorded);
        }

        public Type modelType
        {
            get { return _modelType; }
        }

        public IModelRunnerFactory ModelRunnerFactory
        {
            get { return _modelRunnerFactory; }
            set { _modelRunnerFactory = value; }
        }

        protected ModelRunner runner
        {
            get
            {
                // Lazy creation: the first read of runner or model builds the instance with every
                // series stored so far.
                if (_runner == null) initModelInstances();
                return _runner;
            }
        }

        public object model
        {
            get { return runner.Model; }
        }

        public void play(MemberInfo member, TimeSeries ts)
        {
            _played.Add(new KeyValuePair<MemberInfo, TimeSeries>(member, ts));
            // A series added after the runner exists is also wired into that runner; without this
            // call it would wait for the next initModelInstances.
            if (_runner != null) _runner.play(member.Name, ts);
        }

        public void record(MemberInfo member, TimeSeries ts)
        {
            _recorded.Add(new KeyValuePair<MemberInfo, TimeSeries>(member, ts));
            if (_runner != null) _runner.record(member.Name, ts);
        }

        /// <summary>
        /// Creates a new model instance and its runner, playing and recording the series
        /// </summary>
        public virtual void initModelInstances()
        {
            // The factory's result is cast to ModelRunner, so it must return that type or one
            // derived from it. Any earlier runner and model instance is dropped here.
            _runner = (ModelRunner) _modelRunnerFactory.CreateModelRunner(_modelType);
            foreach (KeyValuePair<MemberInfo, TimeSeries> entry in _played)
            {
                _runner.play(entry.Key.Name, entry.Value);
            }
            foreach (KeyValuePair<MemberInfo, TimeSeries> entry in _recorded)
            {
                _runner.record(entry.Key.Name, entry.Value);
            }
        }

        public virtual void initModelInstances(ICustomModelConfiguration modelConfiguration)
        {
            initModelInstances();
            // Configure runs after the series are wired, on the model of the runner just created.
            modelConfiguration.Configure(model);
        }
    }
}
