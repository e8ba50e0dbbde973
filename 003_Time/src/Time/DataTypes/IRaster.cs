namespace TIME.DataTypes
{
    /// <summary>
    /// The extent of a raster: its size in cells, its cell size and its north-west corner.
    /// </summary>
    public interface IRaster
    {
        int Rows { get; }
        int Columns { get; }
        double cellWidth { get; }
        double cellHeight { get; }
        double west { get; }
        double north { get; }
    }
}
