/*
 * Copies the sites of a group of site layers that fall inside a boundary into a new site set that
 * all the outputs share. runTimeStep reads the coordinates from the first input layer. It makes an
 * empty output layer for each input, carrying over its name, null value and categories. It then
 * keeps each coordinate for which siteWithinBounds returns true and copies every layer's value
 * there. Subclasses supply that test: inside any polygon region, or on a raster cell whose value
 * is not the raster's null value.
 */
using System.Collections;
using TIME.Core;
using TIME.Core.Metadata;
using TIME.DataTypes;
using TIME.DataTypes.Polygons;

namespace TIME.DataAnalysis.VectorOperations
{
    /// <summary>
    /// An abstract class to extend to create more specific cutter-functions.  
    /// </summary>
    public abstract class ClipSites : Model
    {
        // Parameters
        [Input]
        [WorksWith(typeof(SiteData))]
        public ArrayList src = new ArrayList();

        // Dependant Variables
        [Output]
        [WorksWith(typeof(SiteData))]
        public ArrayList dest = new ArrayList();

        public abstract bool siteWithinBounds(Coordinate c);

        public override void runTimeStep()
        {
            // Needs at least one input, and every input is read at the coordinates of the first
            // layer's geometry.
            Sites srcSites = (Sites)((SiteData)src[0]).geometry;
            // All output layers share this one Sites object, so they stay aligned on the same
            // clipped coordinates.
            Sites destSites = new Sites();
            // Clearing first makes each step replace the outputs of the step before.
            dest.Clear();
            for (int i = 0; i < src.Count; i++)
            {
                SiteData sd = (SiteData)src[i];
                SiteData arraySite = new SiteData(destSites);
                arraySite.name = sd.name;
                arraySite.NullValue = sd.NullValue;
                // Categories are copied only for classified layers; other layers get no category
                // entries.
                if (sd.classified)
                {
                    foreach (double d in sd.Categories.Keys)
                    {
                        arraySite.Categories[d] = sd.Categories[d];
                    }
                }
                dest.Add(arraySite);
            }

            for (int j = 0; j < srcSites.count(); j++)
            {
                Coordinate c = srcSites.item(j);
                if (siteWithinBounds(c))
                {
                    Coordinate newCoordinate = new Coordinate(c.E, c.N);
                    destSites.add(newCoordinate);
                    for (int i = 0; i < src.Count; i++)
                    {
                        ((SiteData)dest[i]).setItemForSite(newCoordinate, ((SiteData)src[i]).itemForSite(c));
                    }
                }
            }
        }
    }

    public class ClipSitesToPolygon : ClipSites
    {
        // Parameters
        [Input]
        public GEORegionData clipBounds;

        public override bool siteWithinBounds(Coordinate c)
        {
            // A site is kept when at least one region contains it.
            return clipBounds.regions.regionsContaining(c).Count > 0;
        }
    }

    public class ClipSitesToRaster : ClipSites
    {
        // Parameters
        [Input]
        public Raster clipBounds;

        public override bool siteWithinBounds(Coordinate c)
        {
            RasterCell cell = clipBounds.cellForCoordinate(c);
            // A site is kept only when it falls on a cell and the raster's value there differs
            // from the raster's NullValue.
            return (cell != null) && !(clipBounds[c] == clipBounds.NullValue);
        }
    }
}
