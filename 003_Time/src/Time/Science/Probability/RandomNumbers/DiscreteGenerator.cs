using System;

namespace TIME.Science.Probability.RandomNumbers
{
    /// <summary>
    /// Random numbers from a discrete distribution.
    /// </summary>
    [Serializable()]
    public class DiscreteGenerator : RandomNumberGenerator
    {
        public const double CONSTRAINT_ON_TOTAL_PDF = (1e-8); // tolerance on the sum of the probabilities, which should be 1
        public const double TINY_VALUE = (1e-8); // a probability below this value is considered as 0

        protected double[,] _cumulativeProbability;
        protected int _numberDiscreteRealisations;

		/// <summary>
		/// Constructs a uniform discrete distribution with default probabilities. 
		/// By default, realisations are distributed uniformly between 0 and 1, with 
		/// 0 being the first realisation drawn from the generator (more to come).
		/// </summary>
		public DiscreteGenerator() : base()
		{ 
            double[,] probabilities = new double[1, 2];
            probabilities[0, 0] = 0.0;
            probabilities[0, 1] = 1.0;
            this.probabilities = probabilities;
		} // DiscreteGen

        public DiscreteGenerator(int seed) 
            : base(seed)
        {
            double[,] probabilities = new double[1, 2];
            probabilities[0, 0] = 0.0;
            probabilities[0, 1] = 1.0;
            this.probabilities = probabilities;
        }

        /// <summary>
        /// Constructs a distribution from the PDF (= probability distribution frequency) specified. 
        /// The array given as input will be read as a list of double values to pick the randomisation from. 
        /// It has to be organised the following way: the first column contains the values themselves 
        /// (first value will be the first drawn a random over set), and the second column contains the probabilities. 
        /// The latter should be doubles between 0.0 and 1.0, and their sum should be 1.0.
        /// This array also states the numer of possible realisation for that (discrete) distribution. 
        /// If the conditions above are not fulfilled (subarrays of two, float probabilities summing up ot 1), 
        /// an ArgumentException will be thrown. 
        /// A same value can exists in multiple rows (for example if a bimodal distribution is needed).
        /// </summary>
        public DiscreteGenerator(double[,] pdf)
            : base()
        {
            this.probabilities = pdf;
        }

        /// <summary>
        /// States the probabilities for the discrete generator.
        /// </summary>
        /// <remarks>The probabilities given shoud be the PDF, not the CDF.</remarks>
        public double[,] probabilities
        {
            get
            {
                double[,] probabilities = new double[this._numberDiscreteRealisations, 2];
                for (int i = 0; i < _numberDiscreteRealisations - 1; i++)
                {
                    probabilities[i, 0] = this._cumulativeProbability[i, 0];
                    probabilities[i, 1] = this._cumulativeProbability[i+1, 1] - this._cumulativeProbability[i, 1];
                }
                probabilities[_numberDiscreteRealisations - 1, 0] = this._cumulativeProbability[_numberDiscreteRealisations - 1, 0];
                probabilities[_numberDiscreteRealisations - 1, 1] = 1.0 - this._cumulativeProbability[_numberDiscreteRealisations - 1, 1];
                return probabilities;
            }
            set
            {
                double cumulativeProb = 0.0;
                _numberDiscreteRealisations = (value.Length / 2);

                // we check the sum of the binned probabilities is equal to 1
                double checkSum = 0.0;
                for (int i = 0; i < (this._numberDiscreteRealisations); i++)
                {
                    if (value[i, 1] < 0.0)
                    {
                        throw new ArgumentException("The Discrete PDF provided contained negative values!");
                    }
                    checkSum += value[i, 1];
                }

                if (Math.Abs(1.0 - checkSum) > CONSTRAINT_ON_TOTAL_PDF)
                {
                    throw new ArgumentException("The Discrete PDF provided adds up to a value to far from 1.0 !");
                }


                this._cumulativeProbability = new double[_numberDiscreteRealisations, 2];
                for (int i = 0; i < (this._numberDiscreteRealisations); i++)
                {
                    this._cumulativeProbability[i, 0] = value[i, 0];
                    this._cumulativeProbability[i, 1] = cumulativeProb;
                    cumulativeProb += value[i, 1];
                }
            }
        } // probabilities
        
        public override double NextDouble()
        {
            double gen = rnum.NextDouble();
            int i = 1;
            while (i < this._numberDiscreteRealisations && gen > this._cumulativeProbability[i, 1])
            {
                i++;
            }
            return (_cumulativeProbability[i - 1, 0]);
        }
        /// <summary>
        /// Sets the probabilities for the discrete generator to result in a trapezoidal PDF.
        /// </summary>
        /// <param name="c">must be in [0,2].</param>
        /// <param name="n">must be strictly positive.</param>
        public void initialiseTrapezoidal(double c, int n)
        {
            if (c > 2.0 || c < 0.0) throw new ArgumentException("initialiseTrapezoidal : parameter c cannot be out of [0;2]");
            if ( n < 1) throw new ArgumentException("initialiseTrapezoidal : parameter n must be strictly positive");

            double minValue;

            double differenceBetweenValues = c / n;
            double[,] setup = new double[n, 2];
            if (n == 1)
            {
                setup[0, 0] = 0.0;
                setup[0, 1] = 1.0;
            } 
            else 
            {
                minValue = -(2.0 * (c - 1.0)) / ((n - 1) * n);
                for (int i = 0; i < n; i++)
                {
                    setup[i, 0] = i;
                    double probability = (differenceBetweenValues + minValue * i) ;
                    if (Math.Abs(probability) < TINY_VALUE)
                    {
                        probability = 0;
                    }
                    setup[i, 1] = probability;
                }
            }
            this.probabilities = setup;
        }
    } // class DiscreteGenerator

    /// <summary>
    /// Realisation of an exponential random variable.
    /// </summary>
    /// <remarks> 
    /// Not sure we need it.
    /// Maybe we could have a general pseudo-continuous random stream,
    /// then this one could be a particular case.
    /// </remarks>
    [Serializable()]
    public class ExponentialGenerator : RandomNumberGenerator
    {
        protected double _lambda;

		/// <summary>
		/// Constructs an exponential distribution.
		/// </summary>
		public ExponentialGenerator(double lambda)
		{
            if (lambda <= 0)
                throw new ArgumentException ("Exponential generator : Lambda must be strictly positive !", "lambda");
			_lambda = lambda;
		} // ExponentialGen

		/// <summary>
		/// Inverse function of the exponential distribution.
		/// </summary>
        protected double InverseFunction(double u) // from (u in (0,1)) to y = -lambda * Log(u)
		{
			if (u < 0 || u >= 1)
			{
				throw new ArgumentException("probability input was not between 0 and 1 (latter not inclusive)");
			}
			return (-_lambda * Math.Log(u));
		}

        /// <summary>
        /// Produces the next random number
        /// </summary>
        public override double NextDouble()
        {
            double wrnd = 0;
            while (wrnd == 0)
            {
                wrnd = rnum.NextDouble(); // we don't want to hit a 0 in wrnd
            }
            return this.InverseFunction(wrnd);
        }

	} // ExponentialGen

    /// <summary>
    /// Gamma distributed random variate generator.
    /// </summary>
    /// <remarks> 
    /// We might need it. Code rewritten from an old API, not a C# guru.
    /// </remarks>
    [Serializable()]
    public class GammaGenerator:RandomNumberGenerator
	{
		public GammaGenerator() : base() {}
		public GammaGenerator(int seed) : base(seed) {}
		
		protected double _t, _lambda;
			  
		// the scale factor of the distribution
		public double lambda
		{
			get { return _lambda; }
			set
			{
				if (value <= 0.0)
					throw new ArgumentException("the scale factor lambda in a gamma law must be  (strictly?) positive !");
				_lambda = value;
			}
		} // lambda x
			
		// the form factor of the distribution

		public double t
		{
			get { return _t; }
			set
			{
				if (value <= 0.0)
					throw new ArgumentException("the form factor t in a gamma law must be (strictly?) positive !");
				_t = value;
			}
		} // t

		public override double NextDouble()
		{
			double u1 = rnum.NextDouble();
			while (_t == 1.0 && u1 == 0)
				u1 = rnum.NextDouble();
			if (_t == 1.0)
				return - Math.Log(u1)/_lambda;
			double u2, V, X, Y, U2squared;
			if ( ( 0.0 < _t) & (_t < 1.0) )
			{
				double h_t = (2.71828182845904523536 + _t)/2.71828182845904523536;
				while (true)
				{
					u1 = rnum.NextDouble();
					u2 = rnum.NextDouble();
					V = h_t*u1;
					if (V <= 1.0)
					{
						Y = Math.Pow(V, 1.0/_t);
						if (u2 <= Math.Exp(-Y))
							return Y/_lambda;
					}
					else
					{
						if (V > 1.0)
						{
							Y = -Math.Log( (h_t - V)/_t);
							if (u2 < Math.Pow(Y, _t - 1.0) )
								break;
						}
					}
				}
				return Y/_lambda;
			}
			// otherwise, t > 1.0
			if (_t > 1.0)
			{
				double zeta = 3.0*_t - 0.75;

				//
				// Keep looping until we are inside the
				// cannopy of log(x) and log(1-y).
				//
			
				while(true)
				{
					u1 = rnum.NextDouble();
					V = u1 * (1.0 - u1);
					X = (u1 - 0.5)*Math.Sqrt(zeta/V);
					Y = _t + X - 1.0;
					if (Y > 0.0)
					{
						u2 = rnum.NextDouble();
						U2squared = 64.0* V * V * V * u2 * u2;
						if ( (U2squared <= (1.0- 2.0*X*X/Y)) ||
							( Math.Log(U2squared) <= (2.0*( (_t-1.0)*Math.Log(Y/(_t- 1.0)) - X))) )
							break;
					}
				}
				return Y / _lambda;
			}
			throw new Exception("Gamma generator : this portion of code should not have been reached !");
		} // NextDouble()
	} // GammaGen

    /// <summary>
    /// Gaussian random variate generator.
    /// </summary>
    [Serializable()]
    public class GaussianGenerator : RandomNumberGenerator
	{
		public GaussianGenerator() : base() {}
		public GaussianGenerator(int seed) : base(seed) {}

		protected int iset = 0;
		protected double gset;
		
		public override double NextDouble()
		{
			if(iset == 0)
			{
				double rsq, v1, v2;
				do
				{
					v1 = 2.0*rnum.NextDouble() - 1.0;
					v2 = 2.0*rnum.NextDouble() - 1.0;
					rsq = v1*v1 + v2*v2;
				} while(rsq >= 1.0 || rsq == 0.0);
				double fac = Math.Sqrt(-2.0*Math.Log(rsq)/rsq);
				gset = v1*fac;
				iset = 1;
				return v2*fac;
			}
			else
			{
				iset = 0;
				return gset;
			}
		}
    
	} // GaussianGen

    /// <summary>
    /// Uniformly distributed random variate generator.
    /// </summary>
    [Serializable()]
    public class UniformRandom : RandomNumberGenerator
    {
        public UniformRandom() : base() {}
        public UniformRandom(int seed) : base(seed) {}

        public override double NextDouble()
        {
            return rnum.NextDouble();
        }
    }
} // Namespace
