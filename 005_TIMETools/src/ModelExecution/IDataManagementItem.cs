using System;
using TIME.DataTypes;

namespace TIME.Tools.ModelExecution
{
    /// <summary>
    /// Something a recorder lets handle the values of a run, step by step
    /// </summary>
    public interface IDataManagementItem
    {
        void recordValues(DateTime now);
        void initialiseDataStores(DateTime start, DateTime end, TimeStep tStep);
        IDataManagementItem copy();
    }
}
