/*
 * Runs the shared lumped-routing test against MuskingumCunge and adds a test where K changes
 * between steps. The mass check compares two things over one step: the change in storage from
 * storageFunctionFlows before and after, and the time step times the mean of inflow minus outflow
 * plus lateral inflow.
 */
using TIME.Science.Hydrology.Routing;
using TIME.Tests.TestHelpers;
using NUnit.Framework;

namespace TIME.Tests.TestScience.Hydrology.Routing
{
	/// <summary>
	/// Unit tests for Muskingum-Chunge.
	/// </summary>
	public class TestLumpedMuskingumCunge: TestLumpedFlowRouting
	{
		private MuskingumCunge routing
		{
			// Null if _lfr is not a MuskingumCunge.
			get { return _lfr as MuskingumCunge; }
		}

		protected override void checkMassBalance(
			LumpedFlowRouting lfr, double dtInSeconds)
		{
			double K = routing.K;
			double X = routing.X;
			checkMassBalance(K, K, X, X, lfr, dtInSeconds);
		}
		
		/// <summary>
		/// Separate before and after parameters let storage at the start be valued with the old K
		/// and X and storage at the end with the new ones.
		/// </summary>
		protected void checkMassBalance(double K1, double K2, double X1, double X2, 
			LumpedFlowRouting lfr, double dtInSeconds)
		{
			double I1 = ((MuskingumCunge)lfr).previousInflow;
			double I2 = ((MuskingumCunge)lfr).inflow;
			double Q1 = ((MuskingumCunge)lfr).previousOutflow;
			double Q2 = ((MuskingumCunge)lfr).outflow;
			double lat = ((MuskingumCunge)lfr).lateralInflow;
			
			double massAdded = Muskingum.storageFunctionFlows(K2, X2, I2, Q2)
				- Muskingum.storageFunctionFlows(K1, X1, I1, Q1);
			// Trapezoidal volume: the averages of the two inflows and two outflows, plus lateral
			// inflow, times the step length.
			double massSupplied = dtInSeconds * ( (I1 + I2 - Q1 - Q2) / 2.0 + lat);
			// Both masses scale with dtInSeconds, so the tolerance is scaled by it too.
			Assert.AreEqual(0.0, massAdded - massSupplied, TEN_POWER_MINUS_TWELVE * dtInSeconds,
				"Wrong mass balance for Muskingum-Cunge over one time step");
		}
		
		protected override LumpedFlowRouting createLumpedRouting()
		{
			return new MuskingumCunge();
		}
		
		protected override void parameteriseAndSetInputs(LumpedFlowRouting lfr)
		{
			MuskingumCunge mskCunge = lfr as MuskingumCunge;
			mskCunge.timeStepInSeconds = SECONDS_IN_ONE_DAY;
			mskCunge.K = SECONDS_IN_ONE_DAY;
			mskCunge.X = 0.3;
			mskCunge.inflow = 1.0;
			mskCunge.lateralInflow = 1.0;			
		}
		
		[Test] public void testWithParametersHavingChanged()
		{
			MuskingumCunge mc = new MuskingumCunge();
			mc.reset();
			parameteriseAndSetInputs(mc);
			// The first route leaves a non-zero previous state, so the next step starts from a wet
			// channel.
			mc.route();
			double oldK = mc.K, oldX = mc.X;
			
			// K rises by 10% after storage was last computed with the old value, so the balance
			// must span both parameter sets.
			mc.K = mc.K * 1.1;
			double newK = mc.K, newX = mc.X;
			double dtsecs = mc.timeStepInSeconds;
			mc.callLumpedRoutingForTesting();
			checkMassBalance(oldK, newK, oldX, newX, mc, dtsecs);
		}
	}
}
