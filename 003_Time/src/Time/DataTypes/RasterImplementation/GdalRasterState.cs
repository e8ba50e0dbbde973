using System;
using System.IO;
using OSGeo.GDAL;
using TIME.DataTypes.IO;

namespace TIME.DataTypes.RasterImplementation
{
  /// <summary>
  /// Keeps the cell values in the first band of a GDAL dataset: either a file the raster was
  /// opened on, or a temporary GeoTIFF made by resize. One row is held in memory at a time.
  /// </summary>
  public class GdalRasterState : RasterState
  {
    private Core.Precision _precision;
    private Dataset _dataset;
    private Band _band;
    private string _temporaryFile;
    private double[] _line;
    private int _lineRow = -1;
    private bool _lineDirty;

    public GdalRasterState()
    {
      this._precision = Core.Data.DefaultPrecision;
    }

    public GdalRasterState(Core.Precision precision, Dataset dataset)
    {
      this._precision = precision;
      this.use(dataset);
    }

    /// <summary>
    /// Removes a temporary GeoTIFF left behind; a dataset the raster was opened on is the raster's to close.
    /// </summary>
    ~GdalRasterState()
    {
      if (this._temporaryFile != null)
      {
        this.Dispose();
      }
    }

    public override Core.Precision Precision
    {
      get { return this._precision; }
    }

    private void use(Dataset dataset)
    {
      this._dataset = dataset;
      this._band = dataset.GetRasterBand(1);
      this._rows = dataset.RasterYSize;
      this._columns = dataset.RasterXSize;
      this._line = new double[this._columns];
      this._lineRow = -1;
      this._lineDirty = false;
    }

    public override double this[int row, int column]
    {
      get
      {
        this.loadLine(row, column);
        return this._line[column];
      }
      set
      {
        this.loadLine(row, column);
        this._line[column] = this._precision == Core.Precision.SINGLE ? (float)value : value;
        this._lineDirty = true;
      }
    }

    public override double getCell(RasterCell cell)
    {
      return this[cell.Row, cell.Column];
    }

    public override void setCell(RasterCell cell, double val)
    {
      this[cell.Row, cell.Column] = val;
    }

    /// <summary>
    /// Starts a new temporary GeoTIFF of the given size (none for an empty raster).
    /// </summary>
    public override void resize(int rows, int columns)
    {
      this.Dispose();
      this._rows = rows;
      this._columns = columns;
      if (rows == 0 || columns == 0)
      {
        return;
      }
      GdalInterface.Register();
      this._temporaryFile = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".tif");
      Driver driver = Gdal.GetDriverByName("GTiff");
      DataType type = this._precision == Core.Precision.SINGLE ? DataType.GDT_Float32 : DataType.GDT_Float64;
      this.use(driver.Create(this._temporaryFile, columns, rows, 1, type, new string[] { "BIGTIFF=IF_SAFER" }));
    }

    public override void resize(long sizeY, long sizeX, Core.Precision precision)
    {
      this._precision = precision;
      this.resize((int)sizeY, (int)sizeX);
    }

    private void loadLine(int row, int column)
    {
      if (row < 0 || row >= this._rows || column < 0 || column >= this._columns)
      {
        throw new IndexOutOfRangeException();
      }
      if (row == this._lineRow)
      {
        return;
      }
      this.writeLine();
      this._band.ReadRaster(0, row, this._columns, 1, this._line, this._columns, 1, 0, 0);
      this._lineRow = row;
    }

    private void writeLine()
    {
      if (this._lineDirty)
      {
        this._band.WriteRaster(0, this._lineRow, this._columns, 1, this._line, this._columns, 1, 0, 0);
        this._lineDirty = false;
      }
    }

    public override void Dispose()
    {
      if (this._dataset != null)
      {
        this.writeLine();
        this._dataset.Dispose();
        this._dataset = null;
      }
      if (this._temporaryFile != null)
      {
        File.Delete(this._temporaryFile);
        this._temporaryFile = null;
      }
    }
  }
}
