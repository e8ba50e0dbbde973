using System.Drawing;

namespace TIME.Visualisation.Colors
{
	/// <summary>
	/// An encapsulated array of colours to use in populated Tables etc, or anywhere else that needs to maintain a collection of different colours.
	/// </summary>
	public abstract class ColorCollection
	{
		/// <summary>
		/// The number of separate classes of action. We have to pick the min of this and the requested number of outputs.
		/// </summary>
		public abstract int availableColorCount
		{
			get;
		}
		/// <summary>
		/// The human friendly name for the colour collection.
		/// </summary>
		public abstract string collectionName
		{
			get;
		}
		/// <summary>
		/// Returns the i'th out of num colours
		/// </summary>
		public abstract Color getColor(int i, int num);
		/// <summary>
		/// Returns the i'th color out of the default number available in this class - useful when you want to pick a color from the colour family, not from a sorted set of colors (usually a uint, named class, or string name)
		/// </summary>
		public virtual Color getColor(int i)
		{
			return this.getColor(i, this.availableColorCount);
		}

		public override string ToString()
		{
			return this.collectionName;
		}
	}

	/// <summary>
	/// A collection of blues, from light to dark
	/// </summary>
	public class BlueColorCollection: ColorCollection
	{
		#region Member Variables
		protected Color[] _colorList;

		#endregion
		#region Constructors
		public BlueColorCollection()
		{
			this.createColorList();
		}
		#endregion

		#region Accessors
		public override int availableColorCount
		{
			get
			{
				return this._colorList.Length;
			}
		}
		public override string collectionName
		{
			get
			{
				return "Blue Shades";
			}
		}
		#endregion
		#region Methods

		/// <summary>
		/// simplistic implementation: keep the entire colour set and downsample it in the event that fewer than the required number of colours are selected
		/// </summary>
		public override Color getColor(int i, int num)
		{
			int colorIndex = num > 1 ? (int)(((float)i * (float)(availableColorCount - 1)) / (num - 1)) : 0;
			return this._colorList[colorIndex];
		}
		#endregion
		#region Internal Methods

		protected void createColorList()
		{
			this._colorList = new Color[] {	Color.Azure,
											Color.LightSteelBlue,
											Color.CornflowerBlue,
											Color.RoyalBlue,
											Color.Blue,
											Color.DarkBlue
										  };

			
		}

		#endregion
	}

	/// <summary>
	/// A graded collection of colours, from blue to red
	/// </summary>
	public class BlueToRedColorCollection: ColorCollection
	{
		#region Member Variables
		protected Color[] _colorList;

		#endregion
		#region Constructors
		public BlueToRedColorCollection()
		{
			this.createColorList();
		}
		#endregion

		#region Accessors
		public override int availableColorCount
		{
			get
			{
				return this._colorList.Length;
			}
		}
		public override string collectionName
		{
			get
			{
				return "Graded Blue to Red";
			}
		}
		#endregion
		#region Methods

		/// <summary>
		/// simplistic implementation: keep the entire colour set and downsample it in the event that fewer than the required number of colours are selected
		/// </summary>
		public override Color getColor(int i, int num)
		{
			int colorIndex = num > 1 ? (int)(((float)i * (float)(availableColorCount - 1)) / (num - 1)) : 0;
			return this._colorList[colorIndex];
		}
		#endregion
		#region Internal Methods

		protected void createColorList()
		{
			this._colorList = new Color[] {	Color.DarkBlue,
											Color.Blue,
											Color.MediumAquamarine,
											Color.Cyan,
											Color.Green,
											Color.Lime,
											Color.YellowGreen,
											Color.Orange,
											Color.Red
										  };

			
		}

		#endregion
	}

	/// <summary>
	/// A collection of browns, from light to dark
	/// </summary>
	public class BrownColorCollection: ColorCollection
	{
		#region Member Variables
		protected Color[] _colorList;

		#endregion
		#region Constructors
		public BrownColorCollection()
		{
			this.createColorList();
		}
		#endregion

		#region Accessors
		public override int availableColorCount
		{
			get
			{
				return this._colorList.Length;
			}
		}
		public override string collectionName
		{
			get
			{
				return "Brown Colors";
			}
		}
		#endregion
		#region Methods

		/// <summary>
		/// simplistic implementation: keep the entire colour set and downsample it in the event that fewer than the required number of colours are selected
		/// </summary>
		public override Color getColor(int i, int num)
		{
			int colorIndex = num > 1 ? (int)(((float)i * (float)(availableColorCount - 1)) / (num - 1)) : 0;
			return this._colorList[colorIndex];
		}
		#endregion
		#region Internal Methods

		protected void createColorList()
		{
			this._colorList = new Color[] {	Color.AntiqueWhite,
											Color.Tan,
											Color.SandyBrown,
											Color.Chocolate,
											Color.SaddleBrown
										  };

			
		}

		#endregion
	}
}
