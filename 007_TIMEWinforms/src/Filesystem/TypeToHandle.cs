/*
 * Enumerates five data kinds, from GEORegionData through to TimeSeries.
 */
using TIME.Tools;

namespace TIME.Winforms.Filesystem
{
    public enum TypeToHandle { GEORegionData, ArcData, SitesData, Raster, TimeSeries };
}
