using System;
using System.Collections;

namespace TIME.Core.Units
{
	/// <summary>
	/// A physical dimension: a product of ElementaryDimensions raised to integer powers.
	/// </summary>
	[Serializable]
	public abstract class Dimension
	{
		protected string _name;

		public abstract string Label { get; }

		public abstract bool commensurate(Dimension other);

		/// <summary>
		/// The ElementaryDimensions this dimension is made of (none for a dimensionless one).
		/// </summary>
		public virtual ICollection Keys
		{
			get { return new ArrayList(); }
		}

		/// <summary>
		/// The power of <paramref name="ed"/> in this dimension.
		/// </summary>
		public virtual int dimension(ElementaryDimension ed)
		{
			return Equals(ed) ? 1 : 0;
		}

		public Dimension pow(int n)
		{
			if(n==1) { return this; }
			return CompoundDimension.power(this,n);
		}

		public static Dimension operator *(Dimension d1, Dimension d2)
		{
			return CompoundDimension.multiply(d1,d2);
		}

		public static Dimension operator /(Dimension d1, Dimension d2)
		{
			return CompoundDimension.divide(d1,d2);
		}

		public override string ToString()
		{
			return Label;
		}
	}
}
