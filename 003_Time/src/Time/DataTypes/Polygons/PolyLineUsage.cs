namespace TIME.DataTypes.Polygons
{
    /// <summary>
    ///   How a polygon walks one of its PolyLines: in the line's own order or backwards.
    /// </summary>
    public enum PolyLineUsage
    {
        Normal,
        Reverse
    }
}
