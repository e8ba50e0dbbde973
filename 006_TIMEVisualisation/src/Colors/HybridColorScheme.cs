using System;


namespace TIME.Visualisation.Colors
{
	///<summary>
	///colorscheme that keeps colorscheme in its code representation
	///</summary>
	[Serializable]
	public class HybridColorScheme: DiscreteColorScheme
	{
		//build an empty color scheme
		public HybridColorScheme():base()
		{
		}

		//build a colorscheme from a set of schemes
		public HybridColorScheme(ColorScheme[] schemesForMerge)
		{
			foreach(ColorScheme cs in schemesForMerge)
			{
				this.addScheme(cs);
			}
		}

		public virtual void addScheme(ColorScheme scheme)
		{
			if(scheme is SingleColorScheme)
			{
				this.addSingle((SingleColorScheme)scheme);
			}
			else
			{
				this.addColorScheme(scheme);
			}
		}
	}
}
