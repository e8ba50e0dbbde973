using System;

namespace TIME.DataTypes
{
    /// <summary>
    /// Where and how a Raster keeps its cell values (in memory, compressed, on disk...).
    /// A state holds Rows x Columns values; resize discards the old ones.
    /// </summary>
    [Serializable]
    public abstract class RasterState : IDisposable
    {
        protected int _rows;
        protected int _columns;

        public int Rows
        {
            get { return _rows; }
        }

        public int Columns
        {
            get { return _columns; }
        }

        public virtual Core.Precision Precision
        {
            get { return Core.Precision.DOUBLE; }
        }

        public abstract double this[int row, int column] { get; set; }

        public abstract double getCell(RasterCell cell);

        public abstract void setCell(RasterCell cell, double val);

        public abstract void resize(int rows, int columns);

        public virtual void resize(long sizeY, long sizeX, Core.Precision precision)
        {
            resize((int)sizeY, (int)sizeX);
        }

        public virtual void Dispose()
        {
        }
    }
}
