/*
 * Concrete tabulated CDF that adds nothing to the base behaviour.
 */
using TIME.Core;

namespace TIME.Science.Statistics
{
	public class CumulativeDensityFunction : AbstractCumulativeDensityFunction
	{

		public CumulativeDensityFunction(Data d) : base(d)
		{
		}
	}
}
