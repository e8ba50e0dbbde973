namespace TIME.Tools.Collections
{
    /// <summary>
    /// Called when item has changed
    /// </summary>
    public delegate void ItemChangedHandler(object item);
}
