/*
 * Holds one true/false flag per cell of a rows x columns grid, addressed by RasterCell. Every flag
 * starts false.
 */
using System;

namespace TIME.DataTypes
{
    /// <summary>
    /// A grid of true/false flags, one for each cell of a raster of the same size.
    /// </summary>
    [Serializable]
    public class BinaryMask
    {
        private readonly bool[,] flags;

        public BinaryMask(int rows, int columns)
        {
            flags = new bool[rows, columns];
        }

        public bool this[RasterCell cell]
        {
            get { return flags[cell.Row, cell.Column]; }
            set { flags[cell.Row, cell.Column] = value; }
        }

        /// <summary>
        /// Tells whether the cell lies inside the grid. The indexer throws IndexOutOfRangeException
        /// for any cell outside it, so check first.
        /// </summary>
        public bool ValidCell(RasterCell cell)
        {
            return cell.Row >= 0 && cell.Row < flags.GetLength(0)
                && cell.Column >= 0 && cell.Column < flags.GetLength(1);
        }

        public void fillTrue()
        {
            for (int row = 0; row < flags.GetLength(0); row++)
                for (int column = 0; column < flags.GetLength(1); column++)
                    flags[row, column] = true;
        }
    }
}
