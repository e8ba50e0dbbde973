/*
 * Checks that a MultipleRunsController subclass takes its system through the expected hook and
 * event sequence. SetUp builds a mock controller over a system that does nothing, subscribes four
 * handlers that set flags, and clears those flags. The test calls start(), then asserts that every
 * event fired and that both counters reached the mock's limit of four. The mock ends the loop by
 * setting isCompleted once its post-iteration count reaches the limit, and reports that through
 * internalIsComplete. TearDown unsubscribes the handlers.
 */
using System;
using TIME.Tools.ModelExecution;

namespace TIME.Tools.Tests.ModelExecution
{
    /// <summary>
    /// Mock implementation of an MCRA running its system a fixed number of times
    /// </summary>
    [NUnit.Framework.TestFixture]
    public class TestMultipleRunsController : TIME.Tests.TestHelpers.TIMETestCase
    {
        /// <summary>
        /// Each flag is set by its handler and cleared in SetUp; the flags only show that an event
        /// fired at least once, not how often.
        /// </summary>
        private bool initialisedCalled;
        private bool preIterationCalled;
        private bool postIterationCalled;
        private bool completedCalled;

        private MockMultipleRunsController mock;

        [NUnit.Framework.SetUp]
        protected override void SetUp()
        {
            mock = new MockMultipleRunsController(new MockRunableSystem());
            // Handlers are attached through the interface-typed controller property, which returns
            // mock.
            controller.initialise += new EventHandler(controller_initialise);
            controller.preIteration += new EventHandler(controller_preIteration);
            controller.postIteration += new EventHandler(controller_postIteration);
            controller.completed += new EventHandler(controller_completed);

            initialisedCalled = false;
            preIterationCalled = false;
            postIterationCalled = false;
            completedCalled = false;
        }
        [NUnit.Framework.TearDown]
        protected override void TearDown()
        {
            if (controller != null)
            {
                // Removing with new EventHandler instances works because delegates with the same
                // target and method compare equal.
                controller.initialise -= new EventHandler(controller_initialise);
                controller.preIteration -= new EventHandler(controller_preIteration);
                controller.postIteration -= new EventHandler(controller_postIteration);
                controller.completed -= new EventHandler(controller_completed);
            }
        }

        void controller_completed(object sender, System.EventArgs e)
        {
            completedCalled = true;
        }

        void controller_postIteration(object sender, System.EventArgs e)
        {
            // Within one iteration, onPreIteration has already raised counterPreIterations, while
            // the mock raises counter only after base.onPostIteration returns. A handler called
            // from that base call therefore sees counter one behind.
            NUnit.Framework.Assert.AreEqual(mock.counter + 1, mock.counterPreIterations, "preiteration counter should be post counter + 1");
            postIterationCalled = true;
        }

        void controller_preIteration (object sender, System.EventArgs e)
        {
            preIterationCalled = true;
        }

        void controller_initialise(object sender, System.EventArgs e)
        {
            initialisedCalled = true;
        }

        IMultipleRunsController controller
        {
            get 
            {
                return mock;
            }
        }

        [NUnit.Framework.Test]
        public void TestBasicMultipleRunsController()
        {
            controller.start();
            NUnit.Framework.Assert.IsTrue(initialisedCalled, "initialisedCalled");
            NUnit.Framework.Assert.IsTrue(preIterationCalled, "preIterationCalled");
            NUnit.Framework.Assert.IsTrue(postIterationCalled, "postIterationCalled");
            NUnit.Framework.Assert.IsTrue(completedCalled, "completedCalled");

            // we are careful to explain why the previous assertion ended the mock simulation
            NUnit.Framework.Assert.IsTrue(mock.counter == MockMultipleRunsController.maxCounter, "unexpected value for post-iter counter");
            // The assertions expect four pre-iterations as well: once the fourth post-iteration
            // sets isCompleted, no fifth iteration may start.
            NUnit.Framework.Assert.IsTrue(mock.counterPreIterations == MockMultipleRunsController.maxCounter, "unexpected value for pre-iter counter");
        }

        /// <summary>
        /// Minimalist implementation for an implementation of an IRunnableSystem
        /// (as requried by the tests).
        /// </summary>
        class MockRunableSystem : IRunableSystem
        {
            #region IRunableSystem Members

            /// <summary>
            /// Empty members, so each iteration does no work and only the controller's hooks and
            /// events are under test.
            /// </summary>
            public void reset(){}
            public void run() {}
            public void stop() {}

            #endregion
        }

        /// <summary>
        /// Minimalist implementation mocking an MCRA running 4-times what is declared to it as a 'system'.
        /// </summary>
        class MockMultipleRunsController : MultipleRunsController
        {
            /// <summary>
            /// Number of post-iterations after which onPostIteration marks the run complete.
            /// </summary>
            public const int maxCounter = 4;
            public int counter;         // only increase after the runSystem() (in-between pre ans post iteration)
            public int counterPreIterations;        // only increase in the onPreIter() (before pre-iteration)
            bool isCompleted;

            public MockMultipleRunsController (IRunableSystem system)
                :base(system){}
            protected override void onInitialise()
            {
                base.onInitialise();
                // Clearing the flag and both counts here lets a repeated start begin again from
                // zero.
                isCompleted = false;
                counter = 0;
                counterPreIterations = 0;
            }
            protected override void onPreIteration()
            {
                base.onPreIteration();
                counterPreIterations++;
            }
            protected override void onPostIteration()
            {
                base.onPostIteration();
                // With maxCounter 4, the fourth call takes counter from 3 to 4 and sets
                // isCompleted.
                counter++;
                if (counter >= maxCounter)
                {
                    isCompleted = true;
                }
            }
            protected override bool internalIsComplete()
            {
                // Reports the flag that onPostIteration or internalStop last set and that
                // onInitialise clears.
                return isCompleted;
            }
            protected override void internalStop()
            {
                // Stopping sets the same flag as reaching maxCounter, so both are reported alike
                // through internalIsComplete.
                isCompleted = true;
            }
        }
    }
}
