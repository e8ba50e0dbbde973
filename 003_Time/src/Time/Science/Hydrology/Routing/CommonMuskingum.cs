/*
 * Muskingum routing base. Each step's outflow combines present total inflow, previous total inflow
 * and previous outflow using _c1, _c2 and _c3, and storage is then updated by mass balance.
 */
using System;
using TIME.Core.Metadata;

namespace TIME.Science.Hydrology.Routing
{
	[Serializable]
    public abstract class CommonMuskingum : LumpedFlowRouting
	{
	    protected double _c1;
		protected double _c2;
		protected double _c3;

		protected virtual double muskingum()
		{
			return Hydrodynamics.muskingum(_c1, _c2, _c3, totalPresentInflow(), totalPreviousInflow(), _previousoutflow);
		}

		protected override void lumpedRouting()
		{
			_outflow = muskingum();
			defaultUpdatePresentStorage();
		}
	}
}
