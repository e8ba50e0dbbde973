using System;

namespace TIME.Science.Utils.Weighting
{
	[Serializable()]
	public abstract class Compensation
	{
		public const double TOLERANCE_DEPARTURE_FROM_ZERO = 0.0000001;
		
		// Bound constraints.
		public bool hasUpperBound;
		public bool hasLowerBound;
		public double upperBound;
		public double lowerBound;
		
		public double tolerance
		{
			get
			{
				return TOLERANCE_DEPARTURE_FROM_ZERO;
			}
		}
		
		/// <summary>
		/// Compensates the given weights array.
		/// Modifiable indicates weak modifiability based on contextual information, ie whether or not a weight 
		/// in the current context should be locked. It does not address strong modifiability given by the hasUpperBound or
		/// hasLowerBound constraints.
		/// 
		/// weights, modifiable arrays MUST have the same length.
		/// </summary>
		abstract public bool compensate(ref double[] weights, bool[] modifiable, int indexChanged, double prevValue, double newValue);
		
		/// <summary>
		/// Initialises a new Compensation object, using the lowerBound and upperBound parameters to
		/// impose constraints on the values, or if they are surpassed, on the result of a compensation process.
		/// 
		/// If lowerBound > upperBound, values will be transparently inverted, ie: lowerBound = upperBound, upperBound
		/// = lowerBound;
		/// </summary>
		public Compensation(bool hasLowerBound, double lowerBound, bool hasUpperBound, double upperBound)
		{
			if (lowerBound > upperBound)
			{
				double tmp = lowerBound;
				lowerBound = upperBound;
				upperBound = tmp;
			}
			init(hasLowerBound, lowerBound, hasUpperBound, upperBound);
		}
		
		/// <summary>
		/// Initialises a new Compensation object with Lower bound = 0 and upperbound = 1
		/// </summary>
		public Compensation()
		{
			init(true, 0, true, 1);
		}
		
		protected void init(bool hasLowerBound, double lowerBound, bool hasUpperBound, double upperBound)
		{
			this.hasUpperBound = hasUpperBound;
			this.hasLowerBound = hasLowerBound;
			this.upperBound = upperBound;
			this.lowerBound = lowerBound;
		}
	}
}
