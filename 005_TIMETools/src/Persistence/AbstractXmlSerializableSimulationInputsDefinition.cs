/*
 * Abstract base for input definitions; XmlInclude lets XmlSerializer write and read the listed
 * concrete subclass.
 */
using System.Xml.Serialization;
using TIME.Tools.ModelExecution;

namespace TIME.Tools.Persistence
{
	[XmlInclude( typeof( SingleTimeSeriesFileInputDefinition) ) ]
	public abstract class AbstractXmlSerializableSimulationInputsDefinition : ISimulationInputsDefinition
	{
		public abstract void SetupInputs(ITemporalSimulation simulation);
	}
}
