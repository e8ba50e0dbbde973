namespace TIME.DataTypes
{
    /// <summary>
    /// Something that offers a set of time series (e.g. the inputs and outputs of a run)
    /// </summary>
    public interface ITimeSeriesProvider
    {
        TimeSeries[] timeSeries { get; }
    }
}
