namespace TIME.Tools.InitialStateMementos
{
    /// <summary>
    /// A list of mementos
    /// </summary>
    public interface IMementoList
    {
        int Add(IMemento value);
        bool Contains(IMemento value);
    }
}
