using System;

namespace TIME.Science.Algebra
{
    /// <summary>
    /// Least squares fit of y = X c. When the regression does not go through the intercept, a column of ones is
    /// appended to the explanatory variables so that the last coefficient is the intercept; when it does, X is
    /// taken as given (it may already hold a column of ones).
    /// </summary>
    public class MultipleLinearRegression
    {
        private readonly Matrix _x;
        private readonly Vector _y;
        private readonly bool _throughIntercept;
        private Vector _coefficients;

        public MultipleLinearRegression(Matrix x, Vector y, bool throughIntercept)
        {
            _x = x;
            _y = y;
            _throughIntercept = throughIntercept;
        }

        public Vector coefficients
        {
            get { return _coefficients; }
        }

        /// <summary>
        /// Solves the normal equations (X'X) c = X'y.
        /// </summary>
        /// <exception cref="InvalidOperationException">X'X is singular</exception>
        public void calcCoefficients()
        {
            Matrix x = _throughIntercept ? _x : withInterceptColumn(_x);
            Matrix xt = x.transpose();
            Matrix xtx = xt * x;
            double[,] inverse;
            int row;
            double determinant;
            MatrixAlgorithms.invrt(xtx.A, xtx.numRows, true, 1e-12, out inverse, out row, out determinant);
            if (inverse == null)
                throw new InvalidOperationException("Multiple linear regression: the explanatory variables are linearly dependent (singular matrix at row " + row + ")");
            _coefficients = new Matrix(inverse) * (xt * _y);
        }

        private static Matrix withInterceptColumn(Matrix x)
        {
            double[,] a = new double[x.numRows, x.numCols + 1];
            for (int i = 0; i < x.numRows; i++)
            {
                for (int j = 0; j < x.numCols; j++)
                    a[i, j] = x[i, j];
                a[i, x.numCols] = 1.0;
            }
            return new Matrix(a);
        }
    }
}
