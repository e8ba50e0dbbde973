namespace TIME.Winforms
{
    /// <summary>
    /// The directions in which a pan tool may move the view.
    /// </summary>
    public enum PanCapabilities
    {
        Both,
        NS,
        EW
    }
}
