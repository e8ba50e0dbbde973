/*
 * Exposes the same inputs and outputs as DummyCopyModel, but as properties forwarding to a private
 * instance, so tests can bind by property rather than by field. Each step delegates to that
 * instance, whose results then show through the output properties.
 */
using System.Reflection;
using TIME.DataTypes;
using TIME.Core;
using TIME.Core.Metadata;

namespace TIME.Tests.TestHelpers.DummyModels
{
    public class DummyPropertyModel : Model
    {
        /// <summary>
        /// Holds all of this model's state; every property reads and writes this instance.
        /// </summary>
        private DummyCopyModel _m = new DummyCopyModel();

        /// <summary>
        /// Reflection lookups by property name, returning null if a property is renamed.
        /// </summary>
        public static PropertyInfo input_property
        {
            get { return typeof(DummyPropertyModel).GetProperty("input"); }
        }

        public static PropertyInfo output_property
        {
            get { return typeof(DummyPropertyModel).GetProperty("output"); }
        }

        public static PropertyInfo inputRaster_property
        {
            get { return typeof(DummyPropertyModel).GetProperty("inputRaster"); }
        }

        public static PropertyInfo outputRaster_property
        {
            get { return typeof(DummyPropertyModel).GetProperty("outputRaster"); }
        }

        [Input]
        public double input
        {
            get { return _m.input; }
            set { _m.input = value; }
        }

        [Output]
        public double output
        {
            get { return _m.output; }
            set { _m.output = value; }
        }

        [Input]
        public Raster inputRaster
        {
            get { return _m.inputRaster; }
            set { _m.inputRaster = value; }
        }

        [Output]
        public Raster outputRaster
        {
            get { return _m.outputRaster; }
            set { _m.outputRaster = value; }
        }

        /// <summary>
        /// Copy the content of the field inputRaster to the field outputRaster.
        /// </summary>
        public override void runTimeStep()
        {
            // After this call, output and outputRaster read the values the inner model copied from
            // its inputs.
            _m.runTimeStep();
        }
    }
}
