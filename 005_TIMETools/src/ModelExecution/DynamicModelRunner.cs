/*
 * Wraps a ModelRunner so a model can run itself when its input series change. play registers an
 * input series with the runner, subscribes this observer to it and keeps one series per member
 * name, so a replaced series is unsubscribed. update then triggers run when runOnNotification is
 * set. run rewinds the runner, applies any state initializer and executes with the model and
 * output series silenced, with BeforeRun and AfterRun raised around that sequence. setRunPeriod
 * sets the period and then initialises the output series for it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

using TIME.Core;
using TIME.DataTypes;
using TIME.Tools.Reflection;

namespace TIME.Tools.ModelExecution
{
    /// <summary>
    /// provides class to create dynamic components using model runners - at present only useful for unit tests.
    /// </summary>
    public class DynamicModelRunner : Observer, ITimeSeriesProvider, IRunner, ITemporalSimulation, IPeriodDefinition
    {

        #region Encapsulated model runner

        private ModelRunner _runner;

        public bool runOnNotification
        {
            get { return _runOnNotification; }
            set { _runOnNotification = value; }
        }

        public ModelRunner runner
        {
            get { return _runner; }
        }

        #endregion


        /// <summary>
        /// notified by time series will call this update function to trigger update
        /// when model interval data arrives
        /// </summary>
        /// <param name="s"></param>
        public void update(Subject s)
        {
            // Notifications are ignored until runOnNotification is set. The constructors leave it
            // false, so by default a change in a played series does not run the model.
            if (_runOnNotification)
            {
                run();
            }
        }

        /// <summary>
        /// remove subscriptions to any timeseries associated with this instance
        /// </summary>
        public void removeSubscriptions()
        {
            foreach (TimeSeries ts in _memberNameToTS.Values)
            {
                ts.unsubscribe(this);
            }
        }
        /// <summary>
        /// Every public constructor chains here, so the subscription table exists before play is
        /// called.
        /// </summary>
        protected DynamicModelRunner()
        {
            _memberNameToTS = new Hashtable();
            _runOnNotification = false;
        }


        public DynamicModelRunner(Type modelType)
            : this()
        {
            _runner = new ModelRunner(modelType);
        }

        public DynamicModelRunner(Model model)
            : this()
        {
            _runner = new ModelRunner((IModel)model);
        }

        public DynamicModelRunner(ModelRunner modelRunner)
            : this()
        {
            _runner = modelRunner;
        }

        /// <summary>
        /// allow the user to say when the strategy is to be executed
        /// </summary>
        protected bool _runOnNotification;

        #region Association to timeseries members of model

        private Hashtable _memberNameToTS;

        #endregion


        #region Encapsulated model runner functionality

        public void reset()
        {
            _runner.reset();
        }

        /// <summary>
        /// A null series returns before the runner or the subscriptions are touched.
        /// </summary>
        public void play(string modelMemberName, TimeSeries ts)
        {
            if (ts == null)
                return;

            _runner.play(modelMemberName, ts);

            // Only one series per member name stays subscribed: the previous one is unsubscribed
            // before the new one is subscribed and stored.
            if (_memberNameToTS.ContainsKey(modelMemberName))
            {
                TimeSeries overWrittenTs = _memberNameToTS[modelMemberName] as TimeSeries;
                overWrittenTs.unsubscribe(this);
            }

            ts.subscribe(this);
            _memberNameToTS[modelMemberName] = ts;
        }

        public TimeSeries played(string modelMemberName)
        {
            if (_runner == null)
                return null;
            if (_runner.Model == null)
                return null;
            // The name is resolved to a member of the runner's current model type. Null is
            // returned when there is no runner, no model, or the member is not being played.
            MemberInfo mInfo = AccessorMemberInfo.instance(_runner.Model.GetType(), modelMemberName).member;

            if (!_runner.isPlaying(mInfo))
                return null;

            return _runner.played(mInfo);
        }

        public TimeSeries record(string modelMemberName)
        {
            // A fresh series is created on each call and handed to the runner, so calling twice
            // for the same name passes a second series.
            TimeSeries ts = new TimeSeries();
            _runner.record(modelMemberName, ts);
            return ts;
        }

        public TimeSeries recorded(string modelMemberName)
        {
            if (_runner == null)
                return null;
            if (_runner.Model == null)
                return null;
            MemberInfo mInfo = AccessorMemberInfo.instance(_runner.Model.GetType(), modelMemberName).member;

            if (!_runner.isRecording(mInfo))
                return null;

            return _runner.recorded(mInfo);
        }

        public void setRunPeriod(DateTime start, DateTime end)
        {
            // The new period is set first, and the output series are initialised only after it is
            // in place.
            _runner.SetPeriod(start, end);
            _runner.initOutputTimeSeries();
        }

        public void run()
        {
            if (_runner != null)
            {
                // The order is BeforeRun, rewind, state initializer, silenced execute, AfterRun.
                // If execute throws, the model and outputs stay silenced and AfterRun is not
                // raised.
                onBeforeRun();
                // run the model and capture the outputs
                _runner.rewind();
                setupInitState();
                silenceAll(true);
                _runner.execute();
                silenceAll(false);
                onAfterRun();
            }
        }

        private void setupInitState()
        {
            if (stateInit != null)
            {
                stateInit.SetupStateInitialization(this);
            }
        }

        private void silenceAll(bool silence)
        {
            // Silence is set on the model when one is present and on every sorted output series;
            // input series are left as they are.
            ISubject model = _runner.Model;
            if (model != null)
                model.silence = silence;

            TimeSeries[] outputs = _runner.sortedOutputs();
            foreach (TimeSeries ts in outputs)
                ts.silence = silence;
        }

        #endregion

        #region Before/after run events

        public event EventHandler BeforeRun;
        public event EventHandler AfterRun;

        private void onBeforeRun()
        {
            if (BeforeRun != null)
                BeforeRun(this, EventArgs.Empty);
        }

        private void onAfterRun()
        {
            if (AfterRun != null)
                AfterRun(this, EventArgs.Empty);
        }

        #endregion

        #region ITimeSeriesProvider interface implementation

        /// <summary>
        /// Inputs come first, followed by outputs, each in the runner's sorted order.
        /// </summary>
        public TimeSeries[] timeSeries
        {
            get
            {
                // gather up inputs
                List<TimeSeries> list = new List<TimeSeries>();
                list.AddRange(_runner.sortedInputs());

                // gather up outputs
                list.AddRange(_runner.sortedOutputs());

                return list.ToArray();
            }
        }

        #endregion
        #region IRunner Interface methods
        public void Execute()
        {
            this.run();
        }
        #endregion
        #region ISimulation Interface methods
        /// <summary>
        /// This is only stored here. setupInitState passes this runner to it on each run after
        /// rewind, and skips it when it is null.
        /// </summary>
        ISimulationStateInitialization stateInit;
        public void UseStateInitializer(ISimulationStateInitialization stateInit)
        {
            this.stateInit = stateInit;
        }

        public DateTime StartDate
        {
            get { return this.runner.StartDate; }
        }
        public DateTime EndDate
        {
            get { return this.runner.EndDate; }
        }

        public void SetPeriod(DateTime startDate, DateTime endDate)
        {
            this.setRunPeriod(startDate, endDate);
        }
        #endregion
    }
}
