namespace TIME.Tools.InitialStateMementos
{
    /// <summary>
    /// An object that makes its own mementos (instead of the default reflection-based one)
    /// </summary>
    public interface IMementoOriginator
    {
        IMemento CreateMemento();
    }
}
