using System;
using System.Collections.Generic;
using System.Text;
using TIME.Science.Utils.Weighting.Compensations;

namespace TIME.Science.Utils.Weighting
{
	/// <summary>
	/// A Normalised weights object is characterised by a sum of all its components which equals 1.
	/// 
	/// Prior to limited support across versions of Java since 1.7, unsigned types were not available, and therefore
	/// had to be implemented by constraints and conditional checks. As a result, throughout the
	/// Weighted Sum method extension to TIME, the idea of imposing logical bounds on all weights is maintained.
	///
	/// All bounds are inclusive, ie: upper = 50 means upper = 50.00001 will error.
	/// </summary>
	[Serializable()]
	public class NormalisedWeights : Weights
	{
		
		/// <summary>
		/// Manages compensation for impossible situations, such as locked weights which produce a sum
		/// other than 1.
		/// </summary>
		protected Compensation _compensation;
		
		/// <summary>
		/// The supplier's Update flag is cached in an internal Integer field so that we don't receive this update
		/// during our own update, which is unnecessary. We need to suppress updates in case a resize was 
		/// invoked.
		/// 
		/// This workflow is very similar to a bursty cycle.
		/// </summary>
		protected bool _ignoreUpdates = false;
		
		/// <summary>
		/// Tolerance for departure from zero. Any weight with a pffset smaller than this is considered zero.
		/// </summary>
		protected double _tolerance = TIME.Science.Utils.Weighting.Compensation.TOLERANCE_DEPARTURE_FROM_ZERO;
		public NormalisedWeights(NormalisedWeights source) : base(source)
		{
			_ignoreUpdates = source._ignoreUpdates;
			_tolerance = source._tolerance;
			_compensation = source.compensation;
		}
		
		/// <summary>
		/// Initialises a new NormalisedWeights object, containing internally as many Weight objects
		/// as specified. Values are uniformly distributed upon initialisation. Zero or negative values for the
		/// size will all be silently grouped to one.
		/// </summary>
		public NormalisedWeights(int n) : base(n)
		{
			initUniform();
			_compensation = new SimpleCompensation(true, 0, true, 1);
		}
		
		/// <summary>
		/// Returns an array of boolean values, containing directions for all weights, so that a value of true
		/// in a given position in the array means that the element at that index is locked.
		/// <seealso cref="Weight">Weight</seealso>
		/// </summary>
		protected bool[] locked
		{
			get
			{
				bool[] result = new bool[this.Length];
				for (int i = 0; i < this.Length; i++)
				{
					result[i] = this.weight(i).locked;
				}
				return result;
			}
		}
		
		/// <summary>
		/// Indexer for the internal array of Weight objects.
		/// 
		/// <seealso cref="TIME.Science.Utils.Weighting">Weights</seealso>
		/// </summary>
		public override double this[int i]
		{
			get
			{
				return base[i];
			}
			set
			{
				// First thing to check is the target index's "lock" property.
				bool[] locks = this.locked;
				if (locks[i])
				{
					return;
				}
				double oldVal = this.weight(i).w;
				
				// Did anything change? In theory, we should always molify, as a
				// result of the nature of the compensation algorithm, but there may
				// be factors we have not considered.
				if (value == oldVal)
				{
					return;
				}
				
				// Time to macchiate
				if (_ignoreUpdates)
				{
					return;
				}
				
				_ignoreUpdates = true;
				// To avoid departures from our bounds, we should always molify.
				value = Math.Max(0, Math.Min(1, value));
				
				// For performance, we create a single internal copy, instead of 
				// performing multiple operations on a Weight-by-Weight basis later on.
				double[] internalVal = this.values;
				internalVal[i] = value;
				
				if (this.compensate(value, oldVal, i, internalVal))
				{
					if (this.checkAndEnforceConstraints(internalVal))
					{
						//If we have changed something, we write back to the internal array
						//of Weight objects.
						values = internalVal;
						
						//Macchiato is over.
					}
				}
				notify();
				_ignoreUpdates = false;
			}
		}
		/// <summary>
		/// Gives direct access to the compensation object used in this weights object.
		/// 
		/// <seealso cref="Compensation">Compensation</seealso>
		/// </summary>
		public Compensation compensation
		{
			get
			{
				return _compensation;
			}
		}
		
		public bool isLocked(int i)
		{
			return (isValidIndex(i) && weight(i).locked);
		}
		
		public void Lock(int i, bool doLock)
		{
			if (isValidIndex(i))
			{
				weight(i).locked = doLock;
			}
		}
		
		public void Unlock(int i)
		{
			Lock(i, false);
		}
		
		public void Lock(int i)
		{
			Lock(i, true);
		}
		/// <summary>
		/// Initialises all weights' values so that each element has the same contribution
		/// to the total result.
		/// 
		/// <seealso cref="Weight">Weight</seealso>
		/// </summary>
		protected void initUniform()
		{
			double val = 0;
			if ((this._weights == null) || (this.Length == 0))
			{
				throw new ArgumentException("NormalisedWeights could not be initialised: internal array MUST have at least one element");
			}
			val = 1.0/this.Length;
			for (int i = 0; i < this.Length; i++)
			{
				this.weight(i).w = val;
			}
		}
		/// <summary>
		/// Negates a boolean array of direction flags for weights.
		/// 
		/// <seealso cref="Weight">Weight</seealso>
		/// </summary>
		protected bool[] negate(bool[] source)
		{
			bool[] result = new bool[source.Length];
			for (int i = 0; i < source.Length; i++)
			{
				result[i] = !source[i];
			}
			return result;
		}
		
		/// <summary>
		/// Calls the contained Compensation object's compensate routine.
		/// This is an entirely new weights array, with the specific value substituted in.
		/// </summary>
		protected bool compensate(double newvalue, double oldvalue, int index, double[] weights)
		{
			bool[] freedom = locked;
			return _compensation.compensate(ref weights, negate(freedom), index, oldvalue, newvalue);
		}
		
		/// <summary>
		/// Checks the given array of weights for constraint transgressions, which would mean that the second
		/// fundamental theorem of weighted methods is broken: TICS weights must always sum to one, with no weight value
		/// smaller than zero or greater than one.
		/// </summary>
		protected bool checkAndEnforceConstraints(double[] weights)
		{			
			double t = 0;
			bool negative = false;
			for (int i = 0; i < weights.Length; i++)
			{
				t = t + weights[i];
				if (weights[i] < 0)
				{
					negative = true;
				}
			}
			if ((Math.Abs(t - 1) > _tolerance) || negative)
			{
				if (t == 0)
				{
					weights[0] = 1;
					return true;
				}
				for (int i = 0; i < weights.Length; i++)
				{
					weights[i] = Math.Min(1, Math.Max(0, weights[i] / t));
				}
			}
			return true;
		}
		
		/// <summary>
		/// Normalises each weight object so that the *total* for this object (summing all weight components),
		/// equals one. Components which are less than zero are set to zero. Components which are greater than one are set to one.
		/// </summary>
		protected bool normalise()
		{
			double t = this.total;
			if (t == 0)
			{
				weight(0).w = 1;
				return true;
			}
			for (int i = 0; i < this.Length; i++)
			{
				weight(i).w = weight(i).w / t;
				weight(i).w = Math.Min(1, Math.Max(0, weight(i).w));
			}
			return true;
		}
		
		/// <summary>
		/// Coerces the specified components array to [0..1], for even a single < 0 or > 1.
		/// </summary>
		protected void enforceConstraints(double[] weights)
		{
			double t = 0;
			for (int i = 0; i < weights.Length; i++)
			{
				if (weights[i] < 0)
				{
					weights[i] = 0;
				}
				else if (weights[i] > 1)
				{
					weights[i] = 1;
				}
				t = t + weights[i];
			}
		}
		
		/// <summary>
		/// Checks if the total sum of the weights' internal values approximates one suitably. Fundamental theorem
		/// of the weighted sum method.
		/// </summary>
		protected bool normalised()
		{
			if ((Math.Abs(this.total - 1)) > _tolerance)
			{
				return false;
			}
			if (this.containsNegativeValues())
			{
				return false;
			}
			return true;
		}
		
		protected bool containsNegativeValues()
		{
			for (int i = 0; i < this.Length; i++)
			{
				if (weight(i).w < 0)
				{
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// The Two reset routines provide restoration functionality for equalised and uniformally distributed Weights.
		/// 
		/// Also kick the hobgoblin for good measure.
		/// </summary>
		// Distributes the total value (not necessarily one) across all unlocked weights. Equality is expected after
		// execution, and therefore, the global method Equals() should return true when invoked on all possible pairs
		// of objects.
		public void resetEquateUnlock()
		{
			double t = 0;
			List<int> unlocked = new List<int>();
			int i;
			for (i = 0; i < _weights.Length; i++)
			{
				if (!weight(i).locked)
				{
					unlocked.Add(i);
					t = t + weight(i).w;
				}
			}
			if (unlocked.Count == 0)
			{
				return;
			}
			// div 0 should not happen
			double value = t / unlocked.Count;
			for (i = 0; i < unlocked.Count; i++)
			{
				weight(unlocked[i]).w = value;
			}
			notify();
		}
		
		protected override void internalResize(int newSize)
		{
			base.internalResize(newSize);
			double[] resized = this.values;
			if (this.checkAndEnforceConstraints(resized))
			{
				values = resized;
			}
		}
		
		/// <summary>
		/// Returns the current values of the weights and descriptors in a simple string.
		/// Set the percentage boolean to true, to output as percentage, or false to output
		/// the null-based value. No surprises here.
		/// </summary>
		public string ToString(int decimalPlaces, bool percentage)
		{
			if (percentage)
			{
				return this.ToStringPercentage(decimalPlaces);
			}
			return this.ToString(decimalPlaces);
		}
		protected string ToString(int decimalPlaces)
		{
			int dp = Math.Max(0, decimalPlaces);
			StringBuilder sb = new StringBuilder();
			string nl = Environment.NewLine;
			sb.Append(nl);
			sb.Append("--------------");
			sb.Append(nl);
			sb.Append("Weights");
			sb.Append(nl);
			sb.Append("--------------");
			sb.Append(nl);
			string round = "N" + dp;
			for (int i = 0; i < this.Length; i++)
			{
				sb.Append(labels[i]);
				sb.Append(nl + "\t");
				sb.Append(weight(i).w.ToString(round));
				sb.Append(nl);
			}
			sb.Append(nl);
			return sb.ToString();
		}
		
		protected string ToStringPercentage(int decimalPlaces)
		{
			int dp = Math.Max(0, decimalPlaces);
			StringBuilder sb = new StringBuilder();
			string nl = Environment.NewLine;
			sb.Append(nl);
			sb.Append("--------------");
			sb.Append(nl);
			sb.Append("Weights");
			sb.Append(nl);
			sb.Append("--------------");
			sb.Append(nl);
			string em = "";
			string round = "N" + dp;
			for (int i = 0; i < this.Length; i++)
			{
				sb.Append(labels[i]);
				sb.Append(": ");
				sb.Append(em);
				double val = weight(i).w * 100;
				sb.Append(val.ToString(round));
				sb.Append(" %");
				sb.Append(nl);
			}
			sb.Append(nl);
			return sb.ToString();
		}
	}
}
