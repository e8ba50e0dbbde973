/*
 * DIVA-GIS raster handler registered under .grd so the header file can be chosen directly, with
 * loading and saving inherited unchanged.
 */
using TIME.Core.Metadata;

namespace TIME.DataTypes.IO
{
    [WorksWith(typeof(Raster))]
    public class GeoRasterImagesII : GeoRasterImages
    {
        public override string filter()
        {
            return ".grd";
        }

        public GeoRasterImagesII() { }
    }
}
