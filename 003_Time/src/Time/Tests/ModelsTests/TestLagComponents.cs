/*
 * Feeds inputs step by step into lag components and checks their outputs. Lag must conserve mass,
 * MultiLag must split the input by schema shares, and the exponential weighting must follow its
 * recurrence.
 */
using NUnit.Framework;
using TIME.Models.Components;
using TIME.Tests.TestHelpers;

namespace TIME.Tests.ModelsTests
{
	[TestFixture]
	public class TestLagComponents : TIMETestCase
	{
		/// <summary>
		/// Sums what the lag releases over all inputs; whatever remains is read from the
		/// component's store.
		/// </summary>
		private static double runAndTotal(ILagFlux lag, double[] inputs)
		{
			double totalOut = 0;
			foreach (double input in inputs)
				totalOut += lag.run(input);
			return totalOut;
		}

		[Test]
		public void testLagKeepsMass()
		{
			Lag lag = new Lag();
			double totalOut = runAndTotal(lag, new double[] {10, 5, 0, 0, 0, 0});
			// Inputs total 10 + 5 = 15, so what was released plus what is still stored must equal
			// 15.
			Assert.AreEqual(15, totalOut + lag.store, TEN_POWER_MINUS_NINE, "Lag lost or made water");
			// A fresh Lag given 10 releases 10 × (1 - exp(-0.5)), about 3.93, on its first step.
			Assert.AreEqual(10 * (1 - System.Math.Exp(-0.5)), new Lag().run(10), TEN_POWER_MINUS_NINE, "First step releases 1 - exp(-surlag/tconc)");
		}

		[Test]
		public void testMultiLagDelaysShares()
		{
			LagSchema schema = new LagSchema();
			schema.AddStep(1, 30);
			schema.AddStep(2, 50);
			MultiLag lag = new MultiLag(schema);
			// The schema delays 30% by one step and 50% by two, leaving 100 - 30 - 50 = 20%
			// undelayed, so 2 of the 10 units pass at once.
			Assert.AreEqual(2, lag.run(10), TEN_POWER_MINUS_NINE, "20% passes at once");
			Assert.AreEqual(3, lag.run(0), TEN_POWER_MINUS_NINE, "30% one step later");
			Assert.AreEqual(5, lag.run(0), TEN_POWER_MINUS_NINE, "50% two steps later");
			Assert.AreEqual(0, lag.run(0) + lag.store, TEN_POWER_MINUS_NINE, "Nothing left");
		}

		[Test]
		public void testExponentialDecayWeighting()
		{
			ExponentialDecayWeighting decay = new ExponentialDecayWeighting(1.0);
			double w = System.Math.Exp(-1.0);
			Assert.AreEqual(10 * (1 - w), decay.output(10), TEN_POWER_MINUS_NINE, "y(1) = (1 - w) x(1)");
			// With no new input the output decays by w: 10 × (1 - w) × w, about 2.33.
			Assert.AreEqual(10 * (1 - w) * w, decay.output(0), TEN_POWER_MINUS_NINE, "y(2) = w y(1)");
		}
	}
}
