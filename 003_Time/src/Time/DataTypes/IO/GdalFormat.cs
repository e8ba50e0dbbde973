namespace TIME.DataTypes.IO
{
    /// <summary>
    /// The raster file formats written through GDAL.
    /// </summary>
    public enum GdalFormat
    {
        GeoTiff,
        Gif,
        Imagine,
        ArcGIS_GRID,
        Idrisi,
        ENVI
    }
}
