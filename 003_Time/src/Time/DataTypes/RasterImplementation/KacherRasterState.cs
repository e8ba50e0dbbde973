using System;

namespace TIME.DataTypes.RasterImplementation
{
  /// <summary>
  /// The raster state kept by the Kacher cache library (Kacher.dll). That library is not
  /// available, so this state cannot be made: choosing the KacherRaster large raster support
  /// type fails with NotSupportedException.
  /// </summary>
  public class KacherRasterState : RasterState
  {
    private const string MISSING = "Kacher rasters need Kacher.dll, which is not available";

    public KacherRasterState()
    {
      throw new NotSupportedException(MISSING);
    }

    public void fastUniform(double value)
    {
      throw new NotSupportedException(MISSING);
    }

    public override double this[int row, int column]
    {
      get { throw new NotSupportedException(MISSING); }
      set { throw new NotSupportedException(MISSING); }
    }

    public override double getCell(RasterCell cell)
    {
      throw new NotSupportedException(MISSING);
    }

    public override void setCell(RasterCell cell, double val)
    {
      throw new NotSupportedException(MISSING);
    }

    public override void resize(int rows, int columns)
    {
      throw new NotSupportedException(MISSING);
    }
  }
}
