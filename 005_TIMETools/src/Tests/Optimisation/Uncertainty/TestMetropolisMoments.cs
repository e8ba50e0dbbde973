using NUnit.Framework;
using TIME.Tools.Optimisation.Uncertainty;

namespace TIME.Tools.Tests.Optimisation.Uncertainty
{
	[TestFixture]
	public class TestMetropolisMoments
	{	
		[Test]
		public void testMetropolisMoment ()
		{
			MetropolisMoments mm = new MetropolisMoments (4);
			// Fill with some bogus data : model is fictious
			
			// Mean
			mm.Mean [0] = 0;
			mm.Mean [1] = 1;
			mm.Mean [2] = 2;
			mm.Mean [3] = 3;
			
			//Standard deviation
			mm.StdDev [0] = 0.1;
			mm.StdDev [1] = 0.2;
			mm.StdDev [2] = 0.3;
			mm.StdDev [3] = 0.4;

			mm.Hessian [0, 0] = 1;
			mm.Hessian [1, 1] = 1;
			mm.Hessian [2, 2] = 1;
			mm.Hessian [3, 3] = 1;
			
			// Setting correlation betweeen model parameter i and j to (i + 4j )/10
			for (int i = 0; i < 3; i++) {
				for (int j = 0; j < 3; j++) {
					mm.Hessian [i, j] = (i + 4 * j) / 10.0;
				}
			}
			// check data
			int c = 1;
			int d = 1;
			Assert.AreEqual ((c + 4 * d) / 10.0, mm.Hessian [c, d], 1e-9, "Wrong value in the Hessian matrix");
		}
	}
}
