using TIME.DataTypes;

namespace TIME.Tests.TestHelpers
{
    /// <summary>
    /// Computes the value of a generated raster's cell from the cell's location.
    /// </summary>
    public delegate double RasterAlgorithm(Coordinate location);
}
