/*
 * Keeps the base table but plots values against exceedance, starting from the largest value at 0.
 */
using TIME.Core;

namespace TIME.Science.Statistics
{
	public class DurationCurve: AbstractCumulativeDensityFunction
	{

		public DurationCurve(Data d): base(d) {

		}

		public double[,] CDF
		{
			get
			{
				return _cdf;
			}
		}

		protected override void updateCurveDescription()
		{
			_curveDescription.silence = true;
			_curveDescription.Clear();
			int count = Count;

			if (count!=0)
			{
				double val = _cdf[count - 1, INDEX_VALUE];
				_curveDescription.add(0, val);
			}

			for (int curveIndex = count - 2; curveIndex >=0; curveIndex--)
			{
				// Rows (10,0.25),(20,0.5),(30,1.0) give points (0,30),(0,20),(0.5,10).
				_curveDescription.add(1.0 - _cdf[curveIndex+1, INDEX_PROBABILITY], _cdf[curveIndex, INDEX_VALUE]);
			}
			
			_curveDescription.silence = false;
		}
	}
}
