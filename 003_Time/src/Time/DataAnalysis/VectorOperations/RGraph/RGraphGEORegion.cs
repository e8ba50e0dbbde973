/*
 * Extends GEORegion with two public lists and a public hashtable, each created empty with every
 * instance and filled by other code.
 */
using System.Collections;
using TIME.DataTypes.Polygons;

namespace TIME.DataAnalysis.VectorOperations.RGraph
{
	public class RGraphGEORegion:GEORegion
	{
		public RGraphGEORegion(){}
		public RGraphGEORegion(Polygon poly):base(poly){}

		public ArrayList SourceGEORegions=new ArrayList();
		public ArrayList SourceRGraphPolys=new ArrayList();

		public Hashtable BoundaryRegionsBorderLengths=new Hashtable();
	}
}
