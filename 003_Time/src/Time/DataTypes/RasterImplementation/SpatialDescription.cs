using System;

namespace TIME.DataTypes.RasterImplementation
{
  /// <summary>
  /// description of the spatial component of a raster
  /// </summary>
  public class SpatialDescription
  {
    /// <summary>
    /// no-arg constructor (everything 0 or 1)
    /// </summary>
    public SpatialDescription()
    {
      rows = 0;
      columns = 0;
      west = 0.0;
      this.south = 0.0;
      cellHeight = 1.0;
      cellWidth = 1.0;
    }

    /// <summary>
    /// consructor using the given parameters
    /// </summary>
    /// <param name="rows"></param>
    /// <param name="cols"></param>
    /// <param name="xllcorner"></param>
    /// <param name="yllcorner"></param>
    /// <param name="cellHeight"></param>
    /// <param name="cellWidth"></param>
    public SpatialDescription(int rows, int cols, double xllcorner, double yllcorner, double cellHeight, double cellWidth)
    {
      this.rows = rows;
      this.columns = cols;
      this.west = xllcorner;
      this.south = yllcorner;
      this.cellHeight = cellHeight;
      this.cellWidth = cellWidth;
    }

    /// <summary>
    /// number of rows
    /// </summary>
    public int rows;

    /// <summary>
    /// number of columns
    /// </summary>
    public int columns;

    /// <summary>
    /// cell height in appropriate units
    /// </summary>
    public double cellHeight;

    /// <summary>
    /// cell width in appropriate units
    /// </summary>
    public double cellWidth;

    /// <summary>
    /// west border (in appropriate units)
    /// </summary>
    public double west;

    /// <summary>
    /// southern border (in appropriate units)
    /// </summary>
    public double south;

    /// <summary>
    /// eastern border (in appropriate units)
    /// </summary>
    public double east
    {
      get
      {
        return this.west + (this.columns * this.cellWidth);
      }
    }

    /// <summary>
    /// northern border (in appropriate units)
    /// </summary>
    public double north
    {
      get
      {
        return this.south + (this.rows * this.cellHeight);
      }
    }

    /// <summary>
    /// adds to SpatialDescriptions if compatible - initial implementation returns a SpatialDescription that would
    /// cover both SpatialDescriptions.  In theory, the user should control this behavior.
    /// </summary>
    /// <param name="lhs">left hand side</param>
    /// <param name="rhs">right hand side</param>
    /// <returns></returns>
    public static SpatialDescription operator + (SpatialDescription lhs, SpatialDescription rhs)
    {
      SpatialDescription sum = new SpatialDescription();
      sum.west = Math.Min(lhs.west, rhs.west);
      sum.south = Math.Min(lhs.south, rhs.south);
      double tNorth = Math.Max(lhs.north, rhs.north);
      double tEast = Math.Max(lhs.east, rhs.east);
      sum.cellWidth = Math.Min(lhs.cellWidth, rhs.cellWidth);
      sum.cellHeight = Math.Min(lhs.cellHeight, rhs.cellHeight);
      sum.rows = (int)Math.Ceiling((tNorth - sum.south) / sum.cellHeight);
      sum.columns = (int)Math.Ceiling((tEast - sum.east) / sum.cellWidth);
      return sum;
    }
  }
}
