/*
 * Tests RosenbrockOptimiser and RosenbrockSearch on ModelTestOptimiser, using TestPatternSearch's
 * random rainfall and observed series. The search setup is built inline, and every parameter in
 * the result is expected within 0.1 of 0.0. The overrides give the GenericTestOptimisation base a
 * Rosenbrock optimiser and its expected NastyModel values.
 */
using System;
using System.Reflection;
using System.Xml.Serialization;
using NUnit.Framework;
using TIME.Core;
using TIME.DataTypes;
using TIME.Tools.Optimisation;
using TIME.Tools.Reflection;
using Variables = TIME.Core.Metadata;

namespace TIME.Tools.Tests.Optimisation
{
	[TestFixture]
	public class TestRosenbrock : GenericTestOptimisation
	{
		#region override
		protected override IOptimiser optimiser (Type modelType)
		{
			return new RosenbrockOptimiser (modelType);
		}
		protected override ParameterSet expectedResult ()
		{
			double[] values = new double[7]{-0.0156442533785683, 0.95509950628276, -0.352591084620259,-0.316187430460093,0.0346294006959672,0.365318145633358,-0.0609762431406305};
			return NastyModel.psetFor (values);
		}
		#endregion

		[Test]
		public void testRosenbrockSearch ()
		{
			Type modelType = typeof (ModelTestOptimiser);
			RosenbrockOptimiser ros = new RosenbrockOptimiser (modelType);
			TimeSeries rainfall = null;
			TimeSeries runoff = null;
			TimeSeries obsrunoff = null;
			TestPatternSearch.getInitTimeSeries (ref rainfall,ref runoff, ref obsrunoff);
			// Setup Observation
			ros.record (modelType.GetField ("runoff"), runoff);
			
			FieldInfo fi = modelType.GetField ("rainfall");
			ros.play (fi, rainfall);
			
			// Setup model test optimiser
			ros.maxIterations = 200;
			ros.numSearches = 1;
			ros.objCalculator = new SingleObjectiveCalculator (modelType.GetField ("runoff"),obsrunoff);
			((SingleObjectiveCalculator)ros.objCalculator).observed = obsrunoff;
			RosenbrockSearch rs = new RosenbrockSearch (ros);
			rs.search ();
			ParameterSet pset = rs.result;

			// Checks every key in the result set, not only p1 and p2.
			foreach (AccessorMemberInfo m in pset.Keys) {
				Assert.AreEqual (0.0, pset [m], 0.1, "Model Parameter " + m.Name + " equals ");
			}
		}
	}
}
