using TIME.Core;

namespace TIME.DataTypes.RasterImplementation
{
  /// <summary>
  /// instead of cell height and width, maybe use cell size?
  /// all the stuff we need to know about a raster file
  /// </summary>
  public class RasterDescription
  {
    public DataDescription dataDescription;
    public SpatialDescription spatialDescription;

    /// <summary>
    /// empty constructor
    /// </summary>
    public RasterDescription()
    {
      this.dataDescription = new TIME.Core.DataDescription();
      this.spatialDescription = new SpatialDescription();
    }

    /// <summary>
    /// input values
    /// </summary>
    /// <param name="dataDescription"></param>
    /// <param name="spatialDescription"></param>
    public RasterDescription(DataDescription dataDescription, SpatialDescription spatialDescription)
    {
      this.dataDescription = dataDescription;
      this.spatialDescription = spatialDescription;
    }
  }
}
