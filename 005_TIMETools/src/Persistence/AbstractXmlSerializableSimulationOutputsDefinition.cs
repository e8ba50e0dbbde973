/*
 * Abstract base for output definitions; XmlInclude lets XmlSerializer handle the model-properties
 * recording subclass through this base type.
 */
using System.Xml.Serialization;
using TIME.Tools.ModelExecution;

namespace TIME.Tools.Persistence
{
	[XmlInclude(typeof(ModelPropertiesOutputRecordingDefinition))]
	public abstract class AbstractXmlSerializableSimulationOutputsDefinition : ISimulationOutputsDefinition
	{
		public abstract void SetupOutputs(ITemporalSimulation simulation);
	}
}
