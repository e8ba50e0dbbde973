/*
 * Models physical dimensions as integer powers of named elementary dimensions, and combines and
 * compares them. CompoundDimension keeps a table from ElementaryDimension to power. Multiplying,
 * dividing and raising to a power build a new table, then drop zero powers. multiply and divide
 * also reduce the result to the DimensionLess singleton or to a lone ElementaryDimension when it
 * has become one. The three commensurate overrides defer to one another, so a bare
 * ElementaryDimension and a compound holding only that dimension to the first power are treated as
 * matching.
 */
using TIME.Core.Exceptions;
using System.Collections;
using System;

namespace TIME.Core.Units
{
	[Serializable]
	public sealed class DimensionLess : Dimension
	{
		/// <summary>
		/// Single shared instance created by the static constructor; multiply and tryToElementary
		/// return it for results that have no powers left.
		/// </summary>
		private static readonly DimensionLess _d;
		static DimensionLess()
		{
			_d = new DimensionLess();
		}

		internal DimensionLess()
		{
			_name = "Dimensionless";
		}

		public static DimensionLess dimensionless
		{
			get
			{
				return _d;
			}
		}

		public override string Label
		{
			get { return _name; }
		}

		/// <summary>
		/// Matches another DimensionLess, or a CompoundDimension whose powers are all zero; null
		/// and any ElementaryDimension give false.
		/// </summary>
		public override bool commensurate(Dimension other)
		{
			if(other == null) { return false;}
			if(other is DimensionLess) { return true; }
			if(other is CompoundDimension && ((CompoundDimension)other).isDimensionless) { return true; }
			return false;
		}
	}

	[Serializable]
	public abstract class ElementaryDimension : Dimension
	{
		protected ElementaryDimension(string name)
		{
			this._name = name;
		}

		/// <summary>
		/// Returns a one-element list holding this dimension, so code that walks Keys, such as
		/// multiply and power, can treat elementary and compound dimensions the same way.
		/// </summary>
		public override ICollection Keys
		{
			get
			{
				return new ArrayList() {this};
			}
		}

		public override string Label
		{
			get { return _name; }
		}

		public string Name
		{
			get { return _name; }
		}

		public override bool commensurate(Dimension other)
		{
			// DimensionlessRatio is checked before anything else and matches only another
			// DimensionlessRatio, so it is never commensurate with DimensionLess or with a
			// compound.
			if(this is TIME.Core.Units.OtherDimension.DimensionlessRatio)
			{
				if(other is TIME.Core.Units.OtherDimension.DimensionlessRatio) { return true; }
				return false;
			}
			if(other is ElementaryDimension)
			{
				// Two elementary dimensions match when their string forms are equal.
				return ToString()==other.ToString();
			}
			else if(other is CompoundDimension)
			{
				// Hands compound comparisons to CompoundDimension.commensurate, which accepts a
				// compound only if it holds just this dimension, to power 1.
				return other.commensurate(this);
			}
			return false;
		}

		public override bool Equals(object obj)
		{
			if(obj==null)
				return false;
			ElementaryDimension ed = obj as ElementaryDimension;
			// Equality goes by Name alone, and GetHashCode hashes the same _name field. Two
			// instances with the same name are therefore one key in a CompoundDimension table.
			return ed!=null && ed.Name==Name;
		}

		public override int GetHashCode()
		{
			return _name.GetHashCode();
		}
	}

	[Serializable]
	public class CompoundDimension : Dimension
	{
		/// <summary>
		/// Maps each ElementaryDimension to its integer power; a dimension missing from the table
		/// counts as power 0.
		/// </summary>
		protected Hashtable _dimensions;

		protected internal CompoundDimension()
		{
			_dimensions = new Hashtable();
		}

		public bool isDimensionless
		{
			get
			{
				// An empty table has no nonzero power, so it counts as dimensionless.
				foreach(ElementaryDimension ed in _dimensions.Keys)
				{
					if(dimension(ed) !=0) { return false; }
				}
				return true;
			}
		}

		public override ICollection Keys
		{
			get
			{
				ArrayList keys = new ArrayList();
				foreach(ElementaryDimension ed in _dimensions.Keys)
				{
					keys.Add(ed);
				}
				return keys;
			}
		}

		/// <summary>
		/// Joins the nonzero powers as name^power separated by dots, for example "L^1.T^-2", in the
		/// Hashtable's enumeration order; all-zero tables give an empty string.
		/// </summary>
		public override string Label
		{
			get
			{
				System.Text.StringBuilder sb = new System.Text.StringBuilder();
				bool first=true;
				foreach(ElementaryDimension ed in _dimensions.Keys)
				{
					int power = dimension(ed);
					if(power!=0)
					{
						if(first)
						{
							first=false;
							sb.Append(ed.Name+"^"+power);
						}
						else
						{
							sb.Append("."+ed.Name+"^"+power);
						}
					}
				}
				return sb.ToString();
			}
		}

		public override int dimension(ElementaryDimension ed)
		{
			if(_dimensions.ContainsKey(ed))
			{
				return (int)_dimensions[ed];
			}
			return 0;
		}

		/// <summary>
		/// Returns DimensionLess when nothing is left after clean, the single ElementaryDimension
		/// when exactly one entry remains with power 1, and this compound otherwise.
		/// </summary>
		private Dimension tryToElementary()
		{
			clean();

			Dimension retVal = DimensionLess.dimensionless;
			ICollection keys = this.Keys;
			bool found=false;

			foreach(ElementaryDimension ed in keys)
			{
				if(dimension(ed) != 1)
				{
					return this;
				}
				else if(dimension(ed)==1)
				{
					if(found)
					{
						return this;
					}
					else
					{
						retVal = ed;
						found=true;
					}
				}
			}

			return retVal;
		}

		private void clean()
		{
			// Keys hands back a new ArrayList, so entries can be removed from the Hashtable while
			// this loop runs without breaking the enumeration.
			ICollection allKeys = this.Keys;
			foreach(ElementaryDimension ed in allKeys)
			{
				if(dimension(ed)==0)
				{
					removeDimension(ed);
				}
			}
		}

		private void removeDimension(ElementaryDimension ed)
		{
			if(_dimensions.ContainsKey(ed))
			{
				this._dimensions.Remove(ed);
			}
		}

		internal static Dimension divide(Dimension dim1, Dimension dim2)
		{
			return multiply(dim1,dim2,true);
		}

		protected internal static Dimension multiply(Dimension dim1, Dimension dim2)
		{
			return multiply(dim1,dim2,false);
		}
		
		/// <summary>
		/// Copies dim1's powers, then adds dim2's powers, or subtracts them when div is set.
		/// Example: dividing {L:2} by {L:1} gives {L:1}, which tryToElementary turns into the bare
		/// L.
		/// </summary>
		private static Dimension multiply(Dimension dim1, Dimension dim2, bool div)
		{
			CompoundDimension retVal = new CompoundDimension();
			ICollection keys1 = dim1.Keys;
			ICollection keys2 = dim2.Keys;
			
			foreach(ElementaryDimension ed1 in keys1)
			{
				retVal._dimensions[ed1] = dim1.dimension(ed1);
			}
			foreach(ElementaryDimension ed2 in keys2)
			{
				// retVal.dimension returns 0 for a dimension that dim1 did not have, so new
				// entries start from zero.
				retVal._dimensions[ed2] = retVal.dimension(ed2) + ((div)?-1:1) * dim2.dimension(ed2);
			}

			retVal.clean();

			//see if CompoundDimension has reduced to an elementaryDimension
			Dimension final = retVal.tryToElementary();

			return final;
		}

		/// <summary>
		/// Multiplies every power by n and drops zeros, but unlike multiply never reduces the
		/// result to an elementary dimension. For n = 0 it returns an empty, dimensionless
		/// compound.
		/// </summary>
		protected internal static CompoundDimension power(Dimension dim1, int n)
		{
			CompoundDimension retVal = new CompoundDimension();
			ICollection keys = dim1.Keys;
			foreach(ElementaryDimension ed in keys)
			{
				retVal._dimensions[ed] = n * dim1.dimension(ed);
			}

			retVal.clean();

			return retVal;
		}

		/// <summary>
		/// Determine if <code>this</code> is commensurate with <code>other</code>
		/// </summary>
		/// <remarks>
		/// Two dimensions are commensurate when
		/// <list type="bullet">
		/// <item><description>Both dimensions are dimensionless</description></item>
		/// <item><description>Both dimensions are the same ElementaryDimension </description></item>
		/// <item><description>Both dimensions are have the same powers for the same ElementaryDimensions</description></item>
		/// </list>
		/// </remarks>
		/// <param name="other">the object of comparison for commensurability</param>
		/// <returns>true if commensurate, false otherwise</returns>
		public override bool commensurate(Dimension other)
		{
			if(other==null) { return false; }
			if(other is ElementaryDimension)
			{
				ElementaryDimension ed = (ElementaryDimension)other;
				// Every entry except ed must have power 0, and ed itself must have power 1; the
				// final check also fails when ed is not in the table at all.
				foreach(ElementaryDimension key in _dimensions.Keys)
				{
					int power = (int)_dimensions[key];
					if(key.Equals(ed))
					{
						if(power==1) continue;
						else return false;
					}
					if(power!=0)
					{
						return false;
					}
				}
				return dimension(ed)==1;
			}
			else if(other is DimensionLess)
			{
				foreach(ElementaryDimension key in _dimensions.Keys)
				{
					int power = (int)_dimensions[key];
					if(power!=0) { return false; }
				}
				return true;
			}
			else if(other is CompoundDimension)
			{
				CompoundDimension cd = (CompoundDimension)other;
				// Both tables are walked because a key found in only one of them still has to be
				// compared against the implicit 0 in the other.
				foreach(ElementaryDimension key in _dimensions.Keys)
				{
					int thisDim = this.dimension(key);
					int otherDim = cd.dimension(key);
					if(thisDim!=otherDim) { return false; }
				}
				foreach(ElementaryDimension edKey in cd._dimensions.Keys)
				{
					int thisDim = this.dimension(edKey);
					int otherDim = cd.dimension(edKey);
					if(thisDim!=otherDim) { return false; }
				}
				return true;
			}
			// Reached for any Dimension subclass other than the three handled above.
			throw new ArgumentException(GetType()+" cannot handle a dimension of type "+other.GetType());
		}
	}
}
