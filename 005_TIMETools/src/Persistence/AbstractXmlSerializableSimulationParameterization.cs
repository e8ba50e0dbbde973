/*
 * Abstract base for parameterizations; XmlInclude lets XmlSerializer handle SimpleParameterization
 * through this base type.
 */
using System.Xml.Serialization;
using TIME.Tools.ModelExecution;

namespace TIME.Tools.Persistence
{
	[XmlInclude(typeof(SimpleParameterization))]
	public abstract class AbstractXmlSerializableSimulationParameterization : ISimulationParameterization
	{
		public abstract void Parameterize(ITemporalSimulation simulation);
	}
}
