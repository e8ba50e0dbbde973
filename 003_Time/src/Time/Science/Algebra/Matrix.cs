/*
 * Matrix holds a two dimensional array indexed [row, column] and reads its dimensions from that
 * array on each call. The transpose and both products build new arrays and return new objects,
 * leaving their operands unchanged. The matrix-vector product returns a Vector, filled through the
 * Vector's own indexer.
 */
using System;

namespace TIME.Science.Algebra
{
    /// <summary>
    /// A matrix of real numbers held in a two dimensional array (rows, columns).
    /// </summary>
    [Serializable]
    public class Matrix
    {
        /// <summary>
        /// The constructor and the A setter store the array they are given, not a copy, so later
        /// changes through either reference show in both.
        /// </summary>
        private double[,] _a;

        public Matrix()
        {
            // An empty 0 by 0 array lets numRows and numCols give 0 instead of failing on a null
            // array.
            _a = new double[0, 0];
        }

        public Matrix(double[,] a)
        {
            _a = a;
        }

        /// <summary>
        /// The values of the matrix, first index the row, second the column.
        /// </summary>
        public double[,] A
        {
            get { return _a; }
            set { _a = value; }
        }

        public int numRows
        {
            get { return _a.GetLength(0); }
        }

        public int numCols
        {
            get { return _a.GetLength(1); }
        }

        public double this[int row, int col]
        {
            get { return _a[row, col]; }
            set { _a[row, col] = value; }
        }

        public Matrix transpose()
        {
            // For example, a 2 by 3 matrix gives a 3 by 2 array, with entry (0, 2) moved to (2,
            // 0).
            double[,] t = new double[numCols, numRows];
            for (int i = 0; i < numRows; i++)
                for (int j = 0; j < numCols; j++)
                    t[j, i] = _a[i, j];
            return new Matrix(t);
        }

        public static Matrix operator *(Matrix m, Matrix n)
        {
            // The inner dimensions must match: a 2 by 3 matrix times a 3 by 4 one gives a 2 by 4
            // product.
            if (m.numCols != n.numRows)
                throw new ArgumentException("Cannot multiply a matrix with " + m.numCols + " columns by one with " + n.numRows + " rows");
            double[,] p = new double[m.numRows, n.numCols];
            for (int i = 0; i < m.numRows; i++)
                for (int j = 0; j < n.numCols; j++)
                {
                    double sum = 0.0;
                    // Entry (i, j) is the dot product of row i of m with column j of n.
                    for (int k = 0; k < m.numCols; k++)
                        sum += m._a[i, k] * n._a[k, j];
                    p[i, j] = sum;
                }
            return new Matrix(p);
        }

        public static Vector operator *(Matrix m, Vector v)
        {
            if (m.numCols != v.dimension)
                throw new ArgumentException("Cannot multiply a matrix with " + m.numCols + " columns by a vector of dimension " + v.dimension);
            // The result has one entry per row of m, each the dot product of that row with v.
            Vector p = new Vector(m.numRows);
            for (int i = 0; i < m.numRows; i++)
            {
                double sum = 0.0;
                for (int k = 0; k < m.numCols; k++)
                    sum += m._a[i, k] * v[k];
                p[i] = sum;
            }
            return p;
        }
    }
}
