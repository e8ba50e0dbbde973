/*
 * Links two graph nodes and works out its bounding box from them. It precomputes the direction
 * angle seen from each end, and keeps per-end trace flags and several region lists.
 * CalculateAngles needs both nodes set. CompareTo orders edges by CurAngle, which reads the end
 * chosen by SetAngleComparisonNode, so that call must come first for every edge being sorted.
 */
using System;
using TIME.DataTypes;
using TIME.DataTypes.Polygons;
using System.Collections;

namespace TIME.DataAnalysis.VectorOperations.RGraph
{
	public class RGraphEdge:SpatialObject,IComparable
	{
		private bool tracedfrom_n1;
		private bool tracedfrom_n2;
		private bool traced;
		private bool _comparen1;
		private double _angle_n1;
		private double _angle_n2;
		private ArrayList _traceregions;

		private RGraphNode _n1;
		private RGraphNode _n2;

		public RGraphEdge()
		{
			_n1=null;
			_n2=null;
		}
        
		public RGraphEdge(RGraphNode n)
		{
			_n1=n;
			_n2=null;
		}

		public RGraphEdge(RGraphNode n1,RGraphNode n2)
		{
			_n1=n1;
			_n2=n2;
		}

		/// <summary>
		/// Field initializers run before this body, so _edgeregions already exists here.
		/// </summary>
		public RGraphEdge(RGraphNode n1, RGraphNode n2, ICollection georegions)
		{
			_n1=n1;
			_n2=n2;
			
			foreach(GEORegion gr in georegions)
			{
				_edgeregions.Add(gr);			
			}
		}

		public bool Traced
		{
			get {return traced;}
			set {traced=value;}
		}

		/// <summary>
		/// A node that is at neither end is ignored.
		/// </summary>
		public void TraceFrom(RGraphNode n)
		{
			if(n==n1) {tracedfrom_n1=true;}
			else if(n==n2) {tracedfrom_n2=true;}
		}

		public bool HasTracedFrom(RGraphNode n)
		{
			if(n==n1) {return tracedfrom_n1;}
			else if(n==n2) {return tracedfrom_n2;}
			return false;
		}

		private ArrayList _edgeregions=new ArrayList(2);
		private ArrayList _insideregions=new ArrayList();
		private ArrayList _cwinsidefromn1=new ArrayList();

		/// <summary>
		/// Graph node1 ( from.) must be set before calling this
		/// </summary>

		public void CalculateAngles()
		{
			// if n2 is East of n1 then n1 should have the same angle as n2 but on the other side of East
			//		if n2 is North_East of n1 then n1 should have same angle as n2 but on the other side of North_East etc.
			_angle_n1=Math.Atan2(_n2.NodePoint.Y-_n1.NodePoint.Y,_n2.NodePoint.X-_n1.NodePoint.X);
			// The two angles differ by π; with n1 at (0,0) and n2 at (1,1), the angle from n1 is
			// π/4 and the angle from n2 is -3π/4.
			_angle_n2=Math.Atan2(_n1.NodePoint.Y-_n2.NodePoint.Y,_n1.NodePoint.X-_n2.NodePoint.X);
		}

		public void SetAngleComparisonNode(RGraphNode n)
		{
			// Any node other than n1, including null, selects n2's angle.
			if(n==n1)
			{
				_comparen1=true;
			}
			else
			{
				_comparen1=false;
			}
		}

		public double Angle(RGraphNode fromnode)
		{
			// Any node that is not n1 gets n2's angle.
			if(fromnode==_n1){return _angle_n1;}
			else {return _angle_n2;}
		}

		public double CurAngle
		{
			get
			{
				if(_comparen1)
				{
					return _angle_n1;
				}
				else
				{
					return _angle_n2;
				}
			}
		}

		public bool IsBoundary
		{
			get
			{
				// An edge counts as a boundary exactly when its inside-region list is empty.
				if(_insideregions.Count>0) return false;
				return true;
			}
		}

		public ArrayList EdgeGeoRegions
		{
			get {return _edgeregions;}
		}

		public ArrayList TraceRegions
		{
			get
			{
				// Copied from the edge regions on first access only, so later changes to
				// EdgeGeoRegions do not reach this list.
				if(_traceregions==null) {_traceregions=new ArrayList(EdgeGeoRegions);}
				return _traceregions;

			}
		}

		public void AddEdgeRegions(ICollection georegions)
		{
			// Toggles each region: adding a region that is already present removes it, so adding
			// the same region twice leaves it out.
			foreach(GEORegion gr in georegions)
			{
				if(!_edgeregions.Contains(gr)) { _edgeregions.Add(gr); }
				else {_edgeregions.Remove(gr);}
			}
		}

		public ArrayList InsideGeoRegions
		{
			get  {return _insideregions;}
		}

		public void SetCWInside(RGraphNode fromnode,object gr)
		{
			if(fromnode==n1)
			{
				_cwinsidefromn1.Add(gr);
			}
		}

		public void SetCCWInside(RGraphNode fromnode,object gr)
		{
			if(fromnode==n2)
			{
				_cwinsidefromn1.Add(gr);
			}
		}

		/// <summary>
		/// The list is kept from n1's side, so from any other node the answer is inverted.
		/// </summary>
		public bool IsCWInside(RGraphNode fromnode,object gr)
		{
			if(fromnode==n1)
			{
				return _cwinsidefromn1.Contains(gr);
			}
			else
			{
				return !_cwinsidefromn1.Contains(gr);
			}
		}

		public void FlipInside(object o)
		{
			// Toggles the object's presence in the list read by IsCWInside, which flips the answer
			// from both ends.
			if(_cwinsidefromn1.Contains(o))
			{
				_cwinsidefromn1.Remove(o);
			}
			else
			{
				_cwinsidefromn1.Add(o);
			}

		}

		public RGraphNode n1
		{
			get {return _n1;}
		}
  
		public RGraphNode n2
		{
			get {return _n2;}
		}

		public void AddNode(RGraphNode n)
		{
			// Fills n1 first, then n2; a third call throws.
			if(n1==null) {_n1=n;}
			else if(n2==null) {_n2=n;}
			else throw new Exception("RGraphNode.AddNode - Overflow");			
		}

		public void ReplaceNode(RGraphNode newnode,RGraphNode oldnode)
		{
			// n1 is checked first, so an edge with both ends equal to oldnode has only n1
			// replaced.
			if(_n1 == oldnode)
			{
				_n1=newnode;
			}
			else if(_n2 == oldnode)
			{
				_n2=newnode;
			}
			else throw new Exception("RGraphNode.ReplaceNode - Node not found");
		}

		public RGraphNode NextNode(RGraphNode n)
		{
			// For an edge whose two ends are the same node, this returns that same node.
			if(n1==n) return n2;
			else if (n2==n) return n1;
			throw new Exception("RGraphEdge.NextNode - Start Node not present in Edge");
		}

		/// <summary>
		/// The box spans both nodes, so it needs both to be set.
		/// </summary>
		public double west {get {if(_n1.west<_n2.west){return _n1.west;}else{return _n2.west;}}}
		public double east {get {if(_n1.east>_n2.east){return _n1.east;}else{return _n2.east;}}}
		public double north {get {if(_n1.north>_n2.north){return _n1.north;}else{return _n2.north;}}}
		public double south {get {if(_n1.south<_n2.south){return _n1.south;}else{return _n2.south;}}}

		#region IComparable Members

		public int CompareTo(object obj)
		{
			if(obj is RGraphEdge)
			{
				// A larger CurAngle sorts first, so a sort orders edges by decreasing angle.
				if(this.CurAngle > ((RGraphEdge)obj).CurAngle) 
				{
					return -1;
				}
				else if(this.CurAngle < ((RGraphEdge)obj).CurAngle)  
				{
					return 1;
				}
				else 
				{
					return 0;
				}
			}
			throw new Exception("RGRaphEdge.CompareTo - Can only compare to other IGraphEdges");
		}

		#endregion
	}
}
