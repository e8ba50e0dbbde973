/*
 * Runs each optimiser on a one-step Rosenbrock model whose lowest output is at x = 1, y = 1, and
 * calibrates a linear model against two observed outputs at once. setUp wires a model's input,
 * recorded output and objective into an optimiser configuration before optimise is called. After
 * optimise, the tests read result and the parameterSets history, and one test round-trips that
 * history through XML. The two models and the Sum compounding function at the end exist only for
 * these tests.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using NUnit.Framework;
using TIME.Core;
using TIME.Core.Metadata;
using TIME.DataTypes;
using TIME.Tools.Optimisation;
using TIME.Tools.Optimisation.ObjectiveFunctions;

namespace TIME.Tools.Tests.Optimisation
{
    [TestFixture]
    public class TestOptimisersOnRosenbrock
    {
        /// <summary>
        /// Plays one daily input value of 1, records output into an empty series and compares it
        /// with an observed 0, so the objective is lowest where the Rosenbrock term is lowest; the
        /// cast to IOptimiser fails if the configuration does not implement it.
        /// </summary>
        static IOptimiser setUp(OptimiserModelConfiguration optimiser)
        {
            optimiser.play(typeof (RosenbrockModel).GetField("input"), new TimeSeries(new DateTime(2000, 1, 1), TimeStep.Daily, new double[] {1}));
            TimeSeries output = new TimeSeries();
            optimiser.record(typeof (RosenbrockModel).GetField("output"), output);
            optimiser.objCalculator = new SingleObjectiveCalculator(typeof (RosenbrockModel).GetField("output"),
                                                                    new TimeSeries(new DateTime(2000, 1, 1), TimeStep.Daily, new double[] {0}));
            return (IOptimiser) optimiser;
        }

        [Test]
        public void eachOptimiserFindsTheMinimum()
        {
            // a fixed sequence; the genetic algorithm's 8-bit coding misses the tolerance for some seeds
            TIME.Science.Probability.RandomNumbers.RandomNumberGenerator.seedCoreNumberGenerator(1);
            // Each optimiser is given its own iteration budget; the seed set above makes the
            // stochastic ones repeat the same run.
            PatternSearchOptimiser pattern = new PatternSearchOptimiser(typeof (RosenbrockModel)) {maxIterations = 2000, numSearches = 2, nbHalving = 15};
            RosenbrockOptimiser rosenbrock = new RosenbrockOptimiser(typeof (RosenbrockModel)) {maxIterations = 2000, numSearches = 2};
            ShuffledComplexEvolution sce = new ShuffledComplexEvolution(typeof (RosenbrockModel)) {maxIter = 60};
            GeneticAlgorithm ga = new GeneticAlgorithm(typeof (RosenbrockModel)) {maxIter = 60};
            RandomSamplerOptimiser random = new RandomSamplerOptimiser(typeof (RosenbrockModel)) {maxIter = 2000};
            // Each case pairs an optimiser with its tolerance on x; the genetic algorithm and
            // random sampler get 0.3, the others 0.05.
            var cases = new[]
            {
                Tuple.Create((OptimiserModelConfiguration) pattern, 0.05), Tuple.Create((OptimiserModelConfiguration) rosenbrock, 0.05),
                Tuple.Create((OptimiserModelConfiguration) sce, 0.05), Tuple.Create((OptimiserModelConfiguration) ga, 0.3),
                Tuple.Create((OptimiserModelConfiguration) random, 0.3)
            };
            foreach (var c in cases)
            {
                IOptimiser optimiser = setUp(c.Item1);
                optimiser.optimise();
                ParameterSet best = optimiser.result;
                Assert.AreEqual(1.0, best[typeof (RosenbrockModel).GetField("x")], c.Item2, c.Item1.GetType().Name);
                // y gets twice the tolerance because along the valley y ≈ x², so an x off by 0.05
                // gives y ≈ 1.1025, about 0.1 away.
                Assert.AreEqual(1.0, best[typeof (RosenbrockModel).GetField("y")], 2 * c.Item2, c.Item1.GetType().Name);
                // Every optimiser must leave at least one evaluated parameter set in its history.
                Assert.Greater(c.Item1.parameterSets.GetFlattenedParameterSetTree().Length, 0);
            }
        }

        [Test]
        public void randomSamplerWithOnePointGivesAResult()
        {
            // A single sample is enough for result to be set.
            IOptimiser optimiser = setUp(new RandomSamplerOptimiser(typeof (RosenbrockModel)) {maxIter = 1});
            optimiser.optimise();
            Assert.IsNotNull(optimiser.result);
        }

        [Test]
        public void shuffledComplexEvolutionObjValueBeforeOptimise()
        {
            ShuffledComplexEvolution sce = (ShuffledComplexEvolution) setUp(new ShuffledComplexEvolution(typeof (RosenbrockModel)));
            // objValue reads 0.0 before optimise has ever run.
            Assert.AreEqual(0.0, sce.objValue);
        }

        [Test]
        public void calibratesTwoOutputsThroughCompoundObjective()
        {
            // Inputs 1 to 4 against observed scaled 3, 6, 9, 12 pin a at 3, and observed shifted
            // -1, 0, 1, 2 pin b at -2.
            RosenbrockOptimiser optimiser = new RosenbrockOptimiser(typeof (LinearModel)) {maxIterations = 400};
            TimeSeries input = new TimeSeries(new DateTime(2000, 1, 1), TimeStep.Daily, new double[] {1, 2, 3, 4});
            optimiser.play(typeof (LinearModel).GetField("input"), input);
            optimiser.record(typeof (LinearModel).GetField("scaled"), new TimeSeries());
            optimiser.record(typeof (LinearModel).GetField("shifted"), new TimeSeries());
            // The compound adds the per-output objective values with the Sum class below; the
            // shifted output uses NashSutcliffe instead of the default function.
            CompoundObjectiveCalculator compound = new CompoundObjectiveCalculator {compoundingFunction = new Sum()};
            compound.add(new SingleObjectiveCalculator(typeof (LinearModel).GetField("scaled"), new TimeSeries(input.Start, TimeStep.Daily, new double[] {3, 6, 9, 12})));
            SingleObjectiveCalculator shifted = new SingleObjectiveCalculator(typeof (LinearModel).GetField("shifted"), new TimeSeries(input.Start, TimeStep.Daily, new double[] {-1, 0, 1, 2}));
            shifted.objFunction = new NashSutcliffe();
            compound.add(shifted);
            optimiser.objCalculator = compound;
            optimiser.optimise();

            Assert.AreEqual(3.0, optimiser.result[typeof (LinearModel).GetField("a")], 0.01);
            Assert.AreEqual(-2.0, optimiser.result[typeof (LinearModel).GetField("b")], 0.01);

            // the history saves and loads as XML
            StringWriter xml = new StringWriter();
            new XmlSerializer(typeof (ParameterSets)).Serialize(xml, optimiser.parameterSets);
            ParameterSets read = (ParameterSets) new XmlSerializer(typeof (ParameterSets)).Deserialize(new StringReader(xml.ToString()));
            ParameterSet[] before = optimiser.parameterSets.GetFlattenedParameterSetTree(), after = read.GetFlattenedParameterSetTree();
            Assert.AreEqual(before.Length, after.Length);
            // Only the count and the last set's a are compared, so the round trip is checked for
            // size and order, not for every value.
            Assert.AreEqual(before[before.Length - 1][typeof (LinearModel).GetField("a")], after[after.Length - 1][typeof (LinearModel).GetField("a")]);
        }

        class Sum : CompoundingObjectiveFunction
        {
            /// <summary>
            /// Adds the values in order; an empty array gives 0.
            /// </summary>
            public override double compound(double[] values)
            {
                double sum = 0;
                foreach (double v in values) sum += v;
                return sum;
            }
        }
    }

    public class RosenbrockModel : Model
    {
        [Parameter, Minimum(-2), Maximum(2)] public double x;
        [Parameter, Minimum(-2), Maximum(2)] public double y;
        [Input] public double input;
        [Output] public double output;

        public override void runTimeStep()
        {
            // Rosenbrock term scaled by input; with input 1 it is 0 only at x = 1, y = 1, e.g. x =
            // 0, y = 0 gives 1.
            output = input * ((1 - x) * (1 - x) + 100 * (y - x * x) * (y - x * x));
        }
    }

    public class LinearModel : Model
    {
        [Parameter, Minimum(-5), Maximum(5)] public double a;
        [Parameter, Minimum(-5), Maximum(5)] public double b;
        [Input] public double input;
        [Output] public double scaled;
        [Output] public double shifted;

        public override void runTimeStep()
        {
            // scaled depends only on a and shifted only on b, so each observed series fixes one
            // parameter.
            scaled = a * input;
            shifted = input + b;
        }
    }
}
