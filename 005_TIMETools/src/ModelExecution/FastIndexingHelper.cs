using System.Collections.Generic;
using TIME.DataTypes;

namespace TIME.Tools.ModelExecution
{
    /// <summary>
    /// Fast indexers over the time series of temporal data stores
    /// </summary>
    public static class FastIndexingHelper
    {
        /// <summary>
        /// True when every store is a time series store whose series provides a fast indexer
        /// </summary>
        public static bool SupportsFastIndexing(IEnumerable<TemporalDataStore> stores)
        {
            foreach (TemporalDataStore store in stores)
            {
                TimeSeriesStore tss = store as TimeSeriesStore;
                if (tss == null || !((ITimeSeriesFastIndexerProvider) tss.timeSeries).ProvidesFastIndexer)
                {
                    return false;
                }
            }
            return true;
        }

        public static ITimeSeriesFastIndexer GetStoreAsFastIndexer(TemporalDataStore store)
        {
            return ((ITimeSeriesFastIndexerProvider) ((TimeSeriesStore) store).timeSeries).GetFastIndexer();
        }
    }
}
