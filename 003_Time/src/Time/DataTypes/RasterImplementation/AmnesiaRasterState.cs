/*
 * Stores a raster's cells in an amnesia stream, flat and row-major, as 4-byte floats or 8-byte
 * doubles depending on the precision. The indexer turns a row and column into a byte offset
 * through position, which checks bounds, then reads or writes the stream at that offset; getCell
 * and setCell go through the indexer. resize sets the stream length from rows, columns and value
 * size, so the precision has to be set before that length is worked out, as the three-argument
 * resize does.
 */
using System;
using TIME.Amnesia;
using TIME.Core;

namespace TIME.DataTypes.RasterImplementation
{
  /// <summary>
  /// Keeps the cell values, row by row, in an amnesia stream, which holds in memory only the
  /// windows in use and swaps the rest out to disk.
  /// </summary>
  public class AmnesiaRasterState : RasterState
  {
    private AmnesiaStream _stream = new AmnesiaStream();
    private Precision _precision = Data.DefaultPrecision;

    public AmnesiaStream Stream
    {
      get { return this._stream; }
    }

    public override Precision Precision
    {
      get { return this._precision; }
    }

    private int valueSize
    {
      get { return this._precision == Precision.SINGLE ? 4 : 8; }
    }

    public override double this[int row, int column]
    {
      get
      {
        long position = this.position(row, column);
        return this._precision == Precision.SINGLE ? this._stream.ReadFloat(position) : this._stream.ReadDouble(position);
      }
      set
      {
        long position = this.position(row, column);
        if (this._precision == Precision.SINGLE)
        {
          this._stream.Write(position, (float)value);
        }
        else
        {
          this._stream.Write(position, value);
        }
      }
    }

    private long position(int row, int column)
    {
      if (row < 0 || row >= this._rows || column < 0 || column >= this._columns)
      {
        throw new IndexOutOfRangeException();
      }
      // With 3 columns at single precision, row 1 column 2 sits at (1 * 3 + 2) * 4 = 20; the long
      // cast keeps the product from overflowing int on large rasters.
      return ((long)row * this._columns + column) * this.valueSize;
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
      this._rows = rows;
      this._columns = columns;
      this._stream.SetLength((long)rows * columns * this.valueSize);
    }

    public override void resize(long sizeY, long sizeX, Precision precision)
    {
      this._precision = precision;
      this.resize((int)sizeY, (int)sizeX);
    }

    public override void Dispose()
    {
      this._stream.Close();
    }
  }
}
