using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TIME.Tools.Optimisation;
using TIME.DataTypes;
using TIME.Tools.Reflection;
using TIME.Core;
using TIME.Core.Metadata;
using TIME.Science.Probability.RandomNumbers;
using System.Collections;

namespace TIME.Tools.Tests.Optimisation
{
    /// <summary>
    /// Base class for testing optimisers.
    /// We provide a "nasty" model that can be optimised
    /// in a deterministic way.
    /// 
    /// By seeding the random number generator, the results are
    /// de facto deterministic. So we provide a way to test this.
    /// </summary>
    [NUnit.Framework.Ignore("GenericTestOptimisation is an abstract class")]
    public abstract class GenericTestOptimisation : TIME.Tests.TestHelpers.TIMETestCase
    {
        /// <summary>
        /// Well, yes that's a lie, but this number is what will initialise
        /// the AMemoryState of the ModelUnderTest/NastyModel (hence 'detectable')
        /// </summary>
        private const double TEST_VALUE_STATE_INITIALISATION = 1.234;

        /// <summary>
        /// Optimiser to use on issue.
        /// </summary>
        protected abstract IOptimiser optimiser(Type modelType);

        /// <summary>
        /// User-defined deterministic result
        /// </summary>
        protected abstract ParameterSet expectedResult();

        private IOptimiser getSetupOptimiser()
        {
            Type modelUnderTest = typeof(NastyModel);
            IOptimiser optimiser = this.optimiser(modelUnderTest);
            ModelConfiguration model = (ModelConfiguration) optimiser;

            // Specify some input data
            TimeSeries input = new TimeSeries(20);
            input.uniform(0.0f);
            TimeSeries input_p = new TimeSeries(20);
            input_p.uniform(0.0f);
            TimeSeries output = new TimeSeries();

            model.record(NastyModel.mi_output, output);
            model.play(NastyModel.mi_input, input);

            // Specify something to optimise 
            optimiser.objCalculator = new SingleObjectiveCalculator(NastyModel.mi_output, input_p);

            // This trick it to 'hack' the same object as passed to the hooking/unhooking proc. 
            // if not we would not see any changes detected in Advanced event-handler
            ((SingleObjectiveCalculator)optimiser.objCalculator).observed = input_p;

            return optimiser;
        }

        /// <summary>
        /// Hook to check there's no leak due to Reflection + eval on model (was broken earlier, may break again later)
        /// </summary>
        private void optimiser_Advanced (object sender, EventArgs e)
        {
            IOptimiser optimiser = (IOptimiser) sender;

            // We don't want to hack it further!
            optimiser.Advanced -= optimiser_Advanced;

            // Sanity check: has the memory property had its default value set?
            NUnit.Framework.Assert.AreEqual(TEST_VALUE_STATE_INITIALISATION, ((NastyModel)optimiser.model).AMemoryState);

            // Avoid slowing down the testing framework!
            optimiser.stop();

            // SUCCESS - no point in checking any deeper at this stage!
        }

        private void assertSameResultDeterministic(ParameterSet result)
        {
            ParameterSet expectedResult = this.expectedResult();
            NUnit.Framework.Assert.AreEqual(result.Count, expectedResult.Count, "ParameterSets should have the same number of parameters");
            ICollection keys = result.Keys;
            foreach (AccessorMemberInfo info in keys)
            {
                this.assertParamEqual(result[info], expectedResult[info]);
            }
        }

        private void assertParamEqual(double actual, double expected)
        {
            NUnit.Framework.Assert.AreEqual(
                expected, 
                actual, 
                0.000000000001, 
                "Unexpected value for a calibrated parameter; either the algorithm has changed, or the processus is not deterministic anymore even after seeding the randomness identically, investigate carefully!");
        }

        [NUnit.Framework.Test]
        [NUnit.Framework.Category("Slow")]
        public void testProcessWhenSeeded()
        {
            IOptimiser optimiser = this.getSetupOptimiser();
            TIME.Science.Probability.RandomNumbers.RandomNumberGenerator.seedCoreNumberGenerator();

            // EXACTLY the same method gets called by the framework
            optimiser.optimise();

            // really, the result should be somehow stable, except if something is broken!
            ParameterSet result = optimiser.result;

            try
            {
                this.assertSameResultDeterministic(result);
            }
            catch (Exception ex)
            {
                // some debug that might help you trace back the problem during a falling test...
                OptimiserModelConfiguration omc = optimiser as OptimiserModelConfiguration;
                if (omc != null)
                {
                    Console.Out.WriteLine("Exception thrown by " + GetType());
                    Console.Out.WriteLine("Dumping the optimiser's log:");
                    Console.Out.WriteLine(omc.parameterSets.ToString());
                    Console.Out.WriteLine("Dumping the optimiser's best parameter set:");
                    Console.Out.WriteLine(omc.result.ToString());
                }

                throw ex;
            }
        }
    }


    /// <summary>Test the genetic algorithm optimisation</summary>
    [NUnit.Framework.TestFixture]
    public class TestGeneticAlgorithm : GenericTestOptimisation
    {
        protected override ParameterSet expectedResult()
        {
            double[] values = { 0.254901960784314, -0.0666666666666667, -0.0745098039215686, 0.0274509803921568, 0.00392156862745097, -0.286274509803922, -0.0666666666666667 };
            return NastyModel.psetFor(values);
        }

        protected override IOptimiser optimiser(System.Type modelType)
        {
            return new GeneticAlgorithm(modelType);
        }
    }

    /// <summary>Test the random sampler optimiser</summary>
    [NUnit.Framework.TestFixture]
    public class TestRandomSampler : GenericTestOptimisation
    {
        protected override ParameterSet expectedResult()
        {
            double[] values = { -0.446862752291776, 0.471688804901991, -0.117897548302029, 0.35919846564494, -0.120160656571463, 0.622112182724342, 0.0801164410450106 };
            return NastyModel.psetFor(values);
        }

        protected override IOptimiser optimiser(System.Type modelType)
        {
            return new RandomSamplerOptimiser(modelType);
        }
    }

    /// <summary>Test shuffled complex evolution</summary>
    [NUnit.Framework.TestFixture]
    public class TestShuffledComplexEvolution : GenericTestOptimisation
    {
        protected override ParameterSet expectedResult()
        {
            double[] values = { -0.00076338444884364, -0.000632890402268836, 9.36890240810897E-05, -0.0028237773950475, 0.00571903931704616, 0.00478226058509576, -6.62569801929122E-05 };
            return NastyModel.psetFor(values);
        }

        protected override IOptimiser optimiser(System.Type modelType)
        {
            return new ShuffledComplexEvolution(modelType);
        }
    }

    /// <summary>
    /// Model driving the root-mean-square error back to zero
    /// while running in a way that is more difficult to optimise by
    /// other means than trial-errors (especially the GA, less for the RS and CSC)!
    /// </summary>
    public class ModelTestOptimiser : TIME.Core.Model
    {
        /// <summary>p1-value</summary>
        [Parameter, Maximum(10, 5), Minimum(-10, -5)] public double p1;
        /// <summary>p2-value</summary>
        [Parameter, Maximum(10, 5), Minimum(-10, -5)] public double p2;
        /// <summary>rainfall</summary>
        [InputAttribute] public double rainfall;
        /// <summary>ideal optimisation objective = zero</summary>
        [OutputAttribute] public double runoff;

        #region Complex types
        [Parameter, DecimalPlaces(3)] public System.Collections.Hashtable hash1;
        [Parameter, DecimalPlaces(3)] public System.Collections.Hashtable hash2 { get { return null; } set { } }
        #endregion

        /// <summary>will be initialised to 4</summary>
        public ModelTestOptimiser()
        {
            p1 = p2 = 4;
        }

        /// <summary>
        /// Accessor
        /// </summary>
        public static System.Reflection.MemberInfo mi_p1 { get { return typeof(ModelTestOptimiser).GetMember("p1")[0]; } }

        /// <summary>
        /// Accessor
        /// </summary>
        public static System.Reflection.MemberInfo mi_p2 { get { return typeof(ModelTestOptimiser).GetMember("p2")[0]; } }

        /// <summary>Set of parameters...</summary>
        [Parameter, Minimum(0), Maximum(10), DecimalPlaces(3)]
        public int intParam { get; set; }

        /// <summary>Single time-step...</summary>
        public override void runTimeStep()
        {
            runoff = rainfall * ((p1 * p1) + 1) * ((p2 * p2) + 1);
        }
    }

    /// <summary>
    /// Need a model doing nothing, yet having parameters for which the evaluator has nothing to do (not impacting the result)
    /// </summary>
    public class InsensitiveModel : Model
    {
        /// <summary>input</summary>
        [Input] public double input;
        /// <summary>output</summary>
        [Output] public double output;

        /// <summary>p1-value</summary>
        [Parameter, Maximum(1), Minimum(-1)] public double p1;
        /// <summary>p2-value</summary>
        [Parameter, Maximum(1), Minimum(-1)] public double p2;

        /// <summary>single time-step...</summary>
        public override void runTimeStep() { output = 0.0; }
    }
}
