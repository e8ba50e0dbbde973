/*
 * Tests the Laurenson solver on a dry stream fed a tiny inflow, and checks that LaurensonLag
 * produces positive outflow once unit inflow has been routed for more steps than its lag.
 */
using TIME.Science.Hydrology.Routing;
using TIME.Tests.TestHelpers;
using NUnit.Framework;

namespace TIME.Tests.TestScience.Hydrology.Routing
{
	/// <summary>
	/// Unit tests for Dr. Laurenson's flow routing approximation.
	/// </summary>
	public class TestLaurenson: TIMETestCase
	{
		protected const int LAG = 5;
		protected LumpedFlowRouting _lfr;
		
		protected LumpedFlowRouting createLumpedRouting()
		{
			// This class derives from TIMETestCase directly, so this factory is only called by
			// testSeveralTimeSteps.
			return new LaurensonLag()
				{
					K = 1.0, M = 3.0,
					lag = LAG, timeStepInSeconds = 0.25
				};
		}
		
		[Test] public void testSolverLimitCases()
		{
			Laurenson s = new Laurenson();
			s.reset();
			s.inflow = 3.2414460275884222E-8;
			s.previousInflow = 0.0;
			s.previousOutflow = 0.0;
			s.timeStepInSeconds = SECONDS_IN_ONE_DAY;
			s.M = 0.6;
			s.K = SECONDS_IN_ONE_DAY;
			s.runTimeStep();
			// The outflow is around 1e-13, so the tolerance is set far below it to test the
			// small-value regime.
			Assert.AreEqual(3.2952669418781187E-13, s.outflow, 1E-19, "Laurenson routing on dry stream with tiny inflow");
		}

		/// <summary>
		/// test after more than LAG = 5 time steps
		/// </summary>
		[Test] public void testSeveralTimeSteps()
		{
			_lfr = createLumpedRouting();
			
			// LAG + 3 = 8 steps of unit inflow.
			for(var i = 0; i < (LAG + 3); ++i)
			{
				_lfr.inflow = 1;
				_lfr.route();
			}
			Assert.IsTrue(_lfr.outflow > 0, "LaurensonLag: Inflow should not be zero after stepping more than LAG");
		}	
    }
}
