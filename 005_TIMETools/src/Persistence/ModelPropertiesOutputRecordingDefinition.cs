/*
 * Records model outputs named by full property paths. Its list can be filled from a ModelRunner's
 * currently recorded variables or by XML deserialization, and SetupOutputs later asks a runner to
 * record each listed name again.
 */
using System.Collections.Generic;
using TIME.Tools.ModelExecution;

namespace TIME.Tools.Persistence
{
    /// <summary>
    /// An AbstractXmlSerializableSimulationOutputsDefinition implementation that holds
    /// the recorded model outputs, identified by their full model property names
    /// </summary>
    public class ModelPropertiesOutputRecordingDefinition : AbstractXmlSerializableSimulationOutputsDefinition
    {
        public ModelPropertiesOutputRecordingDefinition()
        {
            // The parameterless constructor leaves an empty list, so an XML document with no
            // entries still deserializes to a usable object.
            RecordedModelOutputs = new List<string>();
        }

        public ModelPropertiesOutputRecordingDefinition(ModelRunner modelRunner)
            : this()
        {
            RecordedModelOutputs.AddRange((modelRunner.GetRecordedVariableNames()));
        }

        public override void SetupOutputs(ITemporalSimulation simulation)
        {
            // The cast requires the simulation to be convertible to a ModelRunner. Names are
            // replayed to Record in list order.
            var modelRunner = ConcreteTypeHelper.CastToTimeModelRunner(simulation);
            foreach (var recordedOutput in RecordedModelOutputs)
            {
                modelRunner.Record(recordedOutput);
            }
        }

        public List<string> RecordedModelOutputs { get; set; }
    }
}
