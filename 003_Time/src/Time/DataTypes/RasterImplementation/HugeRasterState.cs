/*
 * Holds the raster in memory as one array per row, of floats or of doubles according to the
 * precision, with only the set for the current precision allocated. The indexer picks the set from
 * the precision on each access, and rows and columns are checked only by the arrays themselves.
 */
using System;
using TIME.Core;

namespace TIME.DataTypes.RasterImplementation
{
  /// <summary>
  /// Keeps the cell values in memory one array per row, so that no single array has to hold
  /// the whole raster.
  /// </summary>
  [Serializable]
  public class HugeRasterState : RasterState
  {
    private Precision _precision = Data.DefaultPrecision;
    private double[][] _doubleRows;
    private float[][] _singleRows;

    public override Precision Precision
    {
      get { return this._precision; }
    }

    public override double this[int row, int column]
    {
      get
      {
        return this._precision == Precision.SINGLE ? this._singleRows[row][column] : this._doubleRows[row][column];
      }
      set
      {
        if (this._precision == Precision.SINGLE)
        {
          // Single precision rounds the value as it is stored, so a later read returns the float
          // value rather than the one written.
          this._singleRows[row][column] = (float)value;
        }
        else
        {
          this._doubleRows[row][column] = value;
        }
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
      this._rows = rows;
      this._columns = columns;
      // Both sets are dropped first so that the one for an earlier precision is released; the
      // three-argument resize sets the precision before this runs.
      this._doubleRows = null;
      this._singleRows = null;
      if (this._precision == Precision.SINGLE)
      {
        this._singleRows = new float[rows][];
        for (int r = 0; r < rows; r++)
        {
          this._singleRows[r] = new float[columns];
        }
      }
      else
      {
        this._doubleRows = new double[rows][];
        for (int r = 0; r < rows; r++)
        {
          this._doubleRows[r] = new double[columns];
        }
      }
    }

    public override void resize(long sizeY, long sizeX, Precision precision)
    {
      this._precision = precision;
      this.resize((int)sizeY, (int)sizeX);
    }
  }
}
