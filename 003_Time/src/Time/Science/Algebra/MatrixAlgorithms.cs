using System;

namespace TIME.Science.Algebra
{
    /// <summary>
    /// Algorithms on matrices held in two dimensional arrays.
    /// </summary>
    public static class MatrixAlgorithms
    {
        /// <summary>
        /// Inverts the square matrix a of order n by Gauss-Jordan elimination.
        /// </summary>
        /// <param name="a">the matrix to invert (left unchanged)</param>
        /// <param name="n">the order of the matrix</param>
        /// <param name="pivoting">whether to swap in, at each step, the row whose pivot is the largest in absolute value</param>
        /// <param name="reducedZero">a pivot whose absolute value is not above this is taken as zero: the matrix is singular</param>
        /// <param name="inverse">the inverse, null if the matrix is singular</param>
        /// <param name="singularRow">the row at which the elimination found a zero pivot, -1 if none</param>
        /// <param name="determinant">the determinant of a (0 if singular)</param>
        public static void invrt(double[,] a, int n, bool pivoting, double reducedZero, out double[,] inverse, out int singularRow, out double determinant)
        {
            double[,] m = new double[n, n];
            double[,] inv = new double[n, n];
            for (int i = 0; i < n; i++)
            {
                for (int j = 0; j < n; j++)
                    m[i, j] = a[i, j];
                inv[i, i] = 1.0;
            }

            determinant = 1.0;
            singularRow = -1;
            inverse = null;

            for (int col = 0; col < n; col++)
            {
                int pivotRow = col;
                if (pivoting)
                {
                    for (int r = col + 1; r < n; r++)
                        if (Math.Abs(m[r, col]) > Math.Abs(m[pivotRow, col]))
                            pivotRow = r;
                }
                if (Math.Abs(m[pivotRow, col]) <= reducedZero)
                {
                    singularRow = col;
                    determinant = 0.0;
                    return;
                }
                if (pivotRow != col)
                {
                    swapRows(m, pivotRow, col, n);
                    swapRows(inv, pivotRow, col, n);
                    determinant = -determinant;
                }

                double pivot = m[col, col];
                determinant *= pivot;
                for (int j = 0; j < n; j++)
                {
                    m[col, j] /= pivot;
                    inv[col, j] /= pivot;
                }
                for (int r = 0; r < n; r++)
                {
                    if (r == col)
                        continue;
                    double factor = m[r, col];
                    if (factor == 0.0)
                        continue;
                    for (int j = 0; j < n; j++)
                    {
                        m[r, j] -= factor * m[col, j];
                        inv[r, j] -= factor * inv[col, j];
                    }
                }
            }
            inverse = inv;
        }

        private static void swapRows(double[,] m, int r1, int r2, int n)
        {
            for (int j = 0; j < n; j++)
            {
                double tmp = m[r1, j];
                m[r1, j] = m[r2, j];
                m[r2, j] = tmp;
            }
        }
    }
}
