/*
 * Provides two IComparer orderings for RGraphNode: ascending by NodePoint.X, and ascending by id.
 * Each method casts both arguments, so passing a non-node throws, and nodes with equal keys
 * compare as 0.
 */
using System;
using System.Collections;
using TIME.DataAnalysis.VectorOperations.RGraph;

namespace TIME.DataAnalysis.VectorOperations.Index
{
	public class XNodeComparer:IComparer
	{
		public XNodeComparer()
		{
		}

		#region IComparer Members

		public int Compare(object x, object y)
		{
			RGraphNode one=(RGraphNode)x;
			RGraphNode two=(RGraphNode)y;
			if(one.NodePoint.X < two.NodePoint.X) return -1;
			if(one.NodePoint.X > two.NodePoint.X) return 1;			
			return 0;
		}

		#endregion
	}

	public class XNodeIDComparer:IComparer
	{
		public XNodeIDComparer()
		{
		}

		#region IComparer Members

		public int Compare(object x, object y)
		{
			RGraphNode one=(RGraphNode)x;
			RGraphNode two=(RGraphNode)y;
			if(one.id < two.id) return -1;
			if(one.id > two.id) return 1;			
			return 0;
		}

		#endregion
	}
}
