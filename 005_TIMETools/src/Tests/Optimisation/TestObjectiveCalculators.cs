/*
 * Tests for the optimisation tools: a many-minima seven-parameter model, a two-parameter model
 * whose p1 is capped by p2 through a custom constraint, and NUnit tests for constraints, data
 * transforms and single objective calculators. Each test builds small TimeSeries or parameter sets
 * by hand, wires them into a SingleObjectiveCalculator, ParameterSet or RosenbrockOptimiser, and
 * checks the result against a value that can be worked out from the inputs. The constraint fixture
 * is marked Ignore, so NUnit skips it.
 */
using System;
using System.Collections;
using System.Reflection;
using NUnit.Framework;
using TIME.Core;
using TIME.Core.Metadata;
using TIME.DataTypes;
using TIME.Tests.TestHelpers;
using TIME.Tools.Optimisation;
using TIME.Tools.Optimisation.ObjectiveFunctions;
using TIME.Tools.Reflection;

namespace TIME.Tools.Tests.Optimisation
{
/// <summary>
/// Model with many local minima: the cosine term repeats every 2π/1000 of the parameter sum, while
/// the second term grows with the absolute parameter sum, so the only point where output is 0 is
/// all seven parameters at zero.
/// </summary>
public class NastyModel : Model
{
    /// <summary>
    /// Frequency of the cosine term; at 1000, a shift of 0.001 in the parameter sum moves the phase
    /// by one radian.
    /// </summary>
    [TIME.Core.Metadata.Ignore] public int n = 1000;
    [Input] public double input;
    /// <summary>
    /// The cosine term lies in [0, 2] and the absolute-sum term in [0, 7/8) for parameters in [-1,
    /// 1], so output stays below 2.875.
    /// </summary>
    [Output, Minimum(0), Maximum(5)] public double output;

    [Parameter, Minimum(-1), Maximum(1)] public double p1;
    [Parameter, Minimum(-1), Maximum(1)] public double p2;
    [Parameter, Minimum(-1), Maximum(1)] public double p3;
    [Parameter, Minimum(-1), Maximum(1)] public double p4;
    [Parameter, Minimum(-1), Maximum(1)] public double p5;
    [Parameter, Minimum(-1), Maximum(1)] public double p6;
    [Parameter, Minimum(-1), Maximum(1)] public double p7;

    /// <summary>
    /// Only reset writes this field, setting it back to zero; runTimeStep neither reads nor writes
    /// it.
    /// </summary>
    [MemoryState]
    public double AMemoryState ;

    public static FieldInfo mi_input
    {
        get { return typeof(NastyModel).GetField("input"); }
    }

    public static FieldInfo mi_output
    {
        get { return typeof(NastyModel).GetField("output"); }
    }


    /// <summary>
    /// Copies the array into p1..p7 in order on a fresh model and wraps it in a ParameterSet; the
    /// array needs at least seven elements or the indexer throws.
    /// </summary>
    public static ParameterSet psetFor(double[] sevenParameters)
    {
        NastyModel m = new NastyModel
                       {
                           p1 = sevenParameters[0],
                           p2 = sevenParameters[1],
                           p3 = sevenParameters[2],
                           p4 = sevenParameters[3],
                           p5 = sevenParameters[4],
                           p6 = sevenParameters[5],
                           p7 = sevenParameters[6]
                       };
        return new ParameterSet(m);
    }

    /// <summary>
    /// Example: p1 = 0.001 and the rest 0 give cos(1) ≈ 0.5403, so the first term is ≈ 0.4597, and
    /// 1 − 1/1.001 ≈ 0.000999, so output ≈ 0.4607. The input field is not read.
    /// </summary>
    public override void runTimeStep()
    {
        double pSum = p1 + p2 + p3 + p4 + p5 + p6 + p7;
        double pAbsSum = abs(p1) + abs(p2) + abs(p3) + abs(p4) + abs(p5) + abs(p6) + abs(p7);
        output = 1.0 - Math.Cos(n * pSum) + (1.0 - 1.0 / (1.0 + pAbsSum));
    }

    private double abs(double d)
    {
        return Math.Abs(d);
    }

    public override void reset()
    {
        // The base reset runs first, then the memory state is cleared.
        base.reset();
        AMemoryState = 0.0;
    }
}
	
/// <summary>
/// Two-parameter model where p1 carries TestConstraint, which limits it to at most p2; runTimeStep
/// does nothing, so only the parameter metadata matters.
/// </summary>
public class ConstrainedModel : Model
	{
		[Parameter, Minimum(0), Maximum(1),SubjectTo(typeof(TestConstraint))] public double p1;
		[Parameter, Maximum(1), Minimum(0)] public double p2;
	
		public ConstrainedModel()
		{
			// Start values keep p1 below p2, so the constraint holds from construction.
			p1 = 0.3 ; p2 = 0.6 ;
		}
	
		public override void runTimeStep()
		{
		}
}
/// <summary>
/// Constraint that caps p1 (bound to the inherited _mi) by the current value of p2 (_miUpper) in
/// the attached parameter set.
/// </summary>
[TestFixture] public class TestConstraint : Constraint
	{
		protected FieldInfo _miUpper ;
	
		/// <summary>
		/// With this constructor _miUpper stays null, so max, constrainersMin and constrainedBy
		/// have no upper member to work with.
		/// </summary>
		public TestConstraint()
		: base()
		{
	
		}
	
		/// <summary>
		/// Binds to the fields of ConstrainedModel whatever model the parameter set holds.
		/// </summary>
		public TestConstraint(ParameterSet ps)
		: base(ps)
		{
			Type t = typeof(ConstrainedModel);
			_mi = t.GetField("p1");
			_miUpper = t.GetField("p2");
		}
	
		/// <summary>
		/// Copy used by clone: the base copies its own state onto ps, and the upper-bound field is
		/// shared with the source.
		/// </summary>
		public TestConstraint(TestConstraint source, ParameterSet ps)
		: base(source, ps)
		{
			_miUpper = source._miUpper;
		}
	
		public override double min
		{
			get { return unconstrainedMin ; }
		}
	
		/// <summary>
		/// Example: declared maximum 1 and p2 = 0.6 give a maximum of 0.6 for p1; with no parameter
		/// set only the declared maximum applies.
		/// </summary>
		public override double max
		{
			get 
			{ 
				double pMax = unconstrainedMax ;
				if (_parameterSet != null)
				{
					double cMax = _parameterSet[_miUpper];
					return Math.Min(pMax, cMax);
				}
				return pMax;
			}
		}
	
		/// <summary>
		/// Lower bound this constraint puts on a parameter that constrains p1. For p2, a fixed p1
		/// means p2 may not drop below p1's value, which keeps p1 ≤ p2; otherwise the base rule
		/// applies. Null gives 0.0, and so does any member other than p2.
		/// </summary>
		public override double constrainersMin(AccessorMemberInfo ami)
		{
			if (ami == null) return 0.0;
			if (ami.member == _miUpper)
			{
				if (_parameterSet.paramSpec(_mi).isFixed)
				{
					return _parameterSet[_mi];
				}
				return base.constrainersMin(ami);
			}
			return 0.0;
		}
	
		/// <summary>
		/// p2 is the only parameter that constrains p1.
		/// </summary>
		public override AccessorMemberInfo[] constrainedBy
		{
			get { return new AccessorMemberInfo[]{AccessorMemberInfo.instance (_miUpper)}; }
		}
	
		/// <summary>
		/// Gives the new parameter set its own constraint object through the copy constructor.
		/// </summary>
		public override Constraint clone(ParameterSet newPs)
		{
			return new TestConstraint(this, newPs);
		}
	}
[NUnit.Framework.Ignore("Deprecated")] public class TestConstraints : TIMETestCase
	{
		[SetUp]
		protected override void SetUp( ) { }
	
		[TearDown]
		protected override void TearDown() { }
	
		/// <summary>
		/// Walks one ParameterSet through sort order, bounds, clamping, fixing and ignoring
		/// constraints, then copies it; the asserts depend on this order, because each step leaves
		/// state that the next one reads.
		/// </summary>
		[Test]
		public void testConstraint()
		{
			ConstrainedModel m = new ConstrainedModel() ;
			Type t = typeof(ConstrainedModel);
			FieldInfo miConstraining = t.GetField("p2");
			FieldInfo miConstrained = t.GetField("p1");
			m.p1 = .3;
			m.p2 = .6;
			ParameterSet ps = new ParameterSet(m);
			ParameterSpec[] pss = ps.sortedForOptimisation ;
			// The constraining p2 must come before p1 in optimisation order, so p1's bound is
			// known when p1 is set.
			Assert.AreEqual(ps.paramSpec(miConstraining), pss[0], "First parameter is the constraining parameter ? ");
			Assert.AreEqual(ps.paramSpec(miConstrained).Name, "p1", "Second parameter is the constrained parameter ? ");
			Assert.AreEqual(true, ps.paramSpec(t.GetField("p1")).isConstrained, "Parameter p1 indicated as constrained ? ");
			Assert.AreEqual(false, ps.paramSpec(t.GetField("p2")).isConstrained, "Parameter p2 not indicated as constrained ? ");
			Assert.AreEqual(true, ps.paramSpec(t.GetField("p2")).constrains, "Parameter p2 indicated as constraining ? ");
			Assert.AreEqual(0.6, ps.paramSpec(t.GetField("p1")).max, 1.0E-6, "Upper bound for constrained parameter p1, given p2 equal to 0.6 ");
			// Boundaries must be enforced before setValue, so that 0.99 is refused (false) and p1
			// ends up at p2's 0.6.
			ps.enforceBoundaries = true ;
			ParameterSpec spec = ps.paramSpec(miConstrained);
			bool result = spec.setValue(0.99);
			Assert.AreEqual(false, result, "The constrained parameter p1 could be set out of constraint ? " );
			Assert.AreEqual(0.6, spec.Value, 1.0E-6, "New value for the constrained parameter p1 ");
			Assert.AreEqual(true, ps.paramSpec(miConstraining).constrains, "Parameter p2 constrains p1 ");
			// Fixing p1 is what makes constrainersMin report p1's 0.6 as p2's minimum.
			spec.isFixed = true;
	
			Assert.AreEqual(0.6, ps.paramSpec(miConstraining).min, 1.0E-6, "minimin of Parameter p2, given that p1 is fixed at 0.6 ");
			ps.ignoreConstraints = true ;
			// With constraints ignored the value above p2 is kept, and re-enabling them brings p1
			// back to 0.6.
			ps[miConstrained] = 0.99;
			Assert.AreEqual(0.99, ps[miConstrained], 1.0E-6, "With constraints unenforced, it's possible to set p1 above p2 ");
			ps.ignoreConstraints = false;
			Assert.AreEqual(0.6, ps[miConstrained], 1.0E-6, "With constraints re-enforced, p1 goes back to 0.6 ");
			// The copy has to keep both the constraint on p1 and the constraining role of p2.
			ParameterSet cp = new ParameterSet(ps);
			Assert.IsTrue(cp.CountFreeParams == ps.CountFreeParams , "same number of free parameters");
			Assert.IsTrue(cp.paramSpec(miConstrained).constraint != null, "copied parameterset has constraints info on p1");
			Assert.IsTrue(cp.paramSpec(miConstraining).constraint != null, "copied parameterset has constraints info on p2");
		}
	}
[TestFixture] public class TestDataTransform : TIMETestCase 
	{
	    /// <summary>
	    /// Output is (1 − input) times a tent in p that peaks at 1 when p = 1 and is symmetric
	    /// around it: p = 0.5 and p = 1.5 both give 0.5. With input 1 the output is always 0.
	    /// </summary>
	    private  class SymmetryStretchModel : Model
	    {
	        [Input] public double input;
	        [Output] public double output;
	        [Parameter, Minimum(0), Maximum(2)] public double p;
	
	        public override void runTimeStep()
	        {
	            output = (1.0 - input) * (p < 1.0 ? p : 2.0 - p);
	        }
	    }
	
		[SetUp] protected override void SetUp( ) { }
	
		[TearDown] protected override void TearDown( ) { }
	
		[Test]
		public void testCalibrationOnDurationCurve()
		{
			// Seeding fixes the random sequence, so the search result repeats from run to run.
			Science.Probability.RandomNumbers.RandomNumberGenerator.seedCoreNumberGenerator();
			Type modelType = typeof (SymmetryStretchModel);
			RosenbrockOptimiser rbo = new RosenbrockOptimiser(modelType);
	
			// Repeatable input
			TimeSeries input = new TimeSeries(10);
			TimeSeries measuredOutput = new TimeSeries(10);
			TimeSeries symmetricMeasuredOutput = new TimeSeries(10);
			int iInput;
			for (iInput = 0; iInput < input.count(); iInput++)
			{
				// Inputs alternate 0, 1, so the model gives g(p), 0, g(p), 0…, while the observed
				// series alternates 0, 1: opposite phase, but the same five ones and five zeros
				// when p = 1.
				input[iInput] = iInput % 2;
	            symmetricMeasuredOutput[iInput] = iInput % 2;
			}
	
			// The Symmetry model has an unknown parameter.
			double p = 1.0;
			// We will be sampling a duration/frequency curve of the measured output
			// and calibrating the model  to this curve for this input. 
			rbo.record(modelType.GetField("output"), measuredOutput);
			// The optimiser drives the model input from this series.
			rbo.play(modelType.GetField("input"), input);
			rbo.maxIterations = 100;
			rbo.numSearches = 1;
			// We do not know the value of parameter p, so we must calibrate the model to a sampled duration curve
			// of the measured output for this input.
			SingleObjectiveCalculator oc = new SingleObjectiveCalculator(modelType.GetField("output"), symmetricMeasuredOutput);
			
			oc.dualTransform.dt = new SampledDurationCurve();
			oc.objFunction = new NashSutcliffe();
			rbo.objCalculator = oc ;
			// Observed is assigned again here, to the same series passed to the constructor.
			oc.observed = symmetricMeasuredOutput;
			RosenbrockSearch rbs = new RosenbrockSearch(rbo);
			rbs.search();
			
			ParameterSet ps = rbs.result ; 
			double resultP = ps[modelType.GetField("p")];
			// Only p = 1 makes the output's value distribution match the observed 0/1 split, so
			// the search must land there within 1e-5.
			Assert.AreEqual(p, resultP, 1.0E-5, "Unexpected behavior for calibration on duration/frequency curve: model parameter p" );
		}
	
		/// <summary>
		/// With no transform set, the dual transform keeps the length and marks an item null where
		/// either series is null: index 1 through tested's −99 and index 5 through control's −9999.
		/// </summary>
		[Test]
		public void testDualDataTransform()
		{
			//Test for transformation succession
	        DualDataTransform ddt = new DualDataTransform();
			//Data strictly equal to 1.0, with a null value in index 1
			double[] testedVals = new double[] { 1.0, -99.0, 1.0, 1.0, 1.0, 1.0, 1.0, 1.0, 1.0, 1.0 };
			double[] controlVals = new double[] { 1.0, 1.0, 1.0, 1.0, 1.0, -9999.0, 1.0, 1.0, 1.0, 1.0 };
			TimeSeries tested = new TimeSeries(10);
			tested.NullValue = -99.0;
			TimeSeries control = new TimeSeries(10);
	        control.NullValue = -9999.0;
			for (int i = 0; i < 10; i++) { tested[i] = testedVals[i]; control[i] = controlVals[i]; }
			Data transformed = ddt.Transform(control, tested);
			Assert.AreEqual(tested.itemCount(), transformed.itemCount(), "");
			Assert.AreEqual(1.0, transformed[0], 1.0E-9, "");
			Assert.AreEqual(transformed.NullValue, transformed[1], 1.0E-9, "");
			Assert.AreEqual(1.0, transformed[2], 1.0E-9, "");
			Assert.AreEqual(1.0, transformed[3], 1.0E-9, "");
			Assert.AreEqual(1.0, transformed[4], 1.0E-9, "");
			Assert.AreEqual(transformed.NullValue, transformed[5], 1.0E-9, "");
			Assert.AreEqual(1.0, transformed[6], 1.0E-9, "");
			Assert.AreEqual(1.0, transformed[7], 1.0E-9, "");
			Assert.AreEqual(1.0, transformed[8], 1.0E-9, "");
			Assert.AreEqual(1.0, transformed[9], 1.0E-9, "");
			ddt.intervals.intervals.Clear();
			// Period(1, 5) keeps 5 items starting at original index 1, so transformed[0] is the
			// tested null at index 1 and transformed[1..3] come from indices 2..4.
			ddt.intervals.intervals.add(new Period(1, 5));
			transformed = ddt.Transform(control, tested);
			Assert.AreEqual(transformed.itemCount(), 5, "length of Sub-interval considered");
			Assert.AreEqual(transformed.NullValue, transformed[0], 1.0E-9, "");
			Assert.AreEqual(1.0, transformed[1], 1.0E-9, "");
			Assert.AreEqual(1.0, transformed[2], 1.0E-9, "");
			Assert.AreEqual(1.0, transformed[3], 1.0E-9, "");
	
		}
	
	    private  static string _unexpectedLength = "Unexpected data length after sampling";
	
	    /// <summary>
	    /// The transformed length always equals sdc.sampling, whether the input has 1000, 100 or 1
	    /// values or is entirely null.
	    /// </summary>
	    [Test]
		public void testSampledDurationCurve()
		{
			SampledDurationCurve sdc = new SampledDurationCurve();
	        Data transformed;
			
			TimeSeries control = DataGenerationHelper.getRandomisedTimeSeries(1000);
			transformed = sdc.Transform(control);
			Assert.AreEqual(sdc.sampling, transformed.itemCount(), _unexpectedLength);
	
			control = DataGenerationHelper.getRandomisedTimeSeries(100);
	        transformed = sdc.Transform(control);
			Assert.AreEqual(sdc.sampling, transformed.itemCount(), _unexpectedLength);
	
			control = DataGenerationHelper.getRandomisedTimeSeries(1);
			transformed = sdc.Transform(control);
			Assert.AreEqual(sdc.sampling, transformed.itemCount(), _unexpectedLength);
	
			control = new TimeSeries(1000);
			control.uniform(control.NullValue);
			transformed = sdc.Transform(control);
			Assert.AreEqual(sdc.sampling, transformed.itemCount(), _unexpectedLength);
		}
	}
/// <summary>
/// Objective calculator tests on a default pair where calculated is twice observed, so every
/// residual equals its index.
/// </summary>
[TestFixture] public class TestObjectiveCalculator : TIMETestCase
    {
        protected SingleObjectiveCalculator _oc;
        protected CompoundObjectiveCalculator _coc;
        protected TimeSeries _observed;
        protected TimeSeries _calculated;
        protected int _n;

        #region SetUp

        [SetUp]
        protected override void SetUp( ) {
            _n = 10;
            defaultInitTimeSeries( _n );
        }

        [TearDown]
        protected override void TearDown( ) {
            _oc = null;
        }

        #endregion

        /// <summary>
        /// Sum of squares 1² + … + n², computed in int; for n = 9 it is 9·10·19/6 = 285. The
        /// product n(n+1)(2n+1) has to fit in an int.
        /// </summary>
        public int sumSquaresTo( int n ) {
            return (n * (n + 1) * (2*n + 1))/6;
        }

        /// <summary>
        /// Observed holds 0..n−1 and calculated holds 0, 2, …, 2(n−1), so the squared differences
        /// add up to sumSquaresTo(n−1).
        /// </summary>
        protected void defaultInitTimeSeries( int n ) {
            _observed = new TimeSeries(n);
            _calculated = new TimeSeries(n);
            for( int i = 0 ; i < n ; i++ ) {
                _observed[i] = i;
                _calculated[i] = 2*i;
            }
        }

        #region factory methods for tests

        protected ObjectiveFunction nashsutcliffe( ) {
            return new NashSutcliffe();
        }

        protected ObjectiveFunction sumsquares( ) {
            return new SumOfSquares();
        }

        protected MethodInfo scaleDataTransform( ) {
            return typeof(TestObjectiveCalculator).GetMethod( "scale" );
        }

        /// <summary>
        /// Maps the second parameter of scale, the factor, to 1.2.
        /// </summary>
        protected Hashtable scaleDataTransformParametersSample( ) {
            MethodInfo scale = typeof(TestObjectiveCalculator).GetMethod( "scale" );
            Hashtable result = new Hashtable( );
            result[scale.GetParameters( )[1]] = 1.2;
            return result;
        }

        #endregion

        #region Used as DataTransform

        /// <summary>
        /// The cast requires a TimeSeries. Each value is multiplied by factor, and Start and End
        /// are copied so the result covers the same period.
        /// </summary>
        public static Data scale(Data data, double factor )
        {
            TimeSeries ts = (TimeSeries)data;
            int n = data.itemCount();
            TimeSeries result = new TimeSeries(n);
            for(int index = 0 ; index < n ; index += 1 ) {
                result[index] = factor * data[index];
            }
            result.Start = ts.Start;
            result.End = ts.End;
            return result;
        }


        #endregion

        #region Used as Compounding Function

        public static double CompoundingFunction( double a, double b ) {
            return a * b;
        }

        #endregion


        /// <summary>
        /// Without an objective function set, the value equals the sum of squares, 285, which is
        /// also the minimisable value. Nash-Sutcliffe: observed mean 4.5, deviations sum to 82.5,
        /// and 1 − 285/82.5 ≈ −2.4545, which is negated to give a minimisable 2.4545.
        /// </summary>
        [Test]
        public void testBasicObjectiveCalculation( ) {
            defaultInitTimeSeries(10);
            int n = 10;
            _oc = new SingleObjectiveCalculator();
            _oc.calculated = _calculated;
            _oc.observed = _observed;
            double value = _oc.Value;
            Assert.AreEqual( (double)sumSquaresTo(n - 1), value,
                             "sum of integer squares to " + n  );
            Assert.AreEqual( (double)sumSquaresTo(n - 1), _oc.MinimisableValue,
                             "MinimisableValue for R^2 ( convex function ):" );

            _oc.objFunction = nashsutcliffe(  );
            Assert.AreEqual( -2.45454540, _oc.Value, 1.0E-6, "Nash-Sutcliffe Criterion" );
            Assert.AreEqual( 2.45454540, _oc.MinimisableValue, 1.0E-6, "MinimisableValue ( convex function ):");
        }

        [Test]
        public void testCOCObjValues( ) {
        }

        /// <summary>
        /// Scaling by 4/3 turns 1.5i into 2i and 0.75i into i, which is the default pair again, so
        /// the sum of squares is 285.
        /// </summary>
        [Test]
        public void testDataTransform( ) {
            TimeSeries calc = new TimeSeries(_n);
            TimeSeries obs = new TimeSeries(_n);
            ScaleDataTransform scaleDT = new ScaleDataTransform();
            scaleDT.factor = 4.0/3.0;
            for( int i = 0 ; i < _n; i++ ) {
                calc[i] = 1.5*i;
                obs[i] = 0.75*i;
            }

            _oc = new SingleObjectiveCalculator();
            _oc.calculated = calc;
            _oc.observed = obs;
            _oc.objFunction = sumsquares();
            _oc.dualTransform.dt = scaleDT;
            double ovalue = _oc.Value;
            Assert.AreEqual( (double)sumSquaresTo( _n - 1 ), ovalue, 1.0E-6,
                "Data sets were scaled with a factor 4/3 so as to have :");
        }

        /// <summary>
        /// Observed −9999 at index 0 is treated as missing, so only index 1 counts: (3 − 1)² = 4.
        /// </summary>
        [Test]
        public void testNoData( ) {
            _oc = new SingleObjectiveCalculator();
            TimeSeries obs = new TimeSeries(2);
            TimeSeries calc = new TimeSeries(2);
            obs[0] = -9999.0;
            obs[1] = 1.0;
            calc[0] = 1.0;
            calc[1] = 3.0;
            _oc.objFunction = sumsquares();
            _oc.calculated = calc;
            _oc.observed = obs;
            double value = _oc.Value;
            Assert.AreEqual(4.0, value, 1.0E-9, "Null values should not be taken into account ");
        }
    }
}
