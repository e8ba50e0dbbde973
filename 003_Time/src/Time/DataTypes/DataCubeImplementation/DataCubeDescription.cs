using TIME.Core;
using TIME.DataTypes.RasterImplementation;

namespace TIME.DataTypes.DataCubeImplementation
{
    /// <summary>
    /// All we need to know about a data cube file: its data, its dates and its grid.
    /// </summary>
    public class DataCubeDescription
    {
        public DataDescription dataDescription;
        public TemporalDescription temporalDescription;
        public SpatialDescription spatialDescription;

        public DataCubeDescription()
        {
            dataDescription = new DataDescription();
            temporalDescription = new TemporalDescription();
            spatialDescription = new SpatialDescription();
        }
    }
}
