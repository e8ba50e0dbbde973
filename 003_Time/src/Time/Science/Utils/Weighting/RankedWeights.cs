using System;

namespace TIME.Science.Utils.Weighting
{
	/// <summary>
	/// Provisionary test-case for alternative Weights object structure.
	/// </summary>
	[Serializable]
	public class RankedWeights : Weights
	{
		public RankedWeights(int n) : base(n)
		{
		}
	}
}
