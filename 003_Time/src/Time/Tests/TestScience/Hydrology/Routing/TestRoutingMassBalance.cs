/*
 * Routes a fixed hydrograph through Laurenson and EMSS routing one step at a time and checks mass
 * balance. For Laurenson, inflow volume must equal outflow volume plus final storage and the
 * routed peak must be lower; for EMSS, the whole inflow must come out once the reach drains.
 */
using NUnit.Framework;
using TIME.Science.Hydrology.Routing;
using TIME.Tests.TestHelpers;

namespace TIME.Tests.TestScience.Hydrology.Routing
{
	/// <summary>
	/// Routing an inflow hydrograph through a reach: what went in is what came out plus what is stored.
	/// </summary>
	[TestFixture]
	public class TestRoutingMassBalance : TIMETestCase
	{
		/// <summary>
		/// Twelve steps with a peak of 25 and a total of 69; trailing zeros let stored water start
		/// leaving.
		/// </summary>
		private static readonly double[] HYDROGRAPH = {0, 2, 10, 25, 18, 9, 4, 1, 0, 0, 0, 0};

		[Test]
		public void testLaurensonKeepsMass()
		{
			// K is three days in seconds and the step is one day; reset clears state before the
			// first route.
			Laurenson routing = new Laurenson {K = 3 * SECONDS_IN_ONE_DAY, M = 0.8, timeStepInSeconds = SECONDS_IN_ONE_DAY};
			routing.reset();
			double volumeIn = 0, volumeOut = 0, peakOut = 0;
			foreach (double inflow in HYDROGRAPH)
			{
				routing.inflow = inflow;
				routing.route();
				// Flows are turned into volumes by multiplying by the step length, so they can be
				// compared directly with the storage.
				volumeIn += inflow * SECONDS_IN_ONE_DAY;
				volumeOut += routing.outflow * SECONDS_IN_ONE_DAY;
				peakOut = System.Math.Max(peakOut, routing.outflow);
			}
			// The tolerance is relative: 1e-9 of the total inflow volume.
			Assert.AreEqual(volumeIn, volumeOut + routing.storage, volumeIn * TEN_POWER_MINUS_NINE, "Laurenson routing lost or made water");
			// The outflow peak must stay between 0 and the inflow peak of 25.
			Assert.IsTrue(peakOut > 0 && peakOut < 25, "The routed peak should be attenuated");
		}

		[Test]
		public void testEMSSRoutingReturnsTheInflowVolume()
		{
			EMSSRouting routing = new EMSSRouting {lengthInMeters = 20000, timeStepInSeconds = 3600};
			routing.reset();
			double volumeIn = 0, volumeOut = 0;
			// After the 12 hydrograph steps, 188 hourly steps of zero inflow give the 20 km reach
			// time to empty.
			for (int step = 0; step < 200; step++)
			{
				routing.inflow = step < HYDROGRAPH.Length ? HYDROGRAPH[step] : 0;
				routing.route();
				// Both sums skip the step length; that is consistent because every step has the
				// same length.
				volumeIn += routing.inflow;
				volumeOut += routing.outflow;
			}
			Assert.AreEqual(volumeIn, volumeOut, volumeIn * TEN_POWER_MINUS_SIX, "EMSS routing should pass the whole hydrograph once drained");
		}
	}
}
