/*
 * Declares the value range that ramp subclasses spread across the raster, defaulting to 50 down to
 * 0, plus an angular direction parameter.
 */
using System.ComponentModel;
using TIME.Core.Metadata;

namespace TIME.Tests.TestHelpers
{
    public abstract class RampGenerator : RasterGenerator
    {
        [Parameter, DefaultValue(0)]
        public double angularDirection;

        [Parameter, Aka("Maximum Cell Value"), DefaultValue(50)]
        public double maxValue;

        [Parameter, Aka("Minimum Cell Value"), DefaultValue(0)]
        public double minValue;
    }
}
