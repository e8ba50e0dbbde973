using System;

namespace TIME.Science.Hydrology.Channels
{
	/// <summary>
	/// Used to define each stage level in a MultiStageChannelGeometry; the parameters describe a channel stage which is a trapezoidal shape with a 
	/// base width.
	/// </summary>
	[Serializable]
    public class StageChannelGeometryEntry : IComparable
    {
        public double baseWidth;
        public double height;
        public double slope;

        public int CompareTo(object obj)
        {
            StageChannelGeometryEntry e = obj as StageChannelGeometryEntry;
            if (e == null)
                throw new ArgumentException("StageChannelGeometryEntry is only comparable with itself");

            return height.CompareTo(e.height);
        }

		public StageChannelGeometryEntry()
		{
		}

        public StageChannelGeometryEntry(double height, double baseWidth, double slope)
		{
			this.slope = slope;
			this.baseWidth = baseWidth;
			this.height = height;
		}

		public StageChannelGeometryEntry clone()
		{
			return new StageChannelGeometryEntry(height, baseWidth, slope);
		}

        /// <summary>
        /// Width of the extension assumed to be a trapezoid cross section with given slope and base width.
        /// </summary>
        public double wettedWidth(double dh)
        {
            return baseWidth + 2 * slope * dh;
        }
    }
}
