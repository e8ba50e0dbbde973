/*
 * Drives a whole simulation. run rewinds the SimulationTime, lets the recorder size its series,
 * asks the ExecutionSequencer for an order over the network's nodes, and then ticks until Now
 * reaches End. Each tick calls runTimeStep, which feeds player inputs for the step, runs every
 * connector in that order through execute, and then has the recorder store values for the same
 * instant. Events fire around the run, each step and each model. init supplies a default
 * sequencer, clock, Player and Recorder, which can be replaced through fields or properties.
 */
using System;
using System.Xml.Serialization;
using TIME.Core;
using TIME.DataTypes;
using TIME.Core.Metadata;

namespace TIME.Tools.ModelExecution
{
    /// <summary>
    /// The Runner objects executes a whole simulation.
    /// </summary>
    public class SystemRunner : Subject, ITemporalSystemRunner, IRunner
    {
        #region IRunner Members

        /// <summary>
        /// Executes all the processes in the right order
        /// </summary>
        virtual public void run()
        {
            simulationTime.rewind();

            onBeforeRun();
            recorder.initTimeSeries(simulationTime.Start, simulationTime.End, simulationTime.TimeStep);
            // The order is computed after BeforeRun, so nodes added by its handlers are included.
            // It is cached in execOrder and returned by ExecOrder, which stays null until the
            // first run.
            execOrder = _sequencer.executionOrder(network.Nodes);
            // Daily from 1 Jan to 3 Jan: Now starts at 31 Dec after rewind, and the body runs for
            // 1, 2 and 3 Jan, stopping once Now equals End.
            while (simulationTime.Now < simulationTime.End)
            {
                simulationTime.TickToNextTimeStep();
                runTimeStep();
            }
            onAfterRun();
        }

        public event EventHandler BeforeRun;
        
        protected void onBeforeRun()
        {
            if (BeforeRun != null)
                BeforeRun(this, EventArgs.Empty);
        }

        public event EventHandler AfterRun;

        protected void onAfterRun()
        {
            if (AfterRun != null)
                AfterRun(this, EventArgs.Empty);
        }

        public event EventHandler BeforeTimeStep;

        protected void onBeforeTimeStep()
        {
            if (BeforeTimeStep != null)
                BeforeTimeStep(this, EventArgs.Empty);
        }

        public event EventHandler AfterTimeStep;

        protected void onAfterTimeStep()
        {
            if (AfterTimeStep != null)
                AfterTimeStep(this, EventArgs.Empty);
        }

        public event EventHandler AfterModelTimeStep;

        protected void onAfterModelTimeStep(ModelConnector connector)
        {
            if (AfterModelTimeStep != null)
                AfterModelTimeStep(this, new ModelConnectorEventArgs(connector));
        }

        protected void runTimeStep()
        {

            onBeforeTimeStep();
            // Inputs are set before any model runs, so each connector in the step sees inputs for
            // the current instant.
            player.setInputs(simulationTime.Now, simulationTime.timeStepInSeconds);
            for (int i = 0; i < execOrder.Length; ++i)
            {
                execute(execOrder[i]);
            }
            // Recording comes after all models have run, so the stored values are this step's
            // outputs, keyed by the same Now.
            recorder.recordValues(simulationTime.Now);
            onAfterTimeStep();
        }

        /// <summary>
        /// execute one Component of the system
        /// </summary>
        protected void execute(ModelConnector model)
        {
            // The connector receives the clock's instant and step length just before it runs;
            // AfterModelTimeStep then fires with it in ModelConnectorEventArgs.
            model.simulationNow = simulationTime.Now;
            model.timeStepLength = simulationTime.timeStepLength;
            model.runTimeStep();
            onAfterModelTimeStep(model);
        }

        #endregion

        #region private data fields

        protected ExecutionSequencer _sequencer;
        protected ModelConnector[] execOrder;
        protected SystemNetwork network;
        /// <summary>
        /// These are public so a caller can swap the player or recorder after construction; init
        /// only provides defaults.
        /// </summary>
        public IPlayer player;
        public IRecorder recorder;
        protected SimulationTime simulationTime;
        protected int totalSteps;

        #endregion

        #region public methods and accessors
        
        public event ProgressDelegate UpdateProgress;
        
        protected void OnUpdateProgress(double percentComplete)
        {
            if (this.UpdateProgress != null)
                this.UpdateProgress(this, new ProgressEventArgs(percentComplete));
        }

        protected void OnUpdateProgress(Object sender, double percentComplete)
        {
            if (this.UpdateProgress != null)
                this.UpdateProgress(sender, new ProgressEventArgs(percentComplete));
        }

        protected void OnUpdateProgress(double percentComplete, String taskDescription)
        {
            if (this.UpdateProgress != null)
                this.UpdateProgress(this, new ProgressEventArgs(percentComplete, taskDescription));
        }
  
        /// <summary>
        /// Creates a new Runner
        /// </summary>
        protected SystemRunner() { init(); }

        /// <summary>
        /// The network is stored as given, and run reads its Nodes, so it must be non-null before
        /// run.
        /// </summary>
        public SystemRunner(SystemNetwork network)
        {
            this.network = network;
            init();
        }

        /// <summary>
        /// Returns the execution order of the components
        /// </summary>
        public ModelConnector[] ExecOrder
        {
            get { return execOrder; }
        }

        /// <summary>
        /// Get and Set the SystemNetwork, describing the components of the system are the
        /// connections between them
        /// </summary>
        public SystemNetwork SysNetwork
        {
            get
            {
                return network;
            }
            set
            {
                network = value; 
            }
        }

        /// <summary>
        /// Returns and sets the simulation time
        /// </summary>
        public SimulationTime SimulationTime
        {
            get
            {
                return simulationTime;
            }
            set
            {
                simulationTime = value;
            }
        }

        public TemporalCharacteristics findTemporalCharacteristics()
        {
            return findTemporalCharacteristics(false);
        }

        /// <summary>
        /// a utility method to find common temporal charactersitics.
        /// </summary>
        public virtual TemporalCharacteristics findTemporalCharacteristics(bool isFromConfigForm)
        {
           
            TimeSeries[] series = new TimeSeries[0];
            
            // currently found in a param set which is on the player object of the runner
            if (player is Player) 
            {
                // Only a concrete Player supplies series; any other IPlayer leaves the array
                // empty.
                series = ((Player)player).getTimeSeries();
            }
       
            TimeStep ts = TimeTools.smallestStep(TimeTools.timeSteps(series));
            
            // When TimeTools yields no step, the clock keeps its current TimeStep.
            if (ts != null)
            {
                simulationTime.TimeStep = ts;
            }
            
            TemporalCharacteristics tc = TimeTools.findTemporalCharacteristics(series, simulationTime.Start, simulationTime.End, isFromConfigForm); 
            // This changes the runner's clock: Start and End are overwritten with what TimeTools
            // found from the series and the current span.
            simulationTime.Start = tc.start;
            simulationTime.End = tc.end;
            
            return tc;
        }
        #endregion

        #region private methods

        /// <summary>
        /// Sets up the sequencer, simulation time, player and recorder
        /// </summary>
        private void init()
        {
            _sequencer = new ExecutionSequencer();
            simulationTime = new SimulationTime();
            player = new Player();
            recorder = new Recorder();
        }

        public void useTimeSpan(TimeSeries ts)
        {
            // Copies the span and step of ts onto the clock without rewinding it; run rewinds
            // anyway.
            simulationTime.Start = ts.Start;
            simulationTime.End = ts.End;
            simulationTime.TimeStep = ts.timeStep;
        }
 #endregion
    }

    public class ModelConnectorEventArgs : EventArgs
    {
        /// <summary>
        /// The connector whose runTimeStep has just returned.
        /// </summary>
        public ModelConnector connector;

        public ModelConnectorEventArgs(ModelConnector connector)
        {
            this.connector = connector;
        }
    }
}
