using System;

namespace TIME.Science.Algebra
{
    /// <summary>
    /// A basis of n vectors of dimension n, the unit axes to start with.
    /// </summary>
    [Serializable]
    public class Base
    {
        private readonly Vector[] _vectors;

        public Base(int dimension)
        {
            _vectors = new Vector[dimension];
            for (int i = 0; i < dimension; i++)
            {
                _vectors[i] = new Vector(dimension);
                _vectors[i][i] = 1.0;
            }
        }

        public int dimension
        {
            get { return _vectors.Length; }
        }

        public Vector this[int i]
        {
            get { return _vectors[i]; }
            set { _vectors[i] = value; }
        }

        /// <summary>
        /// Makes the basis orthonormal keeping the direction of vector k: k is normalised, then
        /// each other vector in turn loses its components along the vectors already done
        /// (Gram-Schmidt); one left null is replaced by the first unit axis that is not.
        /// </summary>
        public void orthonormalise(int k)
        {
            _vectors[k].normalise();
            int done = 0;
            Vector[] order = new Vector[_vectors.Length];
            order[done++] = _vectors[k];
            for (int i = 0; i < _vectors.Length; i++)
            {
                if (i == k) continue;
                Vector v = orthogonalPart(_vectors[i], order, done);
                for (int axis = 0; v.isNullVector && axis < _vectors.Length; axis++)
                {
                    Vector unit = new Vector(_vectors.Length);
                    unit[axis] = 1.0;
                    v = orthogonalPart(unit, order, done);
                }
                v.normalise();
                _vectors[i] = v;
                order[done++] = v;
            }
        }

        private static Vector orthogonalPart(Vector v, Vector[] done, int count)
        {
            Vector result = v;
            for (int j = 0; j < count; j++)
            {
                result = result + (-(result * done[j])) * done[j];
            }
            if (result.norm < 1e-12) return new Vector(v.dimension);
            return result;
        }
    }
}
