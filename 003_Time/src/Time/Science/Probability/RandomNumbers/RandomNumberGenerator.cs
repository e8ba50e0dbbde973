using System;
namespace TIME.Science.Probability.RandomNumbers
{
	/// <summary>
	/// Abstract class for generators of various random variables.
	/// </summary>
    [Serializable()]
    public abstract class RandomNumberGenerator
    {
        public const int DEFAULT_SEED_FOR_CORE_RN_GENERATOR = 0; 

		static RandomNumberGenerator() 
		{
			_defaultRN = new Random();
		}

		public RandomNumberGenerator()
		{
			rnum = new System.Random(_defaultRN.Next());
		}

		public RandomNumberGenerator(int seed)
		{
			rnum = new Random(seed);
		}

		/// <summary>
		/// Produces a random double between 0 and 1.
		/// </summary>
		/// <returns>Next random double 0 &lt;= double &lt; 1.</returns>
		public abstract double NextDouble();
        static public double nextRandomDouble()
        {
            return _defaultRN.NextDouble();
        }
        static public double nextRandomInt()
        {
            return _defaultRN.Next();
        }
        static public void seedCoreNumberGenerator(int seed)
        {
            _defaultRN = new Random(seed);
        }
        static public void seedCoreNumberGenerator()
        {
            _defaultRN = new Random(DEFAULT_SEED_FOR_CORE_RN_GENERATOR);
        }




        /// <summary>
        /// Changes each value of the supplied array to a random value.
        /// </summary>
        /// <param name="d">The array of values to be randomised.</param>	
        public void randomise(double[] d)
        {
            if (d == null)
                return;

            int len = d.Length;
            for (int i = 0; i < len; i++)
                d[i] = this.NextDouble();
        }

        /// <summary>
        /// Changes each value of the supplied data object to a random value.
        /// </summary>
        public void randomise(TIME.Core.Data d)
        {
            if (d == null)
                return;
            int length = d.itemCount();
            for (int i = 0; i < length; i++ )
                d[i] = this.NextDouble();
        }

        /// <summary>
        /// Returns a copy of the Data object, but with added noise.
        /// </summary>
        public TIME.Core.Data addNoise(TIME.Core.Data d)
        {
            TIME.Core.Data noisyData;
            noisyData = d.copy();
            int length = d.itemCount();
            for (int i = 0; i < length; i++)
                if (!d.isMissingValue(i))
                    noisyData[i] = d[i] + this.NextDouble();
            return noisyData;
        }
        /// <summary>
        /// Returns a copy of the Data object, but with added noise. Unlike other randomise methods,
        /// this one preserves the value of the missing values in the data.
        /// `factorRelativeValue` indicates how noisy the data are, with respect to their intrinsic value.
        /// For example, 0.1 multiplies the signal by (1 + a random number from 0 to 0.1).
        /// In other words, using 0.1 would take max. 10% of the value as a basis for noise level.
        /// </summary>
        public TIME.Core.Data addNoise(TIME.Core.Data d, double factorRelativeValue)
        {
            TIME.Core.Data noisyData;
            noisyData = d.copy();
            int length = d.itemCount();
            for (int i = 0; i < length; i++)
                if (!d.isMissingValue(i))
                    noisyData[i] = d[i] * (1 + factorRelativeValue * this.NextDouble());
            return noisyData;
        }

        protected static Random _defaultRN; // default random number generator used to seed the other ones

        protected Random rnum;
    }
}
