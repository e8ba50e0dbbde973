using System;
using TIME.Core;

namespace TIME.Science.Utils.Weighting
{
	/// <summary>
	/// Modes of equality for <see cref="Weights">Weights</see> objects. This is only valid, though, if all 
	/// Weights objects have the same Length.
	/// </summary>
	[Serializable()]
	public abstract class Weights : TIME.Core.Subject
	{
		public const double ALMOST_ZERO = 1E-8;
		
		/// <summary>
		/// Internal array of <see cref="Weight">Weight</see> objects.
		/// </summary>
		protected Weight[] _weights;
		
		/// <summary>
		/// Internal class used to encapsulate weight properties. Locking is supported for addition, but hardly, if
		/// at all, used by subclasses.
		/// </summary>
		[Serializable]
		protected class Weight
		{
			/// <summary>
			/// Locked weights can not be affected by external conditions such as the resize method or 
			/// compensation-related operations.
			/// </summary>
			public bool locked;
			
			/// <summary>
			/// Value of the current weight.
			/// </summary>
			public double w;
			
			/// <summary>
			/// Name of the current geight.
			/// </summary>
			public string label;
			
			public Weight(string label, double val)
			{
				w = val;
				this.label = label;
				locked = false;
			}
			
			public Weight(Weight source)
			{
				w = source.w;
				label = source.label;
				locked = source.locked;
			}
		}
		
		/// <summary>
		/// Deep-copies another instance of <see cref="Weights">Weights</see>.
		/// </summary>
		public Weights(Weights source)
		{
			if(source == null)
			{
				throw new ArgumentNullException("Calling Weights copy constructor with null source !");
			}
			_weights = new Weight[source._weights.Length];
			for (int i = 0; i < source._weights.Length; i++)
			{
				_weights[i] = new Weight(source.weight(i));
			}
		}
		
		/// <summary>
		/// Initialises a Weights object to hold as many <see cref="Weight">Weight</see> objects as specified.
		/// <seealso cref="Resize">Resize</seealso>.
		/// 
		/// If n is less than 1, it will silently be coerced to 1.
		/// </summary>
		public Weights(int n)
		{
			if (n <= 0)
			{
				n = 1;
			}
			_weights = new Weight[0];
			internalResize(n);
		}

		/// <summary>
		/// Returns the total for addition. Does not apply any rounding trick, special weighting or 
		/// normalisation.
		/// </summary>
		protected double total
		{
			get
			{
				double result = 0;
				foreach (Weight weight in _weights)
				{
					result += weight.w;
				}
				return result;
			}
		}
		
		/// <summary>
		/// Returns a copy of the weights' values.
		/// </summary>
		public double[] weights
		{
			get
			{
				double[] result = new double[_weights.Length];
				for(int i = 0; i < _weights.Length; i++)
				{
					result[i] = _weights[i].w;
				}
				return result;
			}
		}
		
		/// <summary>
		/// Gets or sets the values for the weights' labels.
		/// 
		/// Null values are ignored. Mismatched lengths yield a consistent 
		/// set of values (both internal array and parameter will be taken into account)
		/// </summary>
		public string[] labels
		{
			get
			{
				string[] result = new string[_weights.Length];
				for (int i = 0; i < _weights.Length; i++)
				{
					result[i] = _weights[i].label;
				}
				return result;
			}
			set
			{
				if (value == null)
				{
					return;
				}
				int commonLength = Math.Min(this.Length, value.Length);
				for (int i = 0; i < commonLength; i++)
				{
					this.weight(i).label = value[i];
				}
			}
		}
		
		/// <summary>
		/// Indexer for weight components.
		/// </summary>
		public virtual double this[int i]
		{
			get
			{
				return this.weight(i).w;
			}
			set
			{
				this.weight(i).w = value;
			}
		}
		
		/// <summary>
		/// Returns the number of internal Weight objects.
		/// <seealso cref="Weight">Weight</seealso>
		/// <seealso cref="Weights">Weights</seealso>
		/// </summary>
		public int Length
		{
			get
			{
				return _weights.Length;
			}
		}
		
		protected double[] values
		{
			get
			{
				return this.weights;
			}
			set
			{
				if (value == null)
				{
					return;
				}
				int commonLength = Math.Min(this.Length, value.Length);
				for (int i = 0; i < commonLength; i++)
				{
					this.weight(i).w = value[i];
				}
			}
		}

		/// <summary>
		/// Returns true iff the specified index is a positive integer in the range [0..Length-1].
		/// </summary>
		protected bool isValidIndex(int i)
		{
			return (i >= 0) && (i < this.Length);
		}
		
		/// <summary>
		/// Sets the name (label) of the weight at the specified index.
		/// </summary>
		public void setName(int i, string Name)
		{
			if (isValidIndex(i))
			{
				weight(i).label = Name;
			}
		}
		
		/// <summary>
		/// Returns true iff the specified value belongs to the interval (0..ALMOST_ZERO).
		/// ALMOST_ZERO is a constant defined in the currect class.
		/// </summary>
		public bool isAlmostZero(double val)
		{
			return (Math.Abs(val) < ALMOST_ZERO);
		}
		
		/// <summary>
		/// Resizes the internal array of Weight objects and suppresses updates throughout the resize process.
		/// It is strongly recommended that you use this method rather than Resize, in order to avoid unnecessary
		/// calculations.
		/// 
		/// Silent resizing causes the weight objects lost as a result of coercing a new size downwards to
		/// disappear forever.
		/// </summary>
		public void resize(int newSize)
		{
			silence = true;
			internalResize(newSize);
			silence = false;
		}
		
		/// <summary>
		/// Performs the actual resize and updates
		/// </summary>
		protected virtual void internalResize(int newSize)
		{
			if(newSize < 1)
			{
				newSize = 1;
			}
			Weight[] source = _weights;
			_weights = new Weight[newSize];
			int commonSize = 0;
			if (source != null)
			{
				commonSize = Math.Min(source.Length, newSize);
			}
			for (int i = 0; i < commonSize; i++)
			{
				_weights[i] = new Weight(source[i]);
			}
			for (int i = commonSize; i < newSize; i++)
			{
				_weights[i] = new Weight("?", 0);
			}
			// Singleton or negative arguments will always produce a full weight.
			if (_weights.Length == 1)
			{
				_weights[0].w = 1;
			}
		}
		
		/// <summary>
		/// access protection.
		/// </summary>
		protected Weight weight(int i)
		{
			return _weights[i];
		}
		
		/// <summary>
		/// Invokes Update() and therefore echoes throughout the link tree accordingly. Should always be overriden with
		/// appropriate call after initialization.
		/// </summary>
		virtual public void reset()
		{
			if (_weights.Length > 0)
			{
				double val = 1.0/_weights.Length;
				foreach(Weight weight in _weights)
				{
					weight.w = val;
				}
			}
			notify();
		}
	}
}
