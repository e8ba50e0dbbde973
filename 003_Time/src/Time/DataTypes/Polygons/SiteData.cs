using System;

namespace TIME.DataTypes.Polygons
{
    /// <summary>
    ///   One value per site of a <see cref="Sites"/> geometry.
    /// </summary>
    [Serializable]
    public class SiteData : BasicData
    {
        public SiteData(Sites sites) : base(sites)
        {
        }

        public Sites sites
        {
            get { return (Sites)geometry; }
        }

        public double itemForSite(Coordinate c)
        {
            return itemForKey(c);
        }

        public void setItemForSite(Coordinate c, double val)
        {
            setItemForKey(c, val);
        }
    }
}
