using System;

namespace TIME.Tools.ModelExecution
{
    /// <summary>
    /// Sets the played values into the inputs at each time step
    /// </summary>
    public interface IPlayer
    {
        void setInputs(DateTime now, double timeStepInSeconds);
    }
}
