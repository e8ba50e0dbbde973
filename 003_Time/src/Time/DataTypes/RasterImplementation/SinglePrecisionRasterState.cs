/*
 * Keeps raster cells in a dense float array, so every double written is narrowed to float and read
 * back widened. resize validates the sizes and replaces the array with a new zero-filled one,
 * discarding earlier values.
 */
using System;

namespace TIME.DataTypes.RasterImplementation
{
  [Serializable]
  public class SinglePrecisionRasterState : RasterState
  {
    protected float[,] _data;

    public override void setCell(RasterCell cell, double val)
    {
      this._data[cell.Row, cell.Column] = (float)val;
    }

    public override double getCell(RasterCell cell)
    {
      return this._data[cell.Row, cell.Column];
    }

    public override void resize(int rows, int columns)
    {
      if (rows < 0) {
        throw new ArgumentException(this.GetType() + ".resize: specified rows is a negative number");
      }
      if (columns < 0)
      {
        throw new ArgumentException(this.GetType() + ".resize: specified columns is a negative number");
      }
      _rows = rows; _columns = columns;
      _data = new float[rows, columns];
    }

    public override void resize(long sizeY, long sizeX, Core.Precision precision)
    {
      // Precision is ignored, and the long sizes are cast to int before the checked resize.
      this.resize((int)sizeY, (int)sizeX);
    }

    #region Properties
    public override double this[int row, int column]
    {
      get { return this._data[row, column]; }
      set
      {
        this._data[row, column] = (float)value;
      }
    }

    public int Count
    {
      get
      {
        // Cell count from the stored sizes, e.g. 3 rows by 4 columns gives 12.
        return this._rows * this._columns;
      }
    }

    public override TIME.Core.Precision Precision
    {
      get
      {
        return TIME.Core.Precision.SINGLE;
      }
    }
    #endregion



  }
}
