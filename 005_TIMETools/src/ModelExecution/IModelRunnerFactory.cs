using System;

namespace TIME.Tools.ModelExecution
{
    /// <summary>
    /// Creates model runners for model types
    /// </summary>
    public interface IModelRunnerFactory
    {
        IModelRunner CreateModelRunner(Type modelType);
    }
}
