/*
 * Increments an output counter once per time step and reports finished when the counter equals 5.
 * Stepping from zero therefore stops after five steps.
 */
using TIME.Core;
using TIME.Core.Metadata;

namespace TIME.Tests.TestHelpers.DummyModels
{
    public class DummySteppingModel : SteppingModel
    {
        /// <summary>
        /// See runTimeStep method that relies on this
        /// </summary>
        public const int EXPECTED_FINAL_COUNTER = 5;

        [Output]
        public int counter;

        public override void runTimeStep()
        {
            counter++;
        }

        public override bool finished()
        {
            return (EXPECTED_FINAL_COUNTER == counter);
        }
    }
}
