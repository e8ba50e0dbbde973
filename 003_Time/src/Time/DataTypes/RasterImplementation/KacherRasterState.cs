using System;
using Kacher;

namespace TIME.DataTypes.RasterImplementation
{
  /// <summary>
  /// The raster state kept by the Kacher cache library (Kacher.dll; stubs/Kacher stands in for it):
  /// the cells, row after row, are the records of one column of a cache thread.
  /// </summary>
  public class KacherRasterState : RasterState
  {
    private const int fieldSize = 8;
    private TimeSeriesThread _thread;
    private int _kacherColumn = -1;

    ~KacherRasterState()
    {
      if (_thread != null)
        _thread.DeassignTimeSeries(_kacherColumn);
    }

    public void fastUniform(double value)
    {
      for (int i = 0; i < _rows * _columns; i++)
        Kacher.Kacher.SetDouble(_thread.KacherThread, i, _kacherColumn, value);
    }

    public override double this[int row, int column]
    {
      get { return Kacher.Kacher.GetDouble(_thread.KacherThread, row * _columns + column, _kacherColumn); }
      set { Kacher.Kacher.SetDouble(_thread.KacherThread, row * _columns + column, _kacherColumn, value); }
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
      if (_thread != null)
        _thread.DeassignTimeSeries(_kacherColumn);
      _thread = null;
      _rows = rows;
      _columns = columns;
      // a free column of a thread that fits, else of a new thread of the raster's size
      TimeSeriesThread.AssignKacherTSThread(rows * columns, ref _kacherColumn, ref _thread);
      if (_thread == null)
      {
        _thread = new TimeSeriesThread(fieldSize, rows * columns);
        Kacher.Kacher.AddTimeSeriesThread(_thread);
        TimeSeriesThread.AssignKacherTSThread(rows * columns, ref _kacherColumn, ref _thread);
      }
    }
  }
}
