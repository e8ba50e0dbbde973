/*
 * Builds networks of StepModel instances joined by links and runs them with SystemRunner. Played
 * inputs go to the upstream model, and each link passes values downstream, either by replacing the
 * target member or through a custom AssignData rule. The third test shows that a two-model loop
 * has no execution order.
 */
using System;
using NUnit.Framework;
using TIME.Core;
using TIME.Core.Metadata;
using TIME.DataTypes;
using TIME.Tools.ModelExecution;

namespace TIME.Tools.Tests.ModelExecution
{
    [TestFixture]
    public class TestSystemRunner
    {
        [Test]
        public void runsLinkedModelsInSequencerOrder()
        {
            StepModel upstream = new StepModel {factor = 2};
            StepModel downstream = new StepModel {factor = 10};
            SystemNetwork network = new SystemNetwork();
            // Only downstream is added directly; the expected execution order shows that the link
            // also brings upstream into the run.
            network.addModel(ModelConnector.connector(downstream));
            ModelLink link = network.CreateLink(upstream, downstream);
            link.Connect(typeof (StepModel).GetField("output"), typeof (StepModel).GetField("input"));

            SystemRunner runner = new SystemRunner(network);
            ((Player) runner.player).play(new TimeSeries(new DateTime(2001, 1, 1), TimeStep.Daily, new double[] {1, 2, 3}), "input", upstream);
            TimeSeries result = ((Recorder) runner.recorder).record("output", downstream);
            runner.findTemporalCharacteristics();
            // Inputs 1, 2, 3 times 2 give 2, 4, 6 upstream, and those times 10 give 20, 40, 60
            // downstream.
            runner.run();

            Assert.AreEqual(new[] {upstream, downstream}, Array.ConvertAll(runner.ExecOrder, c => c.model));
            Assert.AreEqual(new[] {20.0, 40.0, 60.0}, result.ToArray());
        }

        [Test]
        public void upstreamValuesAddToPlayedDownstreamInput()
        {
            StepModel upstream = new StepModel {factor = 2};
            StepModel downstream = new StepModel {factor = 10};
            SystemNetwork network = new SystemNetwork();
            network.addModel(ModelConnector.connector(downstream));
            ModelLink link = network.CreateLink(upstream, downstream);
            link.Connect(typeof (StepModel).GetField("output"), typeof (StepModel).GetField("input")).AssignData =
                (from, fromMember, to, toMember) =>
                    toMember.SetValue(to.model, (double) toMember.GetValue(to.model) + (double) fromMember.GetValue(from.model));

            // AssignData adds upstream's output to downstream's current input instead of
            // overwriting it.
            SystemRunner runner = new SystemRunner(network);
            DateTime start = new DateTime(2001, 1, 1);
            ((Player) runner.player).play(new TimeSeries(start, TimeStep.Daily, new double[] {1, 2, 3}), "input", upstream);
            ((Player) runner.player).play(new TimeSeries(start, TimeStep.Daily, new double[] {100, 100, 100}), "input", downstream);
            TimeSeries result = ((Recorder) runner.recorder).record("output", downstream);
            runner.findTemporalCharacteristics();
            runner.run();

            // The played 100 plus upstream's 2, 4, 6 gives 102, 104, 106, and times 10 gives 1020,
            // 1040, 1060; so the played value is in place before the link adds to it.
            Assert.AreEqual(new[] {1020.0, 1040.0, 1060.0}, result.ToArray());
        }

        [Test, ExpectedException(typeof (SequencerException))]
        public void loopHasNoExecutionOrder()
        {
            SystemNetwork network = new SystemNetwork();
            StepModel a = new StepModel(), b = new StepModel();
            network.CreateLink(a, b);
            network.CreateLink(b, a);
            // a feeds b and b feeds a, so no model can go first, and the sequencer throws.
            new ExecutionSequencer().executionOrder(network.Nodes);
        }
    }

    public class StepModel : Model
    {
        /// <summary>
        /// factor has no Input attribute, so tests set it directly or through a setter.
        /// </summary>
        public double factor;
        [Input] public double input;
        [Output] public double output;

        public override void runTimeStep()
        {
            output = factor * input;
        }
    }
}
