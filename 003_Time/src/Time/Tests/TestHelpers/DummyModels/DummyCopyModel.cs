using System.Reflection;
using TIME.Core;
using TIME.Core.Metadata;
using TIME.DataTypes;

namespace TIME.Tests.TestHelpers.DummyModels
{
    public class DummyCopyModel : Model
    {
        [Input]
        public double input;
        [Input]
        public Raster inputRaster;

        [Output]
        public double output;
        [Output]
        public Raster outputRaster;

        public static FieldInfo input_field
        {
            get { return typeof(DummyCopyModel).GetField("input"); }
        }

        public static FieldInfo output_field
        {
            get { return typeof(DummyCopyModel).GetField("output"); }
        }

        public static FieldInfo inputRaster_field
        {
            get { return typeof(DummyCopyModel).GetField("inputRaster"); }
        }

        public static FieldInfo outputRaster_field
        {
            get { return typeof(DummyCopyModel).GetField("outputRaster"); }
        }

        /// <summary>
        /// Copy the contents of the field input to the field output.
        /// Copy the content of the field inputRaster to the field outputRaster.
        /// </summary>
        public override void runTimeStep()
        {
            output = this.input;
            outputRaster = this.inputRaster;
        }
    }
}
