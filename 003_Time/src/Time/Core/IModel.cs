using System;

namespace TIME.Core
{
    /// <summary>
    /// A simulation model: it runs one time step at a time at simulationNow, can be reset to its
    /// default parameters and state, and reports its progress.
    /// </summary>
    public interface IModel : ISubject
    {
        int id { get; set; }
        DateTime simulationNow { get; set; }
        TimeSpan timeStepDuration { get; set; }
        double timeStepInSeconds { get; set; }
        void run();
        void runTimeStep();
        void reset();
        void resetStateVariablesToDefault();
        void setDefaultParameters();
        bool finished();
        event ProgressDelegate UpdateProgress;
    }
}
