/*
 * Abstract base for lumped routing tests. A subclass supplies the router, its parameters and
 * inputs, and its own mass-balance check. The shared test resets the router, applies those
 * settings, runs one step through callLumpedRoutingForTesting, then checks the balance.
 */
using TIME.Science.Hydrology.Routing;
using TIME.Tests.TestHelpers;
using NUnit.Framework;

namespace TIME.Tests.TestScience.Hydrology.Routing
{
	public abstract class TestLumpedFlowRouting: TIMETestCase
	{
		protected LumpedFlowRouting _lfr;
		
		protected abstract LumpedFlowRouting createLumpedRouting();
		
		protected abstract void parameteriseAndSetInputs(LumpedFlowRouting lfr);
		
		protected abstract void checkMassBalance(LumpedFlowRouting lfr, double dtInSeconds);
		
		[SetUp] protected override void SetUp()
		{
			_lfr = createLumpedRouting();
		}
		
		[TearDown] protected override void TearDown()
		{
			_lfr = null;
		}

		[Test] public void testRunOneTimeStepStartDry()
		{
			_lfr.reset();			
		    parameteriseAndSetInputs(_lfr);
			_lfr.callLumpedRoutingForTesting();
			// The balance is checked over one day, so parameteriseAndSetInputs must set a one-day
			// time step for the check to hold.
			checkMassBalance(_lfr, SECONDS_IN_ONE_DAY);
		}
	}
}
