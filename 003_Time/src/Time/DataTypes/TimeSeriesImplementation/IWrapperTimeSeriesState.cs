namespace TIME.DataTypes.TimeSeriesImplementation
{
    /// <summary>
    /// A state that takes its values from another time series.
    /// </summary>
    public interface IWrapperTimeSeriesState
    {
        TimeSeries InnerTimeSeries { get; }
    }
}
