using System;

namespace TIME.Core.Units
{
	/// <summary>
	/// Dimensions outside the SI, such as currency.
	/// </summary>
	[Serializable]
	public class OtherDimension : ElementaryDimension
	{
		private static readonly OtherDimension _currency = new OtherDimension("Currency");

		protected OtherDimension(string name)
			: base(name)
		{
		}

		public static OtherDimension currency { get { return _currency; } }

		/// <summary>
		/// A named ratio of two like quantities: commensurate with any other DimensionlessRatio.
		/// </summary>
		[Serializable]
		public sealed class DimensionlessRatio : OtherDimension
		{
			public DimensionlessRatio(string name)
				: base(name)
			{
			}
		}
	}
}
