namespace TIME.DataTypes
{
    /// <summary>
    /// Reduces a raster (e.g. a template window) to one value.
    /// </summary>
    public delegate double Operation(Raster raster);
}
