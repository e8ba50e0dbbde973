using System;

namespace TIME.Core.Units
{
	/// <summary>
	/// The dimensions of the SI supplementary units: plane angle (rad) and solid angle (sr).
	/// </summary>
	[Serializable]
	public sealed class SupplementaryDimension : ElementaryDimension
	{
		private static readonly SupplementaryDimension _planeAngle = new SupplementaryDimension("PlaneAngle");
		private static readonly SupplementaryDimension _solidAngle = new SupplementaryDimension("SolidAngle");

		private SupplementaryDimension(string name)
			: base(name)
		{
		}

		public static SupplementaryDimension planeAngle { get { return _planeAngle; } }
		public static SupplementaryDimension solidAngle { get { return _solidAngle; } }
	}
}
