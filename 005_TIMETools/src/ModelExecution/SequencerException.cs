using System;

namespace TIME.Tools.ModelExecution
{
    /// <summary>
    /// exception class - thrown when exceptions occur involving the simulation sequencer passed to
    /// the run environment
    /// </summary>
    public class SequencerException : Exception
    {
        public SequencerException(string message)
            : base(message)
        { }
    }
}
