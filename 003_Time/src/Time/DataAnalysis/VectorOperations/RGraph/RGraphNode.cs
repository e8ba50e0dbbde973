using System;
using System.Collections;
using System.Drawing;

namespace TIME.DataAnalysis.VectorOperations.RGraph
{
	public class RGraphNode:TIME.DataTypes.SpatialObject
	{
		private PointF _p=new PointF(-9999,-9999);
		private ArrayList _edges=new ArrayList(2);
		public int id;
		
		public RGraphNode(){}
		public RGraphNode(PointF p)
		{
			_p=p;
		}

		public PointF NodePoint
		{
			get {return _p;}
			set {_p=value;}
		}

		/// <summary>
		/// returns the next edge to traverse around this node
		/// eg. if current traveler is moving along Currentedge it
		/// will return the next edge which is the first edge
		/// clockwise from Current edge around the current node
		/// </summary>
		/// <param name="currentedge">The edge the current traveler is travelling on</param>
		/// <returns></returns>

		public RGraphEdge nextEdgeCW(RGraphEdge currentedge)
		{
			int id=_edges.IndexOf(currentedge);
			if(id==0) {id=_edges.Count;}
			return (RGraphEdge)_edges[id-1];
		}

		public ArrayList Edges
		{
			get {return _edges;}
		}

		public double west{get {return _p.X;}}
		public double east{get {return _p.X;}}
		public double north{get {return _p.Y;}}
		public double south{get {return _p.Y;}}
	}
}
