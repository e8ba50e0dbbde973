/*
 * Stores per-parameter moments for a given number of parameters: a square Hessian matrix plus mean
 * and standard deviation arrays, all zeroed by init at construction. A negative count is rejected,
 * while zero gives empty arrays and NumParameters of 0.
 */
using System;
using TIME.Core.Metadata;

namespace TIME.Tools.Optimisation.Uncertainty
{
    [Author("Sam Placeholder")]
    [Status(StatusEnum.tobeimplemented)]
    public class MetropolisMoments
    {
        protected double[,] _h;
        protected double[] _mean;
        protected double[] _stdDev;

        public MetropolisMoments(int numParam)
        {
            if (numParam < 0)
            {
                throw new ArgumentException("MetropolisMoments : number of parameters less than zero!");
            }
            init(numParam);
        } 

        public double[] Mean
        {
            get {return _mean; }
        }

        public double[] StdDev
        {
            get { return _stdDev; }
        }

        public double[,] Hessian
        {
            get { return _h; }
        }

        public int NumParameters
        {
            get { return _mean.Length; }
        }

        /// <summary>
        /// Takes one-based indices, so (1,1) reads _h[0,0]; an index of zero falls outside the
        /// array and throws.
        /// </summary>
        public double GetFortranHessian(int i, int j)
        {
            return _h[i - 1, j - 1];
        }

        /// <summary>
        /// Writes both (i,j) and (j,i) so the matrix stays symmetric; indices are one-based as in
        /// the getter.
        /// </summary>
        public void SetFortranHessian(int i, int j, double val)
        {
            _h[i - 1, j - 1] = val;
            _h[j - 1, i - 1] = val;
        }

        private void init(int numParam)
        {
            _h = new double[numParam, numParam];
            _stdDev = new double[numParam];
            _mean = new double[numParam];
            for (int i = 0; i < numParam; i++)
            {
                _stdDev[i] = 0;
                _mean[i] = 0;
                for (int j = 0; j < numParam; j++)
                {
                    _h[i, j] = 0;
                }
            }
        }
    }
}
