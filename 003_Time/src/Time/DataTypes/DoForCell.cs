namespace TIME.DataTypes
{
    /// <summary>
    /// Work done on one cell of a raster while iterating; gets and returns the value carried along.
    /// </summary>
    public delegate object DoForCell(RasterCell cell, Raster raster, object value);
}
