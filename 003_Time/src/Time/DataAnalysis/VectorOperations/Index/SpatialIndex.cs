/*
 * Keeps a set of spatial objects so that they can be found by bounding box, either by testing
 * every object (SimpleIndex) or through a grid of square cells (HashIndex). HashIndex files each
 * graph node in the cell that holds its point, and each graph edge in every cell reached by a walk
 * from one end's cell toward the other's. Lookups merge the lists of the cells they touch into a
 * hashtable keyed by object, so each object comes back once. Add, Remove and GetOverlapping for an
 * edge repeat the same walk, so they stay in step only while BucketSize and the node points are
 * unchanged.
 */
using System;
using TIME.DataTypes;
using TIME.DataAnalysis;
using System.Collections;
using System.Drawing;
using TIME.DataAnalysis.VectorOperations.RGraph;

namespace TIME.DataAnalysis.VectorOperations.Index
{
	public abstract class SpatialIndex
	{
		public SpatialIndex()
		{

		}

		/// <summary>
		/// Box test taking north, east, south and west for each box; the comparisons are strict, so
		/// boxes that only share an edge count as overlapping (e1=5 and w2=5 gives true).
		/// </summary>
		public static bool overlap(double n1,double e1,double s1,double w1,double n2,double e2,double s2,double w2)
		{
			if (e1<w2 || e2<w1) return false;
			if (s1>n2 || s2>n1) return false;
			return true;
		}

		/// <summary>
		/// Falls back to the object's own bounding box; HashIndex overrides this for graph nodes
		/// and edges.
		/// </summary>
		virtual public ICollection GetOverlapping(SpatialObject so)
		{
			return GetOverlapping(so.north,so.east,so.south,so.west);
		}

		public abstract void Add(SpatialObject so);
		public abstract void Remove(SpatialObject so);
		public abstract ICollection GetAll();
		public abstract ICollection GetOverlapping(double n,double e,double s,double w);
	}

	public class HashIndex:SpatialIndex
	{
		/// <summary>
		/// Grid cell (a Point of integer cell indices) mapped to an ArrayList of the objects filed
		/// in that cell.
		/// </summary>
		private Hashtable buckets;
		/// <summary>
		/// Every added object, keyed by itself, so GetAll does not need to go through the cells.
		/// </summary>
		private Hashtable alldata;
		/// <summary>
		/// Cell width and height in coordinate units; an object at east 25300 and north -400 lands
		/// in cell (2,-1), since 2.53 and -0.04 floor to 2 and -1.
		/// </summary>
		private double bucketsize=10000.0;
		public double BucketSize
		{
			get {return bucketsize;}
			set {bucketsize=value;}
		}

		public HashIndex():base()
		{
			buckets=new Hashtable();
			alldata=new Hashtable();
		}

		#region Private HIndex Methods
		/// <summary>
		/// Works in cell units and tests the infinite line through linestart and lineend against
		/// one diagonal of the unit cell at Bucket.
		/// </summary>
		private bool LineIntersectsBucket(Point Bucket,PointF linestart,PointF lineend)
		{
			//Determine the diagonal line within the square that will most likely intersect.
			// there will be two possible intersection lines across each square -
			//  y=-x+1 or y=x
			
			bool LineisPosX=lineend.X - linestart.X > 0;
			
			bool LineisPosY=lineend.Y - linestart.Y > 0;
			
			PointF DiagonalB ; 
			PointF DiagonalA ;
			// Which diagonal is used depends only on whether the X and Y changes have different
			// signs; a zero change counts as negative.
			if(LineisPosX^LineisPosY)
			{
				// if the line has opposite slopes on each axis or the same slopes
			    // the unit square of interest will be h1-v2. eg if the line is positive on both axises 
				// or negative on both axises
				DiagonalB=new PointF(Bucket.X+1,Bucket.Y+1);
				DiagonalA=new PointF(Bucket.X,Bucket.Y);
			}
			else
			{
				DiagonalB=new PointF(Bucket.X+1,Bucket.Y);
				DiagonalA=new PointF(Bucket.X,Bucket.Y+1);
				}
			

			PointF linevector =new PointF(lineend.X-linestart.X,lineend.Y-linestart.Y);
			PointF Bvector=new PointF(DiagonalB.X-linestart.X,DiagonalB.Y-linestart.Y);
			PointF Avector=new PointF(DiagonalA.X-linestart.X,DiagonalA.Y-linestart.Y);
			
			float CrossBZ=VectorTools.CrossProductZ(linevector,Bvector);
			float CrossAZ=VectorTools.CrossProductZ(linevector,Avector);
			
			// Cross products of opposite sign mean the diagonal's two corners lie on opposite
			// sides of the line; a zero means a corner lies on it, and that also counts as a hit.
			if(CrossBZ<0 && CrossAZ>0) return true;
			if(CrossBZ>0 && CrossAZ<0) return true;
			if(CrossBZ==0 || CrossAZ==0) return true;
			return false;


		}


		/// <summary>
		/// Copies the cell's objects into destination, keyed by object; an object already present
		/// from another cell is skipped, and a cell with no list adds nothing.
		/// </summary>
		private void MergeBucket(Hashtable destination,Point bucketindex)
		{
			if(buckets.ContainsKey(bucketindex))
			{
				ICollection AddWhat=(ICollection)buckets[bucketindex];
				foreach(object o in AddWhat)
				{
					if(!destination.ContainsKey(o))
					{
						destination.Add(o,o);
					}
				}
			}
		}

		#endregion

		/// <summary>
		/// A graph node returns only the objects in its own cell and not the objects that share its
		/// exact box. An edge returns the objects in every cell its walk visits, and any other
		/// object is looked up by its bounding box.
		/// </summary>
		public override ICollection GetOverlapping(SpatialObject so)
		{
			Hashtable outhash=null;
			if(so is RGraphNode)
			{
				outhash = new Hashtable();

				double x=so.east/bucketsize;
				double y=so.north/bucketsize;

				int gridX=(int)Math.Floor(x);
				int gridY=(int)Math.Floor(y);
				
				Point bucketindex=new Point(gridX,gridY);
				MergeBucket(outhash,bucketindex);																
			}
			else if(so is RGraphEdge)
			{
				outhash=new Hashtable();

				RGraphEdge rgraphedge = (RGraphEdge)so;

				PointF startpoint=new PointF(rgraphedge.n1.NodePoint.X / (float)bucketsize,
					rgraphedge.n1.NodePoint.Y / (float)bucketsize);
				PointF endpoint=new PointF(rgraphedge.n2.NodePoint.X / (float)bucketsize,
					rgraphedge.n2.NodePoint.Y / (float)bucketsize);

				// An equal coordinate at both ends gives a step of -1, the same as a falling one.
				int xstep=endpoint.X>startpoint.X?1:-1;
				int ystep=endpoint.Y>startpoint.Y?1:-1;

				// Grid indices where we want to stop
				int end_gridX=(int)Math.Floor(endpoint.X) + xstep;
				// Stop indices lie one cell past the end cell, so the walk ends as soon as either
				// axis moves past the end.
				int end_gridY=(int)Math.Floor(endpoint.Y) + ystep;

				int gridX=(int)Math.Floor(startpoint.X);
				int gridY=(int)Math.Floor(startpoint.Y);
				
				// At each cell, the walk moves one step in Y when the line crosses the neighbour
				// in the Y direction, and otherwise one step in X.
				while (gridX != end_gridX && gridY != end_gridY)
				{
					Point bucketindex=new Point(gridX,gridY);
					MergeBucket(outhash,bucketindex);
										
					// A horizontal line never steps in Y, so it runs along its starting row.
					if(startpoint.Y!=endpoint.Y && LineIntersectsBucket(new Point(gridX,gridY+ystep),startpoint,endpoint))
					{						
						// Before moving in Y, the side neighbour in X is also merged if the line
						// crosses it, so a cell cut only at a corner is not missed.
						if(LineIntersectsBucket(new Point(gridX+xstep,gridY),startpoint,endpoint))
						{
							bucketindex=new Point(gridX+xstep,gridY);
							MergeBucket(outhash,bucketindex);
						}						
						gridY+=ystep;						
					}
					else
					{
						// When moving in X, the Y neighbour is merged if the line crosses it, even
						// though the walk itself does not enter it.
						if(LineIntersectsBucket(new Point(gridX,gridY+ystep),startpoint,endpoint))
						{
							bucketindex=new Point(gridX,gridY+ystep);
							MergeBucket(outhash,bucketindex);
						}
						gridX+=xstep;
					}
				}			
			}

			else
			{
				return GetOverlapping(so.north,so.east,so.south,so.west);
			}
			return outhash.Values	;
		}

		/// <summary>
		/// Creates the cell's list on first use; an object can appear in a list more than once, and
		/// MergeBucket drops the repeats.
		/// </summary>
		private void AddToBucket(SpatialObject so,int x1,int y1)
		{	
			ArrayList thisrgnodebucket=null;
			Point bucketindex=new Point(x1,y1);
			if(!buckets.ContainsKey(bucketindex))
			{
				thisrgnodebucket=new ArrayList();
				buckets.Add(bucketindex,thisrgnodebucket);
			}
			else
			{
				thisrgnodebucket=(ArrayList)buckets[bucketindex];
			}
			thisrgnodebucket.Add(so);

		}

		/// <summary>
		/// A cell whose list becomes empty is taken out of the table, so no empty lists are left
		/// behind.
		/// </summary>
		private void RemoveFromBucket(SpatialObject so,int x1,int y1)
		{
			ArrayList thisrgnodebucket=null;
			Point bucketindex=new Point(x1,y1);
			if(!buckets.ContainsKey(bucketindex))
			{
				thisrgnodebucket=new ArrayList();
				buckets.Add(bucketindex,thisrgnodebucket);
			}
			else
			{
				thisrgnodebucket=(ArrayList)buckets[bucketindex];
			}
			thisrgnodebucket.Remove(so);
			if(thisrgnodebucket.Count==0)
			{
				buckets.Remove(bucketindex);
			}
		}

		/// <summary>
		/// alldata.Add throws on an object that is already indexed, because Hashtable.Add rejects
		/// duplicate keys; objects other than graph nodes and edges throw.
		/// </summary>
		public override void Add(SpatialObject so)
		{
			alldata.Add(so,so);		
	
			if(so is RGraphNode)
			{
				double x=so.east/bucketsize;
				double y=so.north/bucketsize;

				int gridX=(int)Math.Floor(x);
				int gridY=(int)Math.Floor(y);
				AddToBucket(so,gridX,gridY);
			}
			else if(so is RGraphEdge)
			{
				RGraphEdge rgraphedge = (RGraphEdge)so;

				PointF startpoint=new PointF(rgraphedge.n1.NodePoint.X / (float)bucketsize,
													rgraphedge.n1.NodePoint.Y / (float)bucketsize);
				PointF endpoint=new PointF(rgraphedge.n2.NodePoint.X / (float)bucketsize,
													rgraphedge.n2.NodePoint.Y / (float)bucketsize);

				int xstep=endpoint.X>startpoint.X?1:-1;
				int ystep=endpoint.Y>startpoint.Y?1:-1;

				// Grid indices where we want to stop
				int end_gridX=(int)Math.Floor(endpoint.X) + xstep;
				int end_gridY=(int)Math.Floor(endpoint.Y) + ystep;

				int gridX=(int)Math.Floor(startpoint.X);
				int gridY=(int)Math.Floor(startpoint.Y);

				// The walk is the same as in GetOverlapping, so a query for this edge visits the
				// cells it was filed in.
				while (gridX != end_gridX && gridY != end_gridY)
				{
					AddToBucket(so,gridX,gridY);
										
					if(startpoint.Y!=endpoint.Y && LineIntersectsBucket(new Point(gridX,gridY+ystep),startpoint,endpoint))
					{						
						if(LineIntersectsBucket(new Point(gridX+xstep,gridY),startpoint,endpoint))
						{
							AddToBucket(so,gridX+xstep,gridY);
						}						
						gridY+=ystep;						
					}
					else
					{
						if(LineIntersectsBucket(new Point(gridX,gridY+ystep),startpoint,endpoint))
						{
							AddToBucket(so,gridX,gridY+ystep);
						}
						gridX+=xstep;
					}
				}					
			
			
			
			}

			else
			{
				throw new Exception("HashIndex only supports Graph items at this stage");		
			}
		}

		/// <summary>
		/// Retraces the cells that Add used, so it reaches the right lists only if the node points
		/// and BucketSize are unchanged since the object was added.
		/// </summary>
		public override void Remove (SpatialObject so)
		{
			alldata.Remove(so);
			if(so is RGraphNode)
			{
				double x=so.east/bucketsize;
				double y=so.north/bucketsize;

				int gridX=(int)Math.Floor(x);
				int gridY=(int)Math.Floor(y);
				RemoveFromBucket(so,gridX,gridY);
			}
			else if(so is RGraphEdge)
			{
				RGraphEdge rgraphedge = (RGraphEdge)so;

				PointF startpoint=new PointF(rgraphedge.n1.NodePoint.X / (float)bucketsize,
					rgraphedge.n1.NodePoint.Y / (float)bucketsize);
				PointF endpoint=new PointF(rgraphedge.n2.NodePoint.X / (float)bucketsize,
					rgraphedge.n2.NodePoint.Y / (float)bucketsize);

				int xstep=endpoint.X>startpoint.X?1:-1;
				int ystep=endpoint.Y>startpoint.Y?1:-1;

				// Grid indices where we want to stop
				int end_gridX=(int)Math.Floor(endpoint.X) + xstep;
				int end_gridY=(int)Math.Floor(endpoint.Y) + ystep;

				int gridX=(int)Math.Floor(startpoint.X);
				int gridY=(int)Math.Floor(startpoint.Y);

				while (gridX != end_gridX && gridY != end_gridY)
				{
					RemoveFromBucket(so,gridX,gridY);
										
					if(startpoint.Y!=endpoint.Y && LineIntersectsBucket(new Point(gridX,gridY+ystep),startpoint,endpoint))
					{						
						if(LineIntersectsBucket(new Point(gridX+xstep,gridY),startpoint,endpoint))
						{
							RemoveFromBucket(so,gridX+xstep,gridY);
						}						
						gridY+=ystep;						
					}
					else
					{
						if(LineIntersectsBucket(new Point(gridX,gridY+ystep),startpoint,endpoint))
						{
							RemoveFromBucket(so,gridX,gridY+ystep);
						}
						gridX+=xstep;
					}
				}						

			}

			else
			{
				throw new Exception("HashIndex only supports Graph items at this stage");
			}
		}

		/// <summary>
		/// The cell ranges are inclusive; for w=-5000 and e=15000 with cells of 10000, the columns
		/// run from -1 to 1, three in all.
		/// </summary>
		private ArrayList GetBuckets(double n,double e,double s,double w)
		{
						
			int x1=(int)Math.Floor(w/bucketsize);
			int y1=(int)Math.Floor(s/bucketsize);
			int x2=(int)Math.Floor(e/bucketsize);
			int y2=(int)Math.Floor(n/bucketsize);

			// These are the buckets which overlap these boundaries
			ArrayList outlist=new ArrayList();
			for(int x=x1;x<=x2;x++)
			{
				for(int y=y1;y<=y2;y++)
				{
					outlist.Add(new Point(x,y));
				}
			}
			return outlist;
		}

		/// <summary>
		/// Results come at cell resolution, so objects in a touched cell are returned even if they
		/// lie outside the box; a box with n below s or e below w gives no cells and an empty
		/// result.
		/// </summary>
		public override ICollection GetOverlapping(double n,double e,double s,double w)
		{			
			int x1=(int)Math.Floor(w/bucketsize);
			int y1=(int)Math.Floor(s/bucketsize);
			int x2=(int)Math.Floor(e/bucketsize);
			int y2=(int)Math.Floor(n/bucketsize);

			// These are the buckets which overlap these boundaries
			Hashtable ht = new Hashtable();
			for(int x=x1;x<=x2;x++)			
			{
				for(int y=y1;y<=y2;y++)
				{
					MergeBucket(ht,new Point(x,y));
				}
			}

			return ht.Values;
		}

		

		#region IEnumerable Members

		public override ICollection GetAll()
		{
			// Returns the live Values collection of alldata.
			return alldata.Values;
		}



		#endregion
	}

	/// <summary>
	/// Linear index in which every query tests each stored object with overlap; no grid is kept, so
	/// any SpatialObject is accepted.
	/// </summary>
	public class SimpleIndex:SpatialIndex
	{
		private ArrayList sobjects;
		public SimpleIndex():base()
		{
			sobjects=new ArrayList();
		}

		public override void Add(SpatialObject so)
		{
			// The Contains check makes adding an object a second time do nothing, and it costs a
			// scan of the list.
			if(!sobjects.Contains(so))
			{
				sobjects.Add(so);
			}
		}

		public override void Remove(SpatialObject so)
		{			
			sobjects.Remove(so);			
		}

		public override ICollection GetAll()
		{
			// Returns the internal list itself, so later Add and Remove calls show through it.
			return sobjects;
		}

		public override ICollection GetOverlapping(double n,double e,double s,double w)
		{
			ArrayList outarray=new ArrayList();
			foreach(SpatialObject so in sobjects)
			{
				if(overlap(n,e,s,w,so.north,so.east,so.south,so.west)) 
				{
					outarray.Add(so);
				}
			}
			return outarray;
		}
	}
}
