using System.Collections.Generic;
using System.Reflection;
using TIME.Core;

namespace TIME.Tools.ModelExecution
{
    /// <summary>
    /// Runs a model
    /// </summary>
    public interface IModelRunner
    {
        IModel Model { get; }

        /// <summary>
        /// The values (Subjects) assigned to members of the model, kept up to date when the model changes
        /// </summary>
        IDictionary<MemberInfo, object> dataToUpdate { get; }
    }
}
