/*
 * Extends PolyLine with a public list and a public hashtable, created empty per instance, for
 * other code to fill.
 */
using TIME.DataTypes.Polygons;
using System.Collections;

namespace TIME.DataAnalysis.VectorOperations.RGraph
{
	public class RGraphPolyLine:PolyLine
	{
		public RGraphPolyLine(){}
		public RGraphPolyLine(ArrayList points):base(points){}

		public ArrayList InsideRegions=new ArrayList();
		public Hashtable BorderRegions=new Hashtable();
	}
}
