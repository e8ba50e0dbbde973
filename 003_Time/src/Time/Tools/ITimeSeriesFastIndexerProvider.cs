namespace TIME.Tools
{
    /// <summary>
    /// Something that may hand out an ITimeSeriesFastIndexer over its values.
    /// </summary>
    public interface ITimeSeriesFastIndexerProvider
    {
        bool ProvidesFastIndexer { get; }

        /// <summary>
        /// Throws NotSupportedException when ProvidesFastIndexer is false.
        /// </summary>
        ITimeSeriesFastIndexer GetFastIndexer();
    }
}
