using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using System.ComponentModel.Design;
using TIME.Visualisation.Colors;
using TIME.Core;
using TIME.Science.Statistics;

namespace TIME.Visualisation.Colors 
{
	///<summary>
	///colorscheme that keeps colorscheme in its code representation
	///</summary>
	[Serializable]
	public	class DiscreteColorScheme:ColorScheme,ColorModifier,Observer
	{
		//a list of the schemes in this color scheme
		protected List<ColorScheme> _schemes;
		protected List<SingleColorScheme> _singleSchemes;

		//build an empty color scheme
		public DiscreteColorScheme()
		{
			this.init();
		}

		//build a colorscheme containing a different color for each type in the data
		public DiscreteColorScheme(Core.BiDictionary<double,object> categories)
		{
			this.init();
			this.createFrom(categories,new VisiblyDifferentColors());
		}

		//build a colorscheme containing a different color for each type in the data ,
		//using a particular colorcollection to generate the colors
		public DiscreteColorScheme(Core.BiDictionary<double,object> categories,ColorCollection cc)
		{
			this.init();
			this.createFrom(categories,cc);
		}

		///<summary>
		///get the mininum of the scheme
		///</summary>
		public override double Minimum
		{
			get
			{
				double min=double.MaxValue;
				foreach(SingleColorScheme scheme in this._singleSchemes)
				{
					if(min>scheme.Minimum)
					{
						min=scheme.Minimum;
					}
				}
				foreach(ColorScheme scheme in this._schemes)
				{
					if(min>scheme.Minimum)
					{
						min=scheme.Minimum;
					}
				}
				return min;
			}
			set
			{
				//should be no set operation!
				base.Minimum=value;
				throw new Exception("Cant set the minimum of a list of ColorSchemes");
			}
		}
		
		///<summary>
		///get the maximum of the scheme
		///set operation fires an exception  as it is invalid
		///</summary>
		public override double Maximum
		{
			get
			{
				double max=double.MinValue;
				foreach(SingleColorScheme scheme in this._singleSchemes)
				{
					if(max<scheme.Maximum)
					{
						max=scheme.Maximum;
					}
				}
				foreach(ColorScheme scheme in this._schemes)
				{
					if(max<scheme.Maximum)
					{
						max=scheme.Maximum;
					}
				}
				return max;
			}
			set
			{
				//should not be any setting
				base.Maximum=value;
				throw new Exception("Cant set the maximum of a list of ColorSchemes");
			}
		}

		//initalise the basic colorscheme
		private void init()
		{
			this._schemes=new List<ColorScheme>();
			this._singleSchemes=new List<SingleColorScheme>();

			this.UseDataMax=false;
			this.UseDataMin=false;
		}
	
		///<summary>
		///returns a copy of the list of schemes contained within this discrete color scheme.
		///</summary>
		public List<ColorScheme> getSchemes()
		{
			////returns a copy of our list of schemes, for use in other areas. (e.g. textual description)
			List<ColorScheme> copyWith=new List<ColorScheme>(this._singleSchemes);
			copyWith.AddRange(this._schemes);

			return copyWith;
		}

		///<summary>
		///update method (part of the observer pattern
		///</summary>
		public void update(Core.Subject s)
		{
			// the schemes that have been modified will update the discrete color
			// scheme, we should then do some house keeping.

			// tidy the schemes from lowest Minimum up to highest Minimum
			this.updateList();

			// check for overlapping schemes
			if(this.overlapping())
			{
				throw new Exception("The ColorSchemes are overlapping the others");
			}
		}

		///<summary>
		///checks for overlaps
		///</summary>
		protected bool overlapping()
		{
			if(this._schemes.Count>1)
			{
				for(int i=0;i<this._schemes.Count;i++)
				{
					ColorScheme baseScheme=this._schemes[i];
					for(int j=i+1;j<this._schemes.Count;j++)
					{
						ColorScheme compareScheme=this._schemes[j];
						if(	(baseScheme.Minimum<compareScheme.Maximum && baseScheme.Minimum>=compareScheme.Minimum) ||
							(baseScheme.Maximum<=compareScheme.Maximum && baseScheme.Maximum>compareScheme.Minimum))
						{
							return true;
						}
					}
				}
			}
			return false;
		}

		///<summary>
		///this method will check the ordering of the list of schemes in this instance of discrete color scheme, and reorder them
		/// such that they are stored in increasing minimum to maximum order.
		///</summary>
		protected void updateList()
		{
			// don't bother if there aren't any color schemes yet
			if(this._schemes.Count==0)
			{
				return;
			}

			// make a new temporary list to store the schemes in the correct order
			List<ColorScheme> tempList=new List<ColorScheme>();

			// iterate over the saved list of schemes
			for(int i=this._schemes.Count,j=0;j<i;j++)
			{
				// the first scheme in the list is the instance of ColorScheme with the minimm minimum value
				ColorScheme current=this._schemes[0];

				// iterate over the old list of schemes. compare them to the "first" and if
				// if a new color has a lower minimum value then it becomes the "first"
				foreach(ColorScheme sch in this._schemes)
				{
					if(sch.Minimum<current.Minimum)
					{
						current=sch;
					}
				}

				// remove "first" from the old list, and add it to the new one.
				this._schemes.Remove(current);
				tempList.Add(current);
			}

			//reset the old list to the new one.
			this._schemes=tempList;
		}

		///<summary>
		///adds a color scheme to this
		///</summary>
		///<param name="scheme">the scheme to add</param>
		protected virtual void addColorScheme(ColorScheme scheme)
		{
			scheme.subscribe(this);
			this._schemes.Add(scheme);
			//check that the ranges are valid wrt the others
			try
			{
				this.update(this);
			}
			catch
			{
				this._schemes.Remove(scheme);
				scheme.unsubscribe(this);
				throw;
			}
			
			notify();
		}

		///<summary>
		///adds a specific range to the colorscheme
		///</summary>
		///<param name="scheme">the range scheme to add</param>
		public void addRange(RangeColorScheme scheme)
		{
			this.silence=true;
			this.addColorScheme(scheme);
			this.silence=false;
		}

		
		///<summary>
		///add a super-specific scheme (single color)
		///</summary>
		///<param name="scheme">the color to add!</param>
		public void addSingle(SingleColorScheme scheme)
		{
			scheme.subscribe(this);
			this._singleSchemes.Add(scheme);
			//check that the ranges are valid wrt the others
			this.update(this);
			
			notify();
		}

		///<summary>
		///checks whether this instance of colorScheme contains a specific instance of range or singlecolorscheme
		///</summary>
		public bool containsScheme(ColorScheme scheme)
		{
			return(this._schemes.Contains(scheme) || (scheme is SingleColorScheme && this._singleSchemes.Contains((SingleColorScheme)scheme)));
		}

		///<summary>
		///removes the scheme from the list
		///</summary>
		///<param name="scheme">the schem to take out</param>
		public void removeScheme(ColorScheme scheme)
		{
			if(this.containsScheme(scheme))
			{
				scheme.unsubscribe(this);
				if(scheme is SingleColorScheme)
				{
					this._singleSchemes.Remove((SingleColorScheme)scheme);
				}
				else
				{
					this._schemes.Remove(scheme);
				}
				this.update(this);
				this.notify();
			}
			else
			{
				throw new Exception("Trying to remove a scheme that does not exist in this list");
			}
		}

		///<summary>
		///remove all the color mappings from the colorscheme
		///</summary>
		public void Clear()
		{
			this.silence=true;
			foreach(ColorScheme scheme in new List<ColorScheme>(this._schemes))
			{
				this.removeScheme(scheme);
			}
			foreach(ColorScheme scheme in new List<SingleColorScheme>(this._singleSchemes))
			{
				this.removeScheme(scheme);
			}
			this.silence=false;
		}

		///<summary>
		///checks whether there are conflicting ranges in the colorscheme
		///</summary>
		///<returns>true(is conflicting), false(not conflicting)</returns>
		public bool conflictingRanges(ColorScheme scheme)
		{
			if(scheme is SingleColorScheme)
			{
				foreach(SingleColorScheme s in this._singleSchemes)
				{
					if(scheme.Minimum==s.Minimum)
					{
						return true;
					}
				}
			}
			else
			{
				foreach(ColorScheme s in this._schemes)
				{
					if( (scheme.Minimum<s.Maximum && scheme.Minimum>=s.Minimum) || 
						(scheme.Maximum<=s.Maximum && scheme.Maximum>s.Minimum))
					{
						return true;
					}
				}
			}

			//default return
			return false;
		}

		///<summary>
		///the color  for the corresponding value
		///</summary>
		///<param name="val">value in the data</param>
		///<param name="dataMin">Actual minimum of the data being currently drawn (i.e. from the datafile)</param>
		///<param name="dataMax">Actual maximum of the data being currently drawn (i.e. from the datafile)</param>
		///<returns>color for that value</returns>
		public override System.Drawing.Color colorFor(double val, double dataMin, double dataMax)
		{
			foreach(SingleColorScheme subScheme in this._singleSchemes)
			{
				if(subScheme.valueInRange(val,dataMin,dataMax))
				{
					return subScheme.colorFor(val,dataMin,dataMax);
				}
			}

			// if the schemes overlap then we need to be able to detect the one with the smallest min->max range
			ColorScheme minScheme=null;
			foreach(ColorScheme subScheme in this._schemes)
			{
				if(subScheme.valueInRange(val,dataMin,dataMax))
				{
					if	(minScheme==null)
					{
						minScheme=subScheme;
					}
					else if((minScheme.Maximum-minScheme.Minimum)>(subScheme.Maximum-subScheme.Minimum))
					{
						minScheme=subScheme;
					}
				}
			}
			if(minScheme!=null)
			{
				return minScheme.colorFor(val,dataMin,dataMax);
			}

			return outOfRangeColor;
		}


		///<summary>
		/// Returns whether the val is in the range of the data
		/// (since this is a conditional scheme)
		///</summary>
		///<returns>true if the val is in the range of the data</returns>
		public override bool valueInRange(double val,double dataMin,double dataMax)
		{
			foreach(ColorScheme subScheme in this._singleSchemes)
			{
				if(subScheme.valueInRange(val,dataMin,dataMax))
				{
					return true;
				}
			}

			foreach(ColorScheme subScheme in this._schemes)
			{
				if(subScheme.valueInRange(val,dataMin,dataMax))
				{
					return true;
				}
			}

			return false;
		}



		//create a colorscheme from a continuous data set
		public void createFrom(TIME.Core.Data d,ColorCollection cc,IntervalGenerator ig)
		{
			this.createFrom(d,cc,ig,cc.availableColorCount);
		}

		public void createFrom(Core.Data d, ColorCollection cc,IntervalGenerator ig,int num)
		{
			this.Clear();
			Interval[] intervals=ig.createIntervals(d,num);
			for(int i=0;i<intervals.Length;i++)
			{
				this.addRange(new RangeColorScheme(cc.getColor(i),intervals[i].lBound,intervals[i].uBound));
			}
		}

		//create a color scheme from a set of categories
		public void createFrom(Core.BiDictionary<double,object> categories,ColorCollection cc)
		{
			this.Clear();
			int i=0;
			foreach(double key in categories.Keys)
			{
				//the value for this key
				double v=key;

				//the name of this category
				string name=categories[v].ToString();

				//if this is a combined category then the name will be different et
				if(categories[v] is Hashtable)
				{
					name="";
					Hashtable ngs=(Hashtable)categories[v];
					foreach(object n in ngs.Values)
					{
						name+=n+",";
					}
				}

				this.addSingle(new TIME.Visualisation.Colors.SingleColorScheme(cc.getColor(i%cc.availableColorCount,cc.availableColorCount),v,name));

				i++;
			}
		}

		///<summary>
		/// gets a list of legend items that can be rendered
		///</summary>
		///<returns></returns>
		public override LegendItem[] getLegendItems(double dataMin, double dataMax)
		{
			List<LegendItem> items=new List<LegendItem>();
			foreach(ColorScheme sub in this._singleSchemes)
			{
				items.AddRange(sub.getLegendItems(dataMin,dataMax));
			}
			foreach(ColorScheme sub in this._schemes)
			{
				items.AddRange(sub.getLegendItems(dataMin,dataMax));
			}
			items.Reverse();
			return items.ToArray();
		}

		/// <summary>
		/// sets the alpha value of the scheme
		/// </summary>
		public int alpha
		{
			set
			{
				foreach(ColorScheme scheme in this.getSchemes())
				{
					if(scheme is ColorModifier)
					{
						((ColorModifier)scheme).alpha=value;
					}
				}
			}
		}

		/// <summary>
		/// sets the red value of the scheme
		/// </summary>
		public int red
		{
			set
			{
				foreach(ColorScheme scheme in this.getSchemes())
				{
					if(scheme is ColorModifier)
					{
						((ColorModifier)scheme).red=value;
					}
				}
			}
		}

		/// <summary>
		/// sets the green value of the scheme
		/// </summary>
		public int green
		{
			set
			{
				foreach(ColorScheme scheme in this.getSchemes())
				{
					if(scheme is ColorModifier)
					{
						((ColorModifier)scheme).green=value;
					}
				}
			}
		}

		/// <summary>
		/// sets the blue value of the scheme
		/// </summary>
		public int blue
		{
			set
			{
				foreach(ColorScheme scheme in this.getSchemes())
				{
					if(scheme is ColorModifier)
					{
						((ColorModifier)scheme).blue=value;
					}
				}
			}
		}

		/// <summary>
		/// Adjusts each channel by that proportion in each colorscheme
		/// </summary>
		public void adjust(double alphaProportion,double redProportion, double greenProportion, double blueProportion)
		{
			foreach(ColorScheme scheme in this.getSchemes())
			{
				if(scheme is ColorModifier)
				{
					((ColorModifier)scheme).adjust(alphaProportion,redProportion,greenProportion,blueProportion);
				}
			}
		}
	}
}
