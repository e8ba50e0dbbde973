/*
 * Throttles a stream of progress reports: update forwards a report to the UpdateProgress event
 * only when the minimum interval has passed since the last forwarded one, or when the report is at
 * the start or end of the work. The interval defaults to 0.5 s and is clamped to 0.1 to 10 s.
 * Handlers run synchronously on the thread that calls update. After disposal update throws instead
 * of forwarding.
 */
using System;
using System.Windows.Forms;

using TIME.Core;
using System.ComponentModel;

namespace TIME.Winforms.Processing
{
    /// <summary>
    /// Utility class to propagate the update events on a thread to what it is linked to
    /// Use a component in the form designer to get some sort of drag and drop interface to this
    /// </summary>
    public class UpdateProgressFrequency : System.ComponentModel.Component
    {
        /// <summary>
        /// Default time to wait between progress updates being given
        /// </summary>
        private const double DEFAULT_MINIMUM_TIMESPAN_PROGRESSUPDATE = 0.5;

        /// <summary>
        /// Max time to wait minimum time for progress updates (10 seconds)
        /// </summary>
        private const double MAX_MINIMUM_TIMESPAN_PROGRESSUPDATE = 10;

        /// <summary>
        /// Min time to wait for progress bar progress updates (0.1 seconds)
        /// </summary>
        private const double MIN_MINIMUM_TIMESPAN_PROGRESSUPDATE = 0.1;
        

        #region Fields

        /// <summary>
        /// Set by Dispose so that later calls to update fail fast with ObjectDisposedException.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// Required by design interface
        /// </summary>
        private System.ComponentModel.IContainer components; // thing required to get this to work on windows form designer

        /// <summary>
        /// The last time an update was sent
        /// </summary>
        private DateTime _lastUpdateSent = DateTime.MinValue;

        /// <summary>
        /// The minimum time between updates is set by this property, the default value is set in the constructor
        /// </summary>
        private double _minimumTimeSpanSecondsProgressUpdate = DEFAULT_MINIMUM_TIMESPAN_PROGRESSUPDATE;

        #endregion Fields

        #region Constructors


        #region InitializeNonserialized
        /// <summary>
        /// Constructor when using the component based designer
        /// </summary>
        /// <param name="container">The windows forms container containing the class using this</param>
        public UpdateProgressFrequency(System.ComponentModel.IContainer container)
        {
            ///
            /// Required for Windows.Forms Class Composition Designer support
            ///
            container.Add(this);

            // Both constructors end with the same two calls, so every instance starts with an
            // empty container and no update sent yet.
            InitializeComponent();
            init();
        }


        /// <summary>
        /// Constructor when using manual coding
        /// </summary>
        public UpdateProgressFrequency()
        {
            InitializeComponent();
            init();
        }

        #endregion InitializeNonserialized


        #endregion Constructors
        
        #region Properties
        /// <summary>
        /// Getter/setter for the minimum time in seconds between events, bounded below/above
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DefaultValue(DEFAULT_MINIMUM_TIMESPAN_PROGRESSUPDATE)]
        [System.ComponentModel.Description("Gets/sets the minimum number of seconds between update notifications. (0.1 to 10 seconds)")]
        public double minimumTimeSpanSecondsProgressUpdate
        {
            get 
            {
                return _minimumTimeSpanSecondsProgressUpdate;
            }
            set 
            {
                // Clamps instead of rejecting: setting 0.05 stores 0.1 and setting 30 stores 10.
                _minimumTimeSpanSecondsProgressUpdate = Math.Min(MAX_MINIMUM_TIMESPAN_PROGRESSUPDATE,
                    Math.Max(MIN_MINIMUM_TIMESPAN_PROGRESSUPDATE, value));
            }
        }
        #endregion Properties

        /// <summary>
        /// Initialization
        /// </summary>
        private void init()
        {
            // MinValue makes the first report pass the time test, since MinValue plus the interval
            // lies far in the past.
            _lastUpdateSent = DateTime.MinValue;
        }


        #region Events

        /// <summary>
        /// Event to subscribe to if waiting for progress updates
        /// </summary>
        public event ProgressDelegate UpdateProgress;
        #endregion Events

        /// <summary>
        /// Method to be called by event source on a new progress update
        /// </summary>
        /// <param name="sender">The progress source</param>
        /// <param name="args">The progress parameters</param>
        public void update(Object sender, ProgressEventArgs args)
        {
            // Check if this object is dead
            if (_disposed)
            {
                throw new ObjectDisposedException(GetType().ToString(),
                    "Object was disposed of. This method should not have been called");
            }

            // Check if this update is to be allowed through
            if (enoughTimeSpan() || isExtremal(args))
            {
                // With the 0.5 s default: a report at 0.0 s with proportion 0 passes as extremal,
                // one at 0.2 s is dropped, one at 0.6 s passes, and one at 0.7 s with proportion 1
                // passes as extremal.
                onUpdateProgress(this, args);
                // Stamped after the handlers return, so a slow handler pushes back the time the
                // next report can pass.
                _lastUpdateSent = DateTime.Now;
            }
        }

        /// <summary>
        /// This method determines whether enough time has passed since the last event to allow a new one
        /// </summary>
        /// <returns></returns>
        private bool enoughTimeSpan()
        {
            // Needs a time strictly later than the last send plus the interval, so a report
            // exactly on the boundary is held back.
            return _lastUpdateSent.AddSeconds(minimumTimeSpanSecondsProgressUpdate) < DateTime.Now;
        }

        /// <summary>
        /// Some progress updates are non-enough, but should be allowed through anyway,
        /// for example when progress has stopped/started
        /// </summary>
        /// <param name="args">Event arguments have progress information</param>
        /// <returns>Whether the event is extremal</returns>
        private bool isExtremal(ProgressEventArgs args)
        {
            // Values at or beyond either end count, so 0 and 1, and also -0.1 or 1.2, are always
            // forwarded.
            double proportionComplete = args.proportionComplete;
            return proportionComplete >= 1 || proportionComplete <= 0;
        }

        /// <summary>
        /// Notify registered watcher of an UpdateProgress event
        /// </summary>
        /// <param name="sender">The progress source</param>
        /// <param name="args">Application specific progress information</param>
        private void onUpdateProgress(Object sender, ProgressEventArgs args)
        {
            // With no subscribers the report goes nowhere, yet update still stamps it as sent.
            if (UpdateProgress != null)
            {
                UpdateProgress(sender, args);
            }
        }


        #region IDisposable

        /// <summary>
        /// Releases the resources used by this component
        /// </summary>
        /// <param name="disposing"><c>true</c> to release managed resources as well</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The flag is set only on explicit disposal, not on the finalizer path where
                // disposing is false.
                _disposed = true;
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose (disposing);
        }

        #endregion IDisposable


        #region Code from Windows Component Designer

        /// <summary>
        /// Required method for Designer support - do not modify the contents of this method with the code editor, created
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
		#endregion
    }
}
