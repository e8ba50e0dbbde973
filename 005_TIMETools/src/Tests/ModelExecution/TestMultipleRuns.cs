/*
 * Drives StepModel through three repeated runs with a counting MultipleRunsController. Each run
 * replays the same input series, raises the fixed factor by one, and records the output with a
 * fresh getter. The controller's preIteration and postIteration events bracket each run: the
 * getter created before a run is the one read after it.
 */
using System;
using System.Collections.Generic;
using MultipleRunsSystem.MultiRunSystem;
using NUnit.Framework;
using TIME.DataTypes;
using TIME.Tools.ModelExecution;
using TIME.Tools.Reflection;

namespace TIME.Tools.Tests.ModelExecution
{
    [TestFixture]
    public class TestMultipleRuns
    {
        [Test]
        public void loopsSystemWithSettersAndGetters()
        {
            StepModel model = new StepModel();
            SteppedSystem system = new SteppedSystem(model);
            system.setters.Add(new TimeSeriesSetter(new TimeSeries(SteppedSystem.Start, TimeStep.Daily, new double[] {1, 2, 3}), accessor("input", model)));
            FixedPropertySetter factor = new FixedPropertySetter(accessor("factor", model), 0);
            system.setters.Add(factor);
            List<TimeSeries> outputs = new List<TimeSeries>();
            CountingController controller = new CountingController(system, 3);
            IMultipleRunsController runs = controller;
            TimeSeriesGetter getter = null;
            runs.preIteration += (s, e) =>
            {
                // The factor goes 1, 2, 3 over the three runs, so the last run gives 1×3, 2×3,
                // 3×3.
                factor.fixedValue++;
                system.getters.Clear();
                // A new getter for each run gives each run its own output series; the lambda
                // stores it in the captured variable that postIteration reads.
                system.getters.Add(getter = new TimeSeriesGetter(accessor("output", model)));
            };
            runs.postIteration += (s, e) => outputs.Add(getter.TimeSeries);
            bool completed = false;
            runs.completed += (s, e) => completed = true;
            runs.start();

            // The completed event must have fired, and isComplete must agree.
            Assert.IsTrue(completed && runs.isComplete());
            Assert.AreEqual(3, outputs.Count);
            Assert.AreEqual(new[] {3.0, 6.0, 9.0}, outputs[2].ToArray());
            Assert.AreEqual(SteppedSystem.Start, outputs[2].Start);
        }

        static ReflectedAccessor accessor(string member, object target)
        {
            return (ReflectedAccessor) ReflectedItem.NewItem(member, target);
        }

        class SteppedSystem : IRunableSystem
        {
            public static readonly DateTime Start = new DateTime(2001, 1, 1);
            public readonly List<PropertySetter> setters = new List<PropertySetter>();
            public readonly List<PropertyGetter> getters = new List<PropertyGetter>();
            readonly StepModel model;

            public SteppedSystem(StepModel model)
            {
                this.model = model;
            }

            public void reset()
            {
                // Only output is cleared between runs; factor is rewritten by its setter on every
                // step.
                model.output = 0;
            }

            public void run()
            {
                // Three daily steps starting from Start: the setters write the inputs, the model
                // steps, and then the getters read the output for the same day.
                for (DateTime now = Start; now < Start.AddDays(3); now = now.AddDays(1))
                {
                    setters.ForEach(s => s.set(now));
                    model.runTimeStep();
                    getters.ForEach(g => g.get(now));
                }
            }

            public void stop()
            {
            }
        }

        class CountingController : MultipleRunsController
        {
            readonly int runs;
            int done;

            public CountingController(IRunableSystem system, int runs) : base(system)
            {
                this.runs = runs;
            }

            protected override void onPostIteration()
            {
                // The run is counted before the base handling, so the count already includes this
                // run when the base code runs.
                done++;
                base.onPostIteration();
            }

            protected override bool internalIsComplete()
            {
                // True once the requested number of runs has finished; with 3 the controller stops
                // after the third run.
                return done >= runs;
            }
        }
    }
}
