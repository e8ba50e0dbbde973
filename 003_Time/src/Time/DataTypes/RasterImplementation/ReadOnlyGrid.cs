/*
 * Gives read-only, bounds-checked cell access to a raster file opened through GDAL. The
 * constructor registers GDAL and reads size, corner, cell dimensions, null value and precision
 * from the file, throwing if that read fails. It then opens a stream over the file. Each indexer
 * read checks bounds and asks that stream for a double or a float, depending on the file's
 * precision; writes always throw.
 */
using System;

using TIME.DataTypes.IO;

namespace TIME.DataTypes.RasterImplementation
{
  /// <summary>
  /// Created specificially to read GDAL rasters
  /// </summary>
  public class ReadOnlyGrid
  {
    private GdalRasterStream _stream;
    private string _filename;

    #region Properties
    public int Rows
    {
      get;
      protected set;
    }

    public int Columns
    {
      get;
      protected set;
    }

    public double xllCorner
    {
      get;
      protected set;
    }

    public double yllCorner
    {
      get;
      protected set;
    }

    public double cellWidth
    {
      get;
      protected set;
    }

    public double cellHeight
    {
      get;
      protected set;
    }

    public double cellSize
    {
      get;
      protected set;
    }

    public double NullValue
    {
      get;
      protected set;
    }

    public Core.Precision precision
    {
      get;
      protected set;
    }
    #endregion

    #region Constructors
    public ReadOnlyGrid(string filename)
    {
      GdalInterface.Register();
      int rows;
      int cols;
      double cellHeight;
      double cellWidth;
      double nullval;
      double xllCorner;
      double yllCorner;
      Core.Precision precision;
      // Attributes are read before the stream is opened, so an unreadable file fails here with no
      // stream created.
      if (!GdalInterface.RasterAttributesFromGdalFile(filename, out rows, out cols, out cellHeight, out cellWidth, out nullval, out xllCorner, out yllCorner, out precision))
      {
        throw new Exception("Could not read Gdal attributes from " + filename);
      }
      _stream = new GdalRasterStream(filename);
      this.Rows = rows;
      this.Columns = cols;
      this.xllCorner = xllCorner;
      this.yllCorner = yllCorner;
      this.cellHeight = cellHeight;
      this.cellWidth = cellWidth;
      this.NullValue = nullval;
      this.precision = precision;
      this._filename = filename;
    }

    ~ReadOnlyGrid()
    {
      _stream = null;
    }
    #endregion

    #region Methods
    public double this[int row, int column]
    {
      get
      {
        if (!insideRaster(row, column))
        {
          throw new ApplicationException("row " + row + " and/or column " + column + " passed are outside the Gdal dataset " + this._filename);
        }
        // Only DOUBLE precision reads doubles; any other precision is read as a float and widened.
        return this.precision == Core.Precision.DOUBLE ? this._stream.ReadDouble(row, column) :
          this._stream.ReadFloat(row, column);
      }
      set
      {
        throw new Exception("Read only raster can only be read from");
      }
    }

    internal bool insideRaster(int row, int col)
    {
      // Valid indexes run from 0 to Rows-1 and 0 to Columns-1; e.g. with 10 rows, row 10 is
      // outside.
      return col >= 0 && col < Columns && row >= 0 && row < Rows;
    }
    #endregion

  }
}
