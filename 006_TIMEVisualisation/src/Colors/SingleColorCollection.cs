using System;
using System.Drawing;

namespace TIME.Visualisation.Colors
{
	///<summary>
	///ColorCollection that only has one color
	///</summary>
	[Serializable]
	public class SingleColorCollection : ColorCollection 
	{

		///<summary>
		///the color to return
		///</summary>
		protected Color _color;

		///<summary>
		///constructor that sets to blanched almond
		///</summary>
		public SingleColorCollection()
		{
			_color=Color.BlanchedAlmond;
		}

		///<summary>
		///the number of colors there are available to view - always 1
		///</summary>
		public override int availableColorCount
		{
			get
			{
				return 1;
			}
		}

		///<summary>
		///return a descriptive name for this collection
		///</summary>
		public override string collectionName
		{
			get
			{
				return "Single Colour";
			}
		}

		///<summary>
		///returns an individual color
		///</summary>
		///<param name="i">index of the color that you want to return</param>
		///<param name="num">The total number of colors you are asking about</param>
		///<returns>an individual colour</returns>
		public override Color getColor(int i, int num)
		{
			return _color;
		}
	}
}
