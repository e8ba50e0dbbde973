namespace TIME.Tools.InitialStateMementos
{
    /// <summary>
    /// A snapshot of the state of an object, that can put an object back into that state
    /// </summary>
    public interface IMemento
    {
        void ApplyMementoStateToObject(object targetObject);
    }
}
