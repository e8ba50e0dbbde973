using TIME.Tools;
using TIME.Visualisation.Animation.MapAnimation;

namespace TIME.Winforms.Filesystem
{
    public enum TypeToHandle { GEORegionData, ArcData, SitesData, Raster, TimeSeries };
}
