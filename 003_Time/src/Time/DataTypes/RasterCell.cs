using System;
using System.Collections;

namespace TIME.DataTypes
{
    /// <summary>
    /// A cell of a raster, or an offset between two cells: Row grows southwards and Column grows
    /// eastwards. direction() numbers the eight neighbouring offsets clockwise from north: 1 north,
    /// 2 north-east, 3 east, 4 south-east, 5 south, 6 south-west, 7 west, 8 north-west; 0 is no
    /// offset. Odd directions are adjacent neighbours, even ones diagonal.
    /// </summary>
    [Serializable]
    public class RasterCell
    {
        // Row and column offsets for directions 1 to 8.
        private static readonly int[] rowOffsets = { -1, -1, 0, 1, 1, 1, 0, -1 };
        private static readonly int[] columnOffsets = { 0, 1, 1, 1, 0, -1, -1, -1 };

        private int row;
        private int column;

        public RasterCell()
        {
        }

        public RasterCell(int row, int column)
        {
            this.row = row;
            this.column = column;
        }

        public int Row
        {
            get { return row; }
            set { row = value; }
        }

        public int Column
        {
            get { return column; }
            set { column = value; }
        }

        public RasterCell add(RasterCell other)
        {
            return this + other;
        }

        public RasterCell subtract(RasterCell other)
        {
            return this - other;
        }

        /// <summary>
        /// The direction (1 to 8) of this offset, rounded to the nearest of the eight; 0 for no offset.
        /// </summary>
        public double direction()
        {
            if (row == 0 && column == 0) return 0;
            // angle clockwise from north, in eighths of a turn
            double angle = Math.Atan2(column, -row) / (Math.PI / 4);
            int d = (int)Math.Round(angle);
            if (d < 0) d += 8;
            return d % 8 + 1;
        }

        public static bool adjacentDirection(int direction)
        {
            return direction % 2 == 1;
        }

        public static bool diagonalDirection(int direction)
        {
            return direction > 0 && direction % 2 == 0;
        }

        /// <summary>
        /// The offset to the neighbour in the given direction (1 to 8); no offset for 0.
        /// </summary>
        public static RasterCell neighbourRasterCell(double direction)
        {
            int d = (int)Math.Round(direction);
            if (d < 1 || d > 8) return new RasterCell(0, 0);
            return new RasterCell(rowOffsets[d - 1], columnOffsets[d - 1]);
        }

        /// <summary>
        /// The eight neighbouring cells, starting north and going round clockwise or anticlockwise.
        /// </summary>
        public RasterCell[] neighboursArray(bool clockwise)
        {
            RasterCell[] result = new RasterCell[8];
            for (int i = 0; i < 8; i++)
            {
                int d = clockwise ? i : (8 - i) % 8;
                result[i] = new RasterCell(row + rowOffsets[d], column + columnOffsets[d]);
            }
            return result;
        }

        public ArrayList neighbours(bool clockwise)
        {
            return new ArrayList(neighboursArray(clockwise));
        }

        public static RasterCell operator +(RasterCell a, RasterCell b)
        {
            return new RasterCell(a.row + b.row, a.column + b.column);
        }

        public static RasterCell operator -(RasterCell a, RasterCell b)
        {
            return new RasterCell(a.row - b.row, a.column - b.column);
        }

        public static bool operator ==(RasterCell a, RasterCell b)
        {
            if (ReferenceEquals(a, b)) return true;
            if ((object)a == null || (object)b == null) return false;
            return a.row == b.row && a.column == b.column;
        }

        public static bool operator !=(RasterCell a, RasterCell b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return this == obj as RasterCell;
        }

        public override int GetHashCode()
        {
            return row * 397 ^ column;
        }

        public override string ToString()
        {
            return "[" + row + "," + column + "]";
        }
    }
}
