/*
 * Drives a single model through time: a Player feeds played time series into model members, the
 * model steps, and a Recorder captures output members into recorded series. findPeriod works out
 * the run period and step again whenever the dates are read or a run is prepared, so they follow
 * the series played so far unless SetPeriod has fixed the dates. execute sets up state, sizes the
 * outputs and rewinds the clock before stepping, and chooses between reading series by date or by
 * step index. Values stored in dataToUpdate are put back into the model after each reset.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using TIME.Core;
using TIME.DataTypes;
using TIME.Tools.ModelExecution;
using TIME.Tools.Reflection;

namespace TIME.Tools
{
    /// <summary>
    /// Runs one model over a simulation time: at each step the player sets the played time series
    /// into the model's inputs, the model runs its time step and the recorder records its outputs.
    /// Unless a period is set, the run covers the period shared by the played series, at the
    /// smallest of their time steps.
    /// </summary>
    public class ModelRunner : IModelRunner, IPointTimeSeriesSimulation
    {
        private IModel model;
        private Type modelType;
        private bool useFastTimeSeriesIndexing;
        /// <summary>
        /// Each runner owns its own player, recorder and clock, and execute drives all three
        /// together.
        /// </summary>
        private Player player = new Player();
        private Recorder recorder = new Recorder();
        private SimulationTime simulationTime = new SimulationTime();
        /// <summary>
        /// Set by SetPeriod and never cleared; after that, findPeriod leaves the start and end
        /// alone.
        /// </summary>
        private bool periodSet;
        private ISimulationStateInitialization stateInit;
        /// <summary>
        /// Member values to restore after model.reset. The public dataToUpdate view is this same
        /// dictionary, so callers add to it directly.
        /// </summary>
        private Dictionary<MemberInfo, object> _dataToUpdate = new Dictionary<MemberInfo, object>();

        public ModelRunner(Type modelType) : this(modelType, false)
        {
        }

        public ModelRunner(Type modelType, bool useFastTimeSeriesIndexing)
        {
            this.modelType = modelType;
            this.useFastTimeSeriesIndexing = useFastTimeSeriesIndexing;
            // The model type needs a public parameterless constructor for this call.
            model = (IModel) Activator.CreateInstance(modelType);
        }

        /// <summary>
        /// A runner built around an existing model never uses fast indexing, since the flag keeps
        /// its default of false.
        /// </summary>
        public ModelRunner(IModel model)
        {
            this.model = model;
            modelType = model.GetType();
        }

        public IModel Model
        {
            get { return model; }
        }

        public Type ModelType
        {
            get { return modelType; }
        }

        public IDictionary<MemberInfo, object> dataToUpdate
        {
            get { return _dataToUpdate; }
        }

        #region Period

        public DateTime StartDate
        {
            get
            {
                // Reading the dates recomputes the period, so they can change as series are added
                // to the player.
                findPeriod();
                return simulationTime.Start;
            }
        }

        public DateTime EndDate
        {
            get
            {
                findPeriod();
                return simulationTime.End;
            }
        }

        public void SetPeriod(DateTime startDate, DateTime endDate)
        {
            simulationTime.Start = startDate;
            simulationTime.End = endDate;
            periodSet = true;
        }

        public void UseStateInitializer(ISimulationStateInitialization stateInit)
        {
            this.stateInit = stateInit;
        }

        public ISimulationStateInitialization StateInitializer
        {
            get { return stateInit; }
        }

        private void findPeriod()
        {
            TimeSeries[] played = player.getTimeSeries();
            TimeStep step = TimeTools.smallestStep(TimeTools.timeSteps(played));
            // If no step is found, the previous step is kept. The step still follows the played
            // series even after SetPeriod.
            if (step != null)
            {
                simulationTime.TimeStep = step;
            }
            if (!periodSet && played.Length > 0)
            {
                TemporalCharacteristics tc = TimeTools.findTemporalCharacteristics(played, DateTime.MinValue, DateTime.MaxValue);
                simulationTime.Start = tc.start;
                simulationTime.End = tc.end;
            }
        }

        #endregion

        #region Running

        /// <summary>
        /// Resets the model and sets again the values assigned to its members
        /// </summary>
        public void reset()
        {
            model.reset();
            // Putting the stored values back after model.reset keeps assigned members from being
            // lost between runs.
            foreach (KeyValuePair<MemberInfo, object> entry in _dataToUpdate)
            {
                AccessorMemberInfo.SetValue(model, entry.Key, entry.Value);
            }
        }

        public void rewind()
        {
            findPeriod();
            simulationTime.rewind();
        }

        /// <summary>
        /// Sizes the recorded series to the run period
        /// </summary>
        public void initOutputTimeSeries()
        {
            findPeriod();
            recorder.initTimeSeries(simulationTime.Start, simulationTime.End, simulationTime.TimeStep);
        }

        public void execute()
        {
            // State initialisation comes first, so it acts before the outputs are sized and the
            // clock is rewound.
            if (stateInit != null)
            {
                stateInit.SetupStateInitialization(this);
            }
            // This also calls findPeriod, so the Start, End and TimeStep used below are current.
            initOutputTimeSeries();
            player.Initialise();
            simulationTime.rewind();

            IFastIndexingSupport fastPlayer = player;
            IFastIndexingSupport fastRecorder = recorder;
            // indexing by step reads the played series as they are, so not for models with temporal offsets
            bool fast = useFastTimeSeriesIndexing && !(model is ITemporalOffset)
                && fastPlayer.SupportsFastIndexing && fastRecorder.SupportsFastIndexing;
            // Player and recorder are set up from the same start and step, so a given index means
            // the same time for both.
            if (fast)
            {
                fastPlayer.SetupFastIndexing(simulationTime.Start, simulationTime.TimeStep);
                fastRecorder.SetupFastIndexing(simulationTime.Start, simulationTime.TimeStep);
            }

            // The clock is ticked before the model runs, so each step's inputs, run and record all
            // use the time after the tick. index starts at 0, grows by one with each tick, and the
            // loop ends once Now reaches End.
            for (int index = 0; simulationTime.Now < simulationTime.End; index++)
            {
                simulationTime.TickToNextTimeStep();
                model.simulationNow = simulationTime.Now;
                model.timeStepInSeconds = simulationTime.timeStepInSeconds;
                if (fast)
                {
                    fastPlayer.PerformFastIndexingAction(index);
                    model.runTimeStep();
                    fastRecorder.PerformFastIndexingAction(index);
                }
                else
                {
                    // The slow path hands the current date to the player and the recorder, and
                    // they look up values by it.
                    player.setInputs(simulationTime.Now, simulationTime.timeStepInSeconds);
                    model.runTimeStep();
                    recorder.recordValues(simulationTime.Now);
                }
            }
        }

        #endregion

        #region Playing and recording

        public void play(string memberName, TimeSeries ts)
        {
            player.play(ts, memberName, model);
        }

        public void Play(string memberName, TimeSeries ts)
        {
            play(memberName, ts);
        }

        public void record(string memberName, TimeSeries ts)
        {
            recorder.record(ts, memberName, model);
        }

        /// <summary>
        /// Unlike record(string, TimeSeries), this passes no series to the recorder and returns the
        /// one it uses.
        /// </summary>
        public TimeSeries Record(string memberName)
        {
            return recorder.record(memberName, model);
        }

        public void record(IDataManagementItem item)
        {
            recorder.record(item);
        }

        public bool isPlaying(MemberInfo member)
        {
            return player.Contains(model, member);
        }

        public TimeSeries played(MemberInfo member)
        {
            return player.getTimeSeries(member, model);
        }

        public TimeSeries GetPlayed(string memberName)
        {
            return player.getTimeSeries(memberName, model);
        }

        public TimeSeries GetRecorded(string memberName)
        {
            return recorder.getTimeSeries(memberName, model);
        }

        public bool isRecording(MemberInfo member)
        {
            return recorder.Contains(model, member);
        }

        public TimeSeries recorded(MemberInfo member)
        {
            return recorder.getTimeSeries(member, model);
        }

        public string[] GetPlayedVariableNames()
        {
            return itemNames(player);
        }

        public string[] GetRecordedVariableNames()
        {
            return itemNames(recorder);
        }

        /// <summary>
        /// The played series, in the order of the names of the members they are played into
        /// </summary>
        public TimeSeries[] sortedInputs()
        {
            return sortedSeries(player);
        }

        /// <summary>
        /// The recorded series, in the order of the names of the members they record
        /// </summary>
        public TimeSeries[] sortedOutputs()
        {
            return sortedSeries(recorder);
        }

        private static string[] itemNames(PlayerRecorder pr)
        {
            // Names come in the order of pr.items, unsorted, unlike sortedInputs and
            // sortedOutputs.
            List<string> names = new List<string>();
            foreach (ReflectedItem item in pr.items)
            {
                names.Add(item.itemName);
            }
            return names.ToArray();
        }

        private static TimeSeries[] sortedSeries(PlayerRecorder pr)
        {
            List<ReflectedItem> items = new List<ReflectedItem>(pr.items);
            // Ordinal comparison sorts by character code, whatever the culture, so "Zeta" comes
            // before "alpha".
            items.Sort((a, b) => string.CompareOrdinal(a.itemName, b.itemName));
            List<TimeSeries> result = new List<TimeSeries>();
            foreach (ReflectedItem item in items)
            {
                TimeSeries ts = pr.getTimeSeries(item);
                // Items without a series are skipped, so the array can be shorter than the item
                // list, and its positions need not match the name lists.
                if (ts != null)
                {
                    result.Add(ts);
                }
            }
            return result.ToArray();
        }

        #endregion
    }
}
