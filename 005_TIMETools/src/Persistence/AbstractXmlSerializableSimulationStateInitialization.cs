/*
 * Abstract base for state initializations; XmlInclude lets XmlSerializer handle
 * SimpleStateForcingInitialization through this base type when serialising.
 */
using System.Xml.Serialization;
using TIME.Tools.ModelExecution;

namespace TIME.Tools.Persistence
{
	[XmlInclude(typeof(SimpleStateForcingInitialization))]
	public abstract class AbstractXmlSerializableSimulationStateInitialization : ISimulationStateInitialization
	{
		public abstract void SetupStateInitialization(ITemporalSimulation simulation);
	}
}
