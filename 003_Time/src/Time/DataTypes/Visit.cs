namespace TIME.DataTypes
{
    /// <summary>
    /// Tells a recursive raster iteration whether to go on from a cell to its neighbour.
    /// </summary>
    public delegate bool Visit(Raster raster, RasterCell from, RasterCell to);
}
