namespace TIME.Tools.InitialStateMementos
{
	public class MementoBuilder
		{
		public virtual IMemento createMemento (object obj)
			{
			if (obj is IMementoOriginator) {
				IMementoOriginator originator = (IMementoOriginator) obj;
				return originator.CreateMemento();
			}

			return new BasicMemoryStateMemento (obj);
			}
		}

    /// <summary>
    /// creates memento serialisers based on the types of mementos
    /// </summary>
    public class MementoSerialiserBuilder
    {
        /// <summary>
        /// creates a new memento serialiser for the for the given memento
        /// </summary>
        /// <param name="memento">the type of memento</param>
        /// <returns>a serialiser for the given memento</returns>
        public virtual MementoSerialiser serialiser(IMemento memento)
        {
            if (memento is BasicMemoryStateMemento)
                return new BasicMemoryMementoSerialiser();

            if (memento is BasicReflectionMemento)
                return new BasicMementoSerialiser();

            return null;
        }
    }
}
