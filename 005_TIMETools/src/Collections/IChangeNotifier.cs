namespace TIME.Tools.Collections
{
    /// <summary>
    /// An item that tells when it changes (e.g. to the list that holds it)
    /// </summary>
    public interface IChangeNotifier
    {
        event ItemChangedHandler ItemChanged;
    }
}
