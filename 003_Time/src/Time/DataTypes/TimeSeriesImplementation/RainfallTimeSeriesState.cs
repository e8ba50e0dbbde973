using System;
using TIME.Core;

namespace TIME.DataTypes.TimeSeriesImplementation
{
    /// <summary>
    /// Daily rainfall: most days are dry, so only the wet days are stored, and each depth is kept
    /// to single precision.
    /// </summary>
    [Serializable]
    public class RainfallTimeSeriesState : SparseTimeSeriesState
    {
        public override Precision Precision
        {
            get { return Precision.SINGLE; }
        }

        public override void setItem(int i, double v)
        {
            base.setItem(i, (double)(float)v);
        }
    }
}
