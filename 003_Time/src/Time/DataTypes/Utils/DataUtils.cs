using TIME.Core;

namespace TIME.DataTypes.Utils
{
    /// <summary>
    /// Item by item operations between Data over a range of items.
    /// </summary>
    public static class DataUtils
    {
        /// <summary>
        /// Sets target's items from first to last (inclusive) to source's items times factor,
        /// leaving its other items as they were. A null item of source gives a null item.
        /// </summary>
        public static void multiply(Data source, Data target, double factor, int first, int last)
        {
            for (int i = first; i <= last; i++)
            {
                double value = source[i];
                target[i] = value == source.NullValue ? target.NullValue : value * factor;
            }
        }
    }
}
