/*
 * An Arc subclass that also carries a reference to an RGraphEdge.
 */
using System.Collections;
using TIME.DataTypes.Polygons;

namespace TIME.DataAnalysis.VectorOperations.RGraph
{
	public class GArc : Arc
	{
		public RGraphEdge Edge;

		public GArc() { }

		public GArc(ArrayList pList) : base(pList) { }
		public GArc(PolyLine pLine) : base(pLine) { }
	}
}
