/*
 * Backs a raster with a temporary file, deleted when closed, and caches three whole rows of it in
 * memory as doubles. Every access goes through line, which returns the cached line holding the row
 * or, on a miss, picks the least recently used line, writes it back through transfer if it was
 * changed, and reads the wanted row into it. A running use counter stamps a line on each hit or
 * load, and that stamp decides which line is replaced next. In memory the values are always
 * doubles; the file holds floats or doubles depending on the precision.
 */
using System;
using System.IO;

namespace TIME.DataTypes.RasterImplementation
{
  /// <summary>
  /// Keeps the cell values in a temporary file and three rows (lines) of them in memory, enough
  /// for work that looks at a cell and its neighbours row by row. Touching a fourth row writes
  /// back the least recently used line and reads the new row in its place.
  /// </summary>
  public class DiskTriLineRasterState : RasterState
  {
    private const int LINES = 3;

    private Core.Precision _precision;
    private FileStream _file;
    private int[] _lineRow = new int[LINES];
    private double[][] _lines = new double[LINES][];
    private bool[] _lineDirty = new bool[LINES];
    private long[] _lineUsed = new long[LINES];
    private long _useCount;

    public DiskTriLineRasterState(Core.Precision precision)
    {
      this._precision = precision;
    }

    public override Core.Precision Precision
    {
      get { return this._precision; }
    }

    private int valueSize
    {
      get { return this._precision == Core.Precision.SINGLE ? 4 : 8; }
    }

    public override double this[int row, int column]
    {
      get
      {
        if (column < 0 || column >= this._columns)
        {
          throw new IndexOutOfRangeException();
        }
        return this._lines[this.line(row)][column];
      }
      set
      {
        if (column < 0 || column >= this._columns)
        {
          throw new IndexOutOfRangeException();
        }
        int l = this.line(row);
        // Rounding through float on single precision keeps the cached value equal to what will be
        // written to and later read back from the file.
        this._lines[l][column] = this._precision == Core.Precision.SINGLE ? (float)value : value;
        this._lineDirty[l] = true;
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
      // Closes any earlier file first; because it was opened with DeleteOnClose, its contents go
      // with it.
      this.Dispose();
      this._rows = rows;
      this._columns = columns;
      this._file = new FileStream(Path.GetTempFileName(), FileMode.Create, FileAccess.ReadWrite,
        FileShare.None, 4096, FileOptions.DeleteOnClose);
      this._file.SetLength((long)rows * columns * this.valueSize);
      for (int l = 0; l < LINES; l++)
      {
        this._lineRow[l] = -1;
        this._lines[l] = new double[columns];
        this._lineDirty[l] = false;
        this._lineUsed[l] = 0;
      }
    }

    public override void resize(long sizeY, long sizeX, Core.Precision precision)
    {
      this._precision = precision;
      this.resize((int)sizeY, (int)sizeX);
    }

    /// <summary>
    /// The line holding the row, reading it from the file if need be.
    /// </summary>
    private int line(int row)
    {
      if (row < 0 || row >= this._rows)
      {
        throw new IndexOutOfRangeException();
      }
      int l = 0;
      for (int i = 0; i < LINES; i++)
      {
        if (this._lineRow[i] == row)
        {
          this._lineUsed[i] = ++this._useCount;
          return i;
        }
        // While searching, l settles on the line with the smallest use stamp, the lowest index
        // winning ties; with rows 5, 6 and 7 cached and stamped 4, 9 and 7, touching row 8
        // replaces row 5.
        if (this._lineUsed[i] < this._lineUsed[l])
        {
          l = i;
        }
      }
      // The dirty line is written out before its row is replaced, because transfer takes the file
      // position from _lineRow.
      if (this._lineDirty[l])
      {
        this.transfer(l, true);
      }
      this._lineRow[l] = row;
      this.transfer(l, false);
      this._lineUsed[l] = ++this._useCount;
      return l;
    }

    private void transfer(int l, bool write)
    {
      double[] values = this._lines[l];
      byte[] bytes = new byte[this._columns * this.valueSize];
      // A row starts at row * columns * valueSize bytes, so row 2 of 10 single-precision columns
      // starts at byte 80.
      this._file.Position = (long)this._lineRow[l] * this._columns * this.valueSize;
      if (write)
      {
        if (this._precision == Core.Precision.SINGLE)
        {
          float[] singles = new float[this._columns];
          for (int i = 0; i < singles.Length; i++)
          {
            singles[i] = (float)values[i];
          }
          Buffer.BlockCopy(singles, 0, bytes, 0, bytes.Length);
        }
        else
        {
          Buffer.BlockCopy(values, 0, bytes, 0, bytes.Length);
        }
        this._file.Write(bytes, 0, bytes.Length);
        this._lineDirty[l] = false;
      }
      else
      {
        this._file.Read(bytes, 0, bytes.Length);
        if (this._precision == Core.Precision.SINGLE)
        {
          float[] singles = new float[this._columns];
          Buffer.BlockCopy(bytes, 0, singles, 0, bytes.Length);
          for (int i = 0; i < singles.Length; i++)
          {
            values[i] = singles[i];
          }
        }
        else
        {
          Buffer.BlockCopy(bytes, 0, values, 0, bytes.Length);
        }
      }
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
