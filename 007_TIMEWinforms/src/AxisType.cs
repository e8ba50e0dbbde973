namespace TIME.Winforms
{
    /// <summary>
    /// The axis of a view that ViewControlAxisTool changes the style of.
    /// </summary>
    public enum AxisType
    {
        XAxis,
        YAxis
    }
}
