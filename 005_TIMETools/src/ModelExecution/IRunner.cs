using System;

namespace TIME.Tools.ModelExecution
{
    /// <summary>
    /// Runs a simulation, announcing the start and the end of the run
    /// </summary>
    public interface IRunner
    {
        void run();
        event EventHandler BeforeRun;
        event EventHandler AfterRun;
    }
}
