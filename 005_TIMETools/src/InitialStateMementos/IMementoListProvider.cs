namespace TIME.Tools.InitialStateMementos
{
    /// <summary>
    /// Marks a store that keeps mementos in <see cref="IMementoList"/>s
    /// </summary>
    public interface IMementoListProvider
    {
    }
}
