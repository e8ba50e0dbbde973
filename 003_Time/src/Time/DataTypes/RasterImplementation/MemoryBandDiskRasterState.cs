/*
 * Backs a raster with a temporary file, deleted when closed, and keeps one band of consecutive
 * rows of it in memory as doubles. Each access calls loadBand, which returns at once if the row
 * lies in the current band, and otherwise writes the band back if it changed and reads the aligned
 * band holding the row. The file holds floats or doubles depending on the precision, converted on
 * every read and write of the band.
 */
using System;
using System.IO;

namespace TIME.DataTypes.RasterImplementation
{
  /// <summary>
  /// Keeps the cell values in a temporary file and one band of Raster.DEFAULT_TILE_HEIGHT rows
  /// of them in memory; touching a row outside the band writes the band back and reads the
  /// band holding that row.
  /// </summary>
  public class MemoryBandDiskRasterState : RasterState
  {
    private Core.Precision _precision;
    private FileStream _file;
    private int _bandHeight = Raster.DEFAULT_TILE_HEIGHT;
    /// <summary>
    /// -1 means no band is loaded yet, so the first access always reads from the file.
    /// </summary>
    private int _bandStart = -1;
    private int _bandRows;
    private double[] _band;
    private bool _dirty;

    public MemoryBandDiskRasterState(Core.Precision precision)
    {
      this._precision = precision;
    }

    public bool SinglePrecisionRaster
    {
      get { return this._precision == Core.Precision.SINGLE; }
    }

    public override Core.Precision Precision
    {
      get { return this._precision; }
    }

    private int valueSize
    {
      get { return this.SinglePrecisionRaster ? 4 : 8; }
    }

    public override double this[int row, int column]
    {
      get
      {
        this.loadBand(row);
        // Band cells are row-major from _bandStart, so with 10 columns and a band starting at row
        // 200, row 205 column 3 is element 53.
        return this._band[(row - this._bandStart) * this._columns + column];
      }
      set
      {
        this.loadBand(row);
        this._band[(row - this._bandStart) * this._columns + column] = this.SinglePrecisionRaster ? (float)value : value;
        this._dirty = true;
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

    public override void resize(int rows, int columns)
    {
      this.Dispose();
      this._rows = rows;
      this._columns = columns;
      this._file = new FileStream(Path.GetTempFileName(), FileMode.Create, FileAccess.ReadWrite,
        FileShare.None, 4096, FileOptions.DeleteOnClose);
      this._file.SetLength((long)rows * columns * this.valueSize);
      // Sized for a full band, or for the whole raster when it has fewer rows, so every band fits,
      // including a shorter last one.
      this._band = new double[Math.Min(this._bandHeight, rows) * columns];
      this._bandStart = -1;
      this._dirty = false;
    }

    public override void resize(long sizeY, long sizeX, Core.Precision precision)
    {
      this._precision = precision;
      this.resize((int)sizeY, (int)sizeX);
    }

    private void loadBand(int row)
    {
      if (this._bandStart >= 0 && row >= this._bandStart && row < this._bandStart + this._bandRows)
      {
        return;
      }
      // Has to run before _bandStart changes, since writeBand takes its file position from it.
      this.writeBand();
      // Bands are aligned to multiples of the band height: with a height of 100 and 250 rows, row
      // 230 loads rows 200 to 249, a band of 50 rows.
      this._bandStart = row - row % this._bandHeight;
      this._bandRows = Math.Min(this._bandHeight, this._rows - this._bandStart);
      byte[] bytes = new byte[this._bandRows * this._columns * this.valueSize];
      this._file.Position = (long)this._bandStart * this._columns * this.valueSize;
      this._file.Read(bytes, 0, bytes.Length);
      if (this.SinglePrecisionRaster)
      {
        float[] values = new float[this._bandRows * this._columns];
        Buffer.BlockCopy(bytes, 0, values, 0, bytes.Length);
        for (int i = 0; i < values.Length; i++)
        {
          this._band[i] = values[i];
        }
      }
      else
      {
        Buffer.BlockCopy(bytes, 0, this._band, 0, bytes.Length);
      }
    }

    private void writeBand()
    {
      if (!this._dirty)
      {
        return;
      }
      int count = this._bandRows * this._columns;
      byte[] bytes = new byte[count * this.valueSize];
      if (this.SinglePrecisionRaster)
      {
        float[] values = new float[count];
        for (int i = 0; i < count; i++)
        {
          values[i] = (float)this._band[i];
        }
        Buffer.BlockCopy(values, 0, bytes, 0, bytes.Length);
      }
      else
      {
        Buffer.BlockCopy(this._band, 0, bytes, 0, bytes.Length);
      }
      // Writes back over the band's own rows, the byte count coming from the _bandRows set when
      // the band was loaded.
      this._file.Position = (long)this._bandStart * this._columns * this.valueSize;
      this._file.Write(bytes, 0, bytes.Length);
      this._dirty = false;
    }

    public override void Dispose()
    {
      if (this._file != null)
      {
        this._file.Close();
        this._file = null;
      }
    }
  }
}
