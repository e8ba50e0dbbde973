using System.Drawing;

namespace TIME.Visualisation.Colors
{
	/// <summary>
	/// Colours that are easy to tell apart, for categories and for series drawn together.
	/// Beyond the last one the list starts again.
	/// </summary>
	public class VisiblyDifferentColors : ColorCollection
	{
		protected Color[] _colorList = new Color[] {
			Color.Red, Color.Blue, Color.Green, Color.Orange, Color.Purple, Color.Brown,
			Color.DeepPink, Color.DarkCyan, Color.Olive, Color.Navy, Color.Gray, Color.Black };

		public override int availableColorCount
		{
			get { return _colorList.Length; }
		}

		public override string collectionName
		{
			get { return "Visibly Different"; }
		}

		/// <summary>
		/// The i'th colour of the list, whatever num is.
		/// </summary>
		public override Color getColor(int i, int num)
		{
			return _colorList[i % _colorList.Length];
		}
	}
}
