using TIME.DataTypes;

namespace TIME.Tools.ModelExecution
{
    /// <summary>
    /// A simulation at a point whose outputs are recorded as time series, by variable name
    /// </summary>
    public interface IPointTimeSeriesSimulation : ITemporalSimulation
    {
        TimeSeries GetRecorded(string variableName);
    }
}
