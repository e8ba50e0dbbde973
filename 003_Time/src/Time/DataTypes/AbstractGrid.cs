using System;
using System.Collections;
using TIME.Core;

namespace TIME.DataTypes
{
    /// <summary>
    /// Data laid out on a regular grid of Rows x Columns cells, each cellWidth wide and cellHeight
    /// high. Row 0 is the northern row, column 0 the western one; items are numbered row by row.
    /// The grid is its own geometry.
    /// </summary>
    [Serializable]
    public abstract class AbstractGrid : Data, IGeometry, IRaster
    {
        /// <summary>
        /// The orders in which Enumerate visits the cells.
        /// </summary>
        public enum GridEnumerator
        {
            byColumnAndRow
        }

        // Coordinates that lie within this fraction of a cell of a cell edge are counted in the
        // cell beyond that edge, so that rounding in the arithmetic doesn't shift cells.
        private const double EDGE_TOLERANCE = 1e-9;

        protected double _cellWidth = 1;
        protected double _cellHeight = 1;

        public abstract int Rows { get; set; }
        public abstract int Columns { get; set; }
        public abstract Precision Precision { get; }
        public abstract double west { get; }
        public abstract double east { get; }
        public abstract double south { get; }
        public abstract double north { get; }
        public abstract double this[int row, int column] { get; set; }
        public abstract void setCell(int row, int col, double val);

        /// <summary>
        /// Takes the other grid's extent: its rows, columns, corners and cell size.
        /// </summary>
        protected abstract void match(AbstractGrid other);

        public abstract int count();
        public abstract string description(int i);
        public abstract Data blankData();
        public abstract bool IsCompatibleWith(IGeometry other);

        public virtual double weight(int i)
        {
            return 1.0;
        }

        public override IGeometry geometry
        {
            get { return this; }
        }

        public double cellWidth
        {
            get { return _cellWidth; }
            set
            {
                _cellWidth = value;
                notify();
            }
        }

        public double cellHeight
        {
            get { return _cellHeight; }
            set
            {
                _cellHeight = value;
                notify();
            }
        }

        public double cellArea()
        {
            return _cellWidth * _cellHeight;
        }

        public double this[RasterCell cell]
        {
            get { return this[cell.Row, cell.Column]; }
            set { this[cell.Row, cell.Column] = value; }
        }

        /// <summary>
        /// The value of the cell holding the coordinate; NullValue outside the grid, where setting does nothing.
        /// </summary>
        public double this[Coordinate coordinate]
        {
            get
            {
                RasterCell cell = cellForCoordinate(coordinate);
                return cell == null ? NullValue : this[cell];
            }
            set
            {
                RasterCell cell = cellForCoordinate(coordinate);
                if (cell != null)
                    this[cell] = value;
            }
        }

        public double getCell(RasterCell cell)
        {
            return this[cell.Row, cell.Column];
        }

        public void setCell(RasterCell cell, double val)
        {
            setCell(cell.Row, cell.Column, val);
        }

        public bool inside(int row, int col)
        {
            return row >= 0 && row < Rows && col >= 0 && col < Columns;
        }

        public bool inside(RasterCell cell)
        {
            return cell != null && inside(cell.Row, cell.Column);
        }

        public int itemForCell(RasterCell cell)
        {
            return cell.Row * Columns + cell.Column;
        }

        public RasterCell cellForItem(int i)
        {
            return new RasterCell(i / Columns, i % Columns);
        }

        public int columnForX(double x)
        {
            return (int)Math.Floor((x - west) / _cellWidth + EDGE_TOLERANCE);
        }

        public int rowForY(double y)
        {
            return Rows - 1 - (int)Math.Floor((y - south) / _cellHeight + EDGE_TOLERANCE);
        }

        /// <summary>
        /// The western edge of the column.
        /// </summary>
        public double xForColumn(int column)
        {
            return west + column * _cellWidth;
        }

        /// <summary>
        /// The southern edge of the row.
        /// </summary>
        public double yForRow(int row)
        {
            return south + (Rows - 1 - row) * _cellHeight;
        }

        /// <summary>
        /// The south-west corner of the cell.
        /// </summary>
        public Coordinate coordinatesForCell(RasterCell cell)
        {
            return new Coordinate(xForColumn(cell.Column), yForRow(cell.Row));
        }

        public Coordinate cellCenterRowCol(int row, int column)
        {
            return new Coordinate(xForColumn(column) + _cellWidth / 2, yForRow(row) + _cellHeight / 2);
        }

        public Coordinate cellCenter(RasterCell cell)
        {
            return cellCenterRowCol(cell.Row, cell.Column);
        }

        /// <summary>
        /// The cell holding the coordinate, or null when it lies outside the grid.
        /// </summary>
        public RasterCell cellForCoordinate(Coordinate coordinate)
        {
            RasterCell cell = cellForCoordinateUnbounded(coordinate);
            return inside(cell) ? cell : null;
        }

        /// <summary>
        /// The cell holding the coordinate, even one beyond the grid's edges.
        /// </summary>
        public RasterCell cellForCoordinateUnbounded(Coordinate coordinate)
        {
            return new RasterCell(rowForY(coordinate.N), columnForX(coordinate.E));
        }

        /// <summary>
        /// The cells row by row, each row from west to east.
        /// </summary>
        public IEnumerable Enumerate(GridEnumerator order)
        {
            for (int row = 0; row < Rows; row++)
                for (int column = 0; column < Columns; column++)
                    yield return new RasterCell(row, column);
        }

        public int countEqual(double val)
        {
            int n = 0;
            for (int i = 0, c = count(); i < c; i++)
                if (this[i] == val) n++;
            return n;
        }

        /// <summary>
        /// The mean of the values that are not missing; NullValue when all are missing.
        /// </summary>
        public double average()
        {
            double sum = 0;
            int n = 0;
            for (int i = 0, c = count(); i < c; i++)
            {
                double v = this[i];
                if (v == NullValue) continue;
                sum += v;
                n++;
            }
            return n == 0 ? NullValue : sum / n;
        }

        /// <summary>
        /// Multiplies each cell by the other grid's cell at the same row and column; a cell missing
        /// in either grid becomes missing.
        /// </summary>
        public void multiplyBy(AbstractGrid other)
        {
            for (int row = 0; row < Rows; row++)
                for (int column = 0; column < Columns; column++)
                {
                    double a = this[row, column], b = other[row, column];
                    this[row, column] = (a == NullValue || b == other.NullValue) ? NullValue : a * b;
                }
        }

        /// <summary>
        /// A grid on the template's extent holding this grid's values under the template's non-missing
        /// cells (sampled at their centres) and missing values elsewhere.
        /// </summary>
        public Data copyRegion(AbstractGrid template)
        {
            AbstractGrid region = (AbstractGrid)blankData();
            region.NullValue = NullValue;
            region.match(template);
            for (int row = 0; row < region.Rows; row++)
                for (int column = 0; column < region.Columns; column++)
                    region[row, column] = template[row, column] == template.NullValue
                        ? region.NullValue
                        : this[region.cellCenterRowCol(row, column)];
            return region;
        }

        /// <summary>
        /// Copies what goes with the values (name, units, null value, categories) to the target.
        /// </summary>
        public void copyPeripheralDataTo(Data target)
        {
            copyMetadata(target);
        }
    }
}
