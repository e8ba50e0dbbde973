/*
 * Runs PatternSearchOptimiser and a single PatternSearch on ModelTestOptimiser, feeding random
 * rainfall and scoring runoff against an observed series. SetUp wires the played input, recorded
 * output and objective calculator on a fresh optimiser. The Advanced handlers assert the objective
 * never rises between steps; they share the fields i and latestObjectiveValue, which each test
 * resets before subscribing. The optimiser and expectedResult overrides give the
 * GenericTestOptimisation base its pattern-search optimiser and seven expected NastyModel values.
 */
using System;
using System.Reflection;
using NUnit.Framework;
using TIME.Core;
using TIME.Core.Metadata;
using TIME.DataTypes;
using TIME.Tools.Optimisation;

namespace TIME.Tools.Tests.Optimisation
{
	[TestFixture]
	public class TestPatternSearch : GenericTestOptimisation
	{
		protected ObjectiveCalculator _oc;
		protected PatternSearch _ps;
		protected PatternSearchOptimiser po;

		[SetUp]
		protected override void SetUp ()
		{
			Type modelType = typeof (ModelTestOptimiser);
			getInitTimeSeries (ref rainfall, ref runoff, ref obsrunoff);
			po = new PatternSearchOptimiser (modelType);
			// Setup Observation
			po.record (modelType.GetField ("runoff"), runoff);
			
			// number of iterations
			po.maxIterations = 250;
			po.nbHalving = 9;
			po.delta = 0.01;
			
			FieldInfo fi = modelType.GetField ("rainfall");
			po.play (fi, rainfall);
			
			// Setup model test optimiser
			po.maxIterations = 200;
			po.numSearches = 1;
			// The objective compares the model's runoff field with obsrunoff.
			po.objCalculator = new SingleObjectiveCalculator (modelType.GetField ("runoff"), obsrunoff);
			((SingleObjectiveCalculator)po.objCalculator).observed = obsrunoff;
		}
		
		[TearDown]
		protected override void TearDown ()
		{
			po = null;
			_oc = null;
			_ps = null;
			rainfall = runoff = null;
		}
		protected override IOptimiser optimiser (Type modelType)
		{
			return new PatternSearchOptimiser (modelType);
		}

		protected override ParameterSet expectedResult ()
		{
			double[] values = new double[7]{-0.315644253378568, 0.75509950628276, -0.652591084620259,-0.416187430460093,-0.0653705993040328,0.265318145633358,-0.0609762431406305};
			return NastyModel.psetFor (values);
		}
		
		/// <summary>
		/// Both series have 10 steps. Only indices 1 to 9 of rainfall get random values in [0, 1),
		/// and the unseeded Random gives a new series each run. obsrunoff is a copy of rainfall, so
		/// the observed target equals the input.
		/// </summary>
		public static void getInitTimeSeries (ref TimeSeries rainfall, ref TimeSeries runoff, ref TimeSeries obsrunoff)
		{
			// Setup rainfall
			rainfall = new TimeSeries (10);
			
			// Setup observed runoff
			runoff = new TimeSeries (10);
			Random r = new Random ();
			for (int i = 1; i < 10; i++) {
				rainfall [i] = r.NextDouble ();
			}
			obsrunoff = (TimeSeries)rainfall.copy ();
		}
		
		/// <summary>
		/// Starting from double.MaxValue, the first step always passes. Each later step must not
		/// exceed the previous best minimisable objective.
		/// </summary>
		protected void PatternOptimiser_Advanced (object sender, EventArgs ea)
		{
			++i;
			double obj = po.latestPoint.minimisableObjValue;
			bool b = obj <= latestObjectiveValue;
			Assert.IsTrue (b, "Multi-Start Pattern search did not go downhil at step " + i);
			latestObjectiveValue = obj;
			
			if (!b) {
				ps.Advanced -= new AdvancedEventHandler (PatternOptimiser_Advanced);
			}
		}
		protected void PatternSearch_Advanced (object sender, EventArgs ea)
		{
			++i;
			double obj = ps.minimisableObjValue;
			bool b = obj <= latestObjectiveValue;
			Assert.IsTrue (b, "Single Pattern search did not go downhil at step " + i);
			latestObjectiveValue = obj;
			
			if (!b) {
				ps.Advanced -= new AdvancedEventHandler (PatternSearch_Advanced);
			}
		}
		/// <summary>
		/// A single search over the optimiser set up in SetUp; the handler is removed afterwards so
		/// it does not stay attached to ps.
		/// </summary>
		[Test]
		public void testPatternSearchObjectiveValue ()
		{
			i = 0;
			latestObjectiveValue = double.MaxValue;
			
			
			ps = new PatternSearch (po);

			ps.Advanced += new AdvancedEventHandler (PatternSearch_Advanced);

			ps.search ();
			// Unsubscribe events
			ps.Advanced -= new AdvancedEventHandler (PatternSearch_Advanced);
		}

		/// <summary>
		/// State shared between the tests and the Advanced handlers.
		/// </summary>
		TimeSeries rainfall;
		TimeSeries runoff;
		TimeSeries obsrunoff;
		PatternSearch ps;
		double latestObjectiveValue;
		int i;
		[Test]
		public void testPatternSearchOptimiser ()
		{
			i = 0;
			latestObjectiveValue = double.MaxValue;
			po.Advanced += new AdvancedEventHandler (PatternOptimiser_Advanced);
			po.optimise ();

			ParameterSet pset = po.calibratedParameters;

			MemberInfo[] ams = new MemberInfo[2]{
				ModelTestOptimiser.mi_p1,
				ModelTestOptimiser.mi_p2
			};

			// p1 and p2 must each lie within 0.1 of 0.0 after optimisation.
			foreach (MemberInfo am in ams) {
				Assert.AreEqual (0.0, pset [am], 0.1, 
				                 "Parameter " + am.Name + " not near optimum. That can however happen without it being an error !"
				                );
			}
		
			
			po.Advanced -= new AdvancedEventHandler (PatternOptimiser_Advanced);
		}
	}
}
