/*
 * Keeps the whole raster as one double array in row-major order, which getCell, setCell and the
 * indexer all address with the same index, so the precision is always double.
 */
using System;

namespace TIME.DataTypes.RasterImplementation
{
  /// <summary>
  /// Keeps the cell values in memory as doubles, row by row.
  /// </summary>
  [Serializable]
  public class MemoryRasterState : RasterState
  {
    protected double[] _data;

    public override void setCell(RasterCell cell, double val)
    {
      // The index is row * columns + column: with 4 columns, row 2 column 1 is element 9.
      this._data[cell.Row * this._columns + cell.Column] = val;
    }

    public override double getCell(RasterCell cell)
    {
      return this._data[cell.Row * this._columns + cell.Column];
    }

    public override void resize(int rows, int columns)
    {
      if (rows < 0)
      {
        throw new ArgumentException(this.GetType() + ".resize: specified rows is a negative number");
      }
      if (columns < 0)
      {
        throw new ArgumentException(this.GetType() + ".resize: specified columns is a negative number");
      }
      _rows = rows; _columns = columns;
      // The array is newly made, so every cell starts at 0.
      _data = new double[rows * columns];
    }

    public override double this[int row, int column]
    {
      get { return this._data[row * this._columns + column]; }
      set { this._data[row * this._columns + column] = value; }
    }

    public override TIME.Core.Precision Precision
    {
      get { return TIME.Core.Precision.DOUBLE; }
    }
  }
}
