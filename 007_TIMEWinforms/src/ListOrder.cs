namespace TIME.Winforms
{
    /// <summary>
    /// Order in which layer lists show a canvas' layers: Default lists them in canvas order
    /// (first drawn at the top), Inverted lists the last drawn (topmost) layer first.
    /// </summary>
    public enum ListOrder
    {
        Default,
        Inverted
    }
}
