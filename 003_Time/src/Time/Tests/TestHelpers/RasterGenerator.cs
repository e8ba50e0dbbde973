/*
 * Base for raster-producing test models. Each time step builds a fresh OutputRaster sized
 * (int)rows by (int)columns, then calls the subclass to fill it. A fractional size is truncated,
 * so 4.7 rows gives 4.
 */
using System.ComponentModel;
using TIME.Core;
using TIME.Core.Metadata;
using TIME.DataTypes;

namespace TIME.Tests.TestHelpers
{
    public abstract class RasterGenerator : Model
    {
        [Maximum(10000), Parameter, DefaultValue(50), Aka("Number of Columns")]
        public double columns;

        [Output]
        public Raster OutputRaster;

        [Maximum(10000), Parameter, DefaultValue(50), Aka("Number of Rows")]
        public double rows;

        protected abstract void generateRaster();

        protected void initialiseRaster()
        {
            OutputRaster = new Raster();
            OutputRaster.resize((int)rows, (int)columns);
        }

        /// <summary>
        /// The order matters: subclasses write into OutputRaster, which must be created and sized
        /// first.
        /// </summary>
        public override void runTimeStep()
        {
            initialiseRaster();
            generateRaster();
        }
    }
}
