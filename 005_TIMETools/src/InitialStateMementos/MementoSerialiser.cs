using System;

namespace TIME.Tools.InitialStateMementos
{
	/// <summary>
	/// Allows the creation of strings from a memento, or the creation of mementos from a string
	/// representation of a memento.  Mementos are necessarily serialised as strings.
	/// </summary>
	public abstract class MementoSerialiser
		{
		public abstract String serialise (IMemento memento);
		public abstract IMemento deserialise(string str);
		}
}
