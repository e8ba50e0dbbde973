/*
 * Walks a raster's cells in row-major order with one RasterCell that MoveNext advances in place;
 * the enumerator is its own source, so GetEnumerator hands back the same state.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace TIME.DataTypes.RasterImplementation
{
  [Serializable]
  public class RasterIterator : IEnumerator
  {
    private Raster _raster;
    public RasterCell _current;

    public RasterIterator(Raster r)
    {
      _raster = r;
    }

    public IEnumerator GetEnumerator()
    {
      RasterCell thisCell = _current;
      return this;
    }

    public object Current
    {
      get
      {
        if (_current == null || _current.Row >= _raster.Rows)
        {
          throw new InvalidOperationException();
        }
        else
          return _current;
      }
    }

    public bool MoveNext()
    {
      if (_current == null)
      {
        _current = new RasterCell(0, 0);
      }
      else
      {
        // With 3 columns, (0,2) steps to column 3, which wraps to (1,0); past the last row
        // MoveNext returns false.
        _current.Column++;

        if (_current.Column >= _raster.Columns)
        {
          _current.Column = 0;
          _current.Row++;
        }
      }
      return (_current.Row < _raster.Rows);
    }

    public void Reset()
    {
      _current = null;
    }
  }
}
