using System;
using System.ComponentModel;
using System.Reflection;
using TIME.Core.Metadata;

namespace TIME.Core {
    public delegate void ProgressDelegate(object sender, ProgressEventArgs e);

    /// <summary>
    /// Abstract default implementation of IModel
    /// </summary>
    /// <preliminary />
    public abstract class Model : Subject, IModel {
        protected int _id;
        /// <summary>
        /// <see cref="IModel.simulationNow"/>
        /// </summary>
        [Ignore] protected DateTime _simulationNow;
        [Ignore] protected double _timeStepInSeconds;

        protected Model() {
            _simulationNow = DateTime.MinValue;
            _timeStepInSeconds = 86400;
        }

        /// <summary>
        /// <see cref="IModel.id"/>
        /// </summary>
        [Ignore]
        public virtual int id { get { return _id; } set { _id = value; } }

        /// <summary>
        /// <see cref="IModel.now"/>
        /// </summary>
        [Ignore, Browsable(false)]
        public virtual DateTime simulationNow { get { return _simulationNow; } set { _simulationNow = value; } }

        /// <summary>
        /// Time step duration to be used by the model if it is time variable, and the duration of the current time step that it is computing.
        /// Can still be changed at any time.
        /// Measured in seconds.
        /// </summary>
        [Browsable(false), Ignore]
        public virtual TimeSpan timeStepDuration {
            get { return TimeSpan.FromSeconds(timeStepInSeconds); }
            set { timeStepInSeconds = spanInSeconds(value); }
        }

        /// <summary>
        /// Measured in seconds.
        /// </summary>
         [Browsable(false), Ignore]
        public virtual double timeStepInSeconds {
            get { return _timeStepInSeconds;}
            set { _timeStepInSeconds = value; }
        }

        /// <summary>
        /// Convenience method for creating models.
        /// This avoids the need to instantiate a concrete subclass in Model classes.
        /// </summary>
        /// <param name="typeOfModel">Subclass of Model to instantiate.</param>
        /// <returns>Instance of the specified subclass of Model, or null if the type is not a subclass of Model</returns>
        public static Model createFrom(Type typeOfModel) { 
            if (!typeof (Model).IsAssignableFrom(typeOfModel)) return null;
            return (Model) Activator.CreateInstance(typeOfModel);
        }

        public virtual void run() {
            runTimeStep();
            notify();
        }

        public abstract void runTimeStep();

        /// <summary>
        /// Utility method for computing the number of seconds in a timespan.
        /// </summary>
        /// <param name="span">Timespan which potentially includes hours, minutes, seconds and/or days</param>
        /// <example>For a 1.5 day timespan, 129600 seconds would be returned.</example>
        [Ignore]
        private double spanInSeconds(TimeSpan span) { return span.Ticks / (double) TimeSpan.TicksPerSecond; }

        public virtual void reset() {}

        public virtual void resetStateVariablesToDefault() {
            // if we have default values, then set our parameters to them
            Type t = this.GetType();
            FieldInfo[] arrstate = t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            foreach (FieldInfo fi in arrstate) {
                if (!fi.IsDefined(typeof (StateAttribute), true)) continue;
                applyDefaultValue(fi);
            }
        }


        public virtual void setDefaultParameters() {
            // if we have default values, then set our parameters to them
            Type t = this.GetType();
            FieldInfo[] parameters = t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            foreach (FieldInfo fi in parameters) {
                if (!fi.IsDefined(typeof (ParameterAttribute), true)) continue;
                applyDefaultValue(fi);
            }
        }

        private void applyDefaultValue(FieldInfo fi) {
            if (!fi.IsDefined(typeof(DefaultValueAttribute), true)) return;
            DefaultValueAttribute dva = (DefaultValueAttribute) Attribute.GetCustomAttribute(fi, typeof (DefaultValueAttribute));
            if (typeof (IConvertible).IsAssignableFrom(fi.FieldType)) {
                // property is of simple type and can simply be cast
                fi.SetValue(this, Convert.ChangeType(dva.Value, fi.FieldType));
            }
        }

        public virtual bool finished() { return false; }

        /// <summary>
        /// Notify any listeners that we're computing a simulation and that we're
        /// a certain percentage of the way through.
        /// Subclasses can override this if they have more complex use of
        /// this mechanism, and simply invoke this function with the overall percentage complete
        /// in most cases.
        /// </summary>
        /// <param name="percentComplete">Percentage of the way complete, must be between 0 and 100</param>
        protected virtual void OnUpdateProgress(double percentComplete) {
            OnUpdateProgress(this, percentComplete);
        }

        /// <summary>
        /// Notify any listeners that we're computing a simulation and that we're
        /// a certain percentage of the way through.
        /// Subclasses can override this if they have more complex use of
        /// this mechanism, and simply invoke this function with the overall percentage complete
        /// in most cases.
        /// </summary>
        /// <param name="percentComplete">Percentage of the way complete, must be between 0 and 100</param>
        protected virtual void OnUpdateProgress(object sender,double percentComplete) {
            if (UpdateProgress == null) return;
            ProgressEventArgs e = new ProgressEventArgs(percentComplete);
            e.message = GetType().Name;        
            UpdateProgress(sender, e);
        }

        protected virtual void OnUpdateProgress(double percentComplete,string taskDescription) {
            if (UpdateProgress == null) return;
            UpdateProgress(this, new ProgressEventArgs(percentComplete,taskDescription));
        }
       
        public virtual event ProgressDelegate UpdateProgress;

    }
}
