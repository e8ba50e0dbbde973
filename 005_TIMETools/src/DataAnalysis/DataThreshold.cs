using TIME.Core;

namespace TIME.Tools.DataAnalysis
{
    /// <summary>
    /// Classifies data against a threshold
    /// </summary>
    public static class DataThreshold
    {
        /// <summary>
        /// A copy of the data holding below where a value is under the threshold and aboveOrEqual
        /// elsewhere; null values stay null
        /// </summary>
        public static Data threshold(Data data, double threshold, double below, double aboveOrEqual)
        {
            Data result = data.copy();
            for (int i = 0, n = result.itemCount(); i < n; i++)
            {
                if (result[i] == result.NullValue) continue;
                result[i] = result[i] < threshold ? below : aboveOrEqual;
            }
            return result;
        }
    }
}
