using System;

namespace TIME.Science.Algebra
{
    /// <summary>
    /// A vector of real numbers, with the dot product, the product by a scalar, the sum and the euclidian norm.
    /// </summary>
    [Serializable]
    public class Vector
    {
        private const double Tolerance = 1e-12;
        private readonly double[] _values;

        /// <summary>
        /// A null vector of the given dimension.
        /// </summary>
        public Vector(int dimension)
        {
            _values = new double[dimension];
        }

        public Vector(params double[] values)
        {
            _values = (double[])values.Clone();
        }

        public int dimension
        {
            get { return _values.Length; }
        }

        public double this[int i]
        {
            get { return _values[i]; }
            set { _values[i] = value; }
        }

        /// <summary>
        /// The euclidian norm
        /// </summary>
        public double norm
        {
            get { return Math.Sqrt(this * this); }
        }

        public bool isNullVector
        {
            get
            {
                foreach (double v in _values)
                    if (v != 0.0)
                        return false;
                return true;
            }
        }

        /// <summary>
        /// True when the norm is 1 (to rounding)
        /// </summary>
        public bool normalised
        {
            get { return Math.Abs(norm - 1.0) < Tolerance; }
        }

        /// <summary>
        /// True when the dot product with other is 0 (to rounding)
        /// </summary>
        public bool orthogonal(Vector other)
        {
            return Math.Abs(this * other) < Tolerance;
        }

        /// <summary>
        /// Divides the vector by its norm (a null vector is left as is).
        /// </summary>
        public void normalise()
        {
            double n = norm;
            if (n == 0.0)
                return;
            for (int i = 0; i < _values.Length; i++)
                _values[i] /= n;
        }

        /// <summary>
        /// Dot product
        /// </summary>
        public static double operator *(Vector a, Vector b)
        {
            checkSameDimension(a, b);
            double result = 0.0;
            for (int i = 0; i < a._values.Length; i++)
                result += a._values[i] * b._values[i];
            return result;
        }

        public static Vector operator *(double s, Vector v)
        {
            Vector result = new Vector(v.dimension);
            for (int i = 0; i < v._values.Length; i++)
                result._values[i] = s * v._values[i];
            return result;
        }

        public static Vector operator +(Vector a, Vector b)
        {
            checkSameDimension(a, b);
            Vector result = new Vector(a.dimension);
            for (int i = 0; i < a._values.Length; i++)
                result._values[i] = a._values[i] + b._values[i];
            return result;
        }

        private static void checkSameDimension(Vector a, Vector b)
        {
            if (a.dimension != b.dimension)
                throw new ArgumentException("Vectors of different dimensions: " + a.dimension + " and " + b.dimension);
        }
    }
}
