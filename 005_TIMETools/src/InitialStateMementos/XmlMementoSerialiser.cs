/*
 * Abstract string serialiser base that adds only a protected constructor to MementoSerialiser.
 */
using TIME.Core.Metadata;

namespace TIME.Tools.InitialStateMementos
{
	public abstract class XmlMementoSerialiser : MementoSerialiser
		{
		protected XmlMementoSerialiser() : base ()
			{}
		}
}
