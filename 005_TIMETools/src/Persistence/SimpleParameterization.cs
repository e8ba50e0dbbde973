/*
 * Holds a ParameterSet captured from a model and applies it to the model of the ModelRunner that a
 * simulation is cast to.
 */
using TIME.Core;
using TIME.Tools.ModelExecution;
using TIME.Tools.Optimisation;

namespace TIME.Tools.Persistence
{
    public class SimpleParameterization : AbstractXmlSerializableSimulationParameterization
    {
        /// <summary>
        /// Needed for XML deserialization, which then fills ParameterSet through its setter.
        /// </summary>
        public SimpleParameterization():base() {}

        public SimpleParameterization(IModel iModel) {
            ParameterSet = new ParameterSet(iModel);
        }

        public ParameterSet ParameterSet { get; set;}

        override public void Parameterize(ITemporalSimulation simulation) {
            var modelRunner = ConcreteTypeHelper.CastToTimeModelRunner(simulation);
            ParameterSet.applyParametersTo(modelRunner.Model);
        }
    }
}
