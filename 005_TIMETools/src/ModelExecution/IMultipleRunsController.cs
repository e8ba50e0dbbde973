using System;

namespace TIME.Tools.ModelExecution
{
    /// <summary>
    /// Runs a system over and over until it decides the runs are complete or it is stopped
    /// </summary>
    public interface IMultipleRunsController
    {
        void start();
        void stop();
        bool isComplete();
        event EventHandler initialise;
        event EventHandler preIteration;
        event EventHandler postIteration;
        event EventHandler completed;
        event EventHandler stopped;
    }
}
