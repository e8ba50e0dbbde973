using System;
using System.Collections;
using System.Drawing;
using System.IO;

using TIME.Core;
using TIME.DataAnalysis.VectorOperations.Index;
using TIME.DataTypes;
using TIME.DataTypes.IO;
using TIME.DataTypes.Polygons;
using TIME.Management;

namespace TIME.DataAnalysis.VectorOperations.RGraph
{
	/// <summary>
	/// RegionsGraph is a topology construction and traversal class.  Set up a 
	/// number of options, add GEORegionsData sets to create the topology, then 
	/// request results in the forms of GEORegions or extraction of source data
	/// </summary>
	public class RegionsGraph
	{
		#region private members
		private static bool _benchmarkdefault = false;
		
		private readonly HashIndex _edges = new HashIndex();
		private readonly XNodeIndex _nodes = new XNodeIndex();
		private          int _curdata;

		private bool  _benchmark     = BenchmarkDefault;
		private Coordinate _falseorigin;
		private ArrayList _intersectpolys;
		private double    _linesnap;
		private double    _minsnap;
		private int       _numdata   = -1;
		private double    _snap      = 1.0;
		private readonly Hashtable _sourceregions = new Hashtable();
		private ArrayList _unionpolys;
		#endregion		
		#region constructors
		/// <summary>
		/// Constructor using the default snap distance of 0.01.
		/// 
		/// The Snap Distance is the distance between vertices below which it
		/// is considered that two vertices are congruent. 
		/// 
		/// The choice of SnapDistance is a compromise between speed and
		/// accurately represented detail.  Larger SnapDistances tend to result 
		/// in a faster but simpler topology.  Smaller SnapDistances tend to 1) 
		/// result in a slower but more complex topology and 2) may run into a 
		/// floating point error (the cross product inside ClockwiseVectors) 
		/// which can crash the application. The SnapDistance is 0.01 by default, 
		/// but experimentation with the SnapDistance is recommended to determine an
		/// acceptable speed/accuracy tradeoff.
		/// </summary>
		public RegionsGraph()
		{
			SnapDistance = 0.01;
		}

		/// <summary>
		/// Constructor allowing the setting of the snap distance
		/// 
		/// The Snap Distance is the distance between vertices below which it
		/// is considered that two vertices are congruent. 
		/// 
		/// The choice of SnapDistance is a compromise between speed and
		/// accurately represented detail.  Larger SnapDistances tend to result 
		/// in a faster but simpler topology.  Smaller SnapDistances tend to,
		/// 1) result in a slower but more complex topology and 2) may run into a 
		/// floating point error (the cross product inside ClockwiseVectors) 
		/// which can crash the application. The SnapDistance is 0.01 by default,
		/// but experimentation with the SnapDistance is recommended to determine an
		/// acceptable speed/accuracy trade-off.
		/// </summary>
		/// <param name="SnapDist"></param>
		public RegionsGraph(double SnapDist)
		{
			SnapDistance = SnapDist;
		}
		#endregion
		#region properties
		/// <summary>
		/// The Snap Distance is the distance between vertices below which it
		/// is considered that two vertices are congruent. 
		/// 
		/// The choice of SnapDistance is a compromise between speed and
		/// accurately represented detail.  Larger SnapDistances tend to result 
		/// in a faster but simpler topology.  Smaller SnapDistances tend to,
		/// 1) result in a slower but more complex topology and 2) may run into a 
		/// floating point error (the cross product inside ClockwiseVectors) 
		/// which can crash the application. The SnapDistance is 0.01 by default,
		/// but experimentation with the SnapDistance is recommended to determine an
		/// acceptable speed/accuracy trade-off.
		/// </summary>
		public double SnapDistance
		{
			get
			{
				return _snap;
			}
			set
			{
				if (value < _minsnap)
				{
					_snap = _minsnap;
					if (_benchmark)
						Console.WriteLine("RegionsGraph Warning: Snap distance of " + value + " too small.  Increased to " + _minsnap );
				}
				else
				{
					_snap = value;
				}
				_linesnap = Math.Sqrt(_snap*_snap - _snap/2*_snap/2);
				_linesnap = _linesnap - _linesnap / 10000;
			}
		}
		
		/// <summary>
		/// Determines whether every new instance of a RegionsGraph produces time 
		/// benchmarks as it is performed.
		/// </summary>
		public static bool BenchmarkDefault {
			get {
				return _benchmarkdefault;
			}
			set {
				_benchmarkdefault = value;
			}
		}

		/// <summary>
		/// Determines whether this RegionsGraph produces time benchmarks as 
		/// it is performed.
		/// </summary>
		public bool Benchmark 
		{
			get {
				return _benchmark;
			}
			set {
				_benchmark = value;
			}
		}

		/// <summary>
		/// A delegate of type ProgressDelegate which can be set to produce 
		/// progress messages as the intensive parts of a RegionsGraph operation
		/// are performed.
		/// </summary>
		public ProgressDelegate Progress;
		#endregion
		#region graph construction methods
		/// <summary>
		/// Add a GEORegions set to the graph
		/// </summary>
		/// <param name="gr"></param>
		public void AddRegions(GEORegions gr)
		{
			if (_benchmark) 
				TimerStart();

			if (_falseorigin == null) _falseorigin = new Coordinate((gr.west + gr.east) / 2,(gr.north + gr.south) / 2);
			
			if (Progress != null) _curdata++;

			int gsize = gr.count();
			for (int gi = 0; gi < gsize; gi++) 
			{
				if (Progress != null) 
				{
					string Message = "TIME.DataAnalysis.VectorOperations.PolygonTools\r\n\r\n" +
						"Adding: Data " + _curdata.ToString("N0") + 
						(_numdata > 0 ? "/" + _numdata.ToString("N0") : "") + 
						"; GEORegion " + (gi + 1).ToString("N0") + "/" + gsize.ToString("N0") + ".\r\n\r\n" +
						"RegionsGraph: " + _nodes.GetAll().Count.ToString("N0") + 
						" nodes; " + _edges.GetAll().Count.ToString("N0") + " edges.";
					Progress(this, new ProgressEventArgs(Message));
				}
				GEORegion georeg = gr.item(gi);
				
				if (!_sourceregions.Contains(georeg))
				{
					_sourceregions.Add(georeg, georeg);
					int DelegateCounter = 0;
					for (int p = 0; p < georeg.count(); p++)
					{
						Polygon curpoly = georeg.item(p);
						PointF[] curpointarray = RGraphStaticTools.Polygon2Points(curpoly, _falseorigin);
						PointF previouspoint = new PointF(-9999,-9999);
						RGraphNode previousnode = null;

						int cursize = curpointarray.GetLength(0);

						for (int pi = 0; pi < cursize; pi++)
						{
							if (Progress != null) 
							{
								if (DelegateCounter++ == 2000) 
								{
									DelegateCounter = 0;
									string Message = "TIME.DataAnalysis.VectorOperations.PolygonTools\r\n\r\n" +
										"Adding: Data " + _curdata.ToString("N0") + 
										(_numdata > 0 ? "/" + _numdata.ToString("N0") : "") + 
										"; GEORegion " + (gi + 1).ToString("N0") + "/" + gsize.ToString("N0") + ".\r\n\r\n" +
										"RegionsGraph: " + _nodes.GetAll().Count.ToString("N0") + 
										" nodes; " + _edges.GetAll().Count.ToString("N0") + " edges.";
									Progress(this, new ProgressEventArgs(Message));
								}
							}
							PointF curpoint = curpointarray[pi];
							if (previouspoint.X != -9999) 
							{
								ArrayList initialregions = new ArrayList();
								initialregions.Add(georeg);
								if (previousnode == null)
									previousnode = GetNode(previouspoint);
								RGraphNode curnode = GetNode(curpoint);

								CreateEdge2(previousnode, curnode, initialregions);

								previousnode = curnode;
							}
							previouspoint = curpoint;
						}
					}
				}
			}

			if (_benchmark) 
				TimerEnd("RegionsGraph.AddRegions");
			if (Progress != null) Progress(this, new ProgressEventArgs(100.0));
		}
		#endregion
		#region node/edge manipulation methods
		private void RemoveEdge(RGraphEdge e)
		{
			_edges.Remove(e);
			e.n1.Edges.Remove(e);
			e.n2.Edges.Remove(e);
		}

		private void CreateEdge2(RGraphNode node1, RGraphNode node2, ICollection georegions)
		{
			Stack edgestack = new Stack();
			Stack linestack = new Stack();
			edgestack.Push(new RGraphEdge(node1, node2, georegions));
			while (edgestack.Count > 0)
			{
				bool edgematched = false;
				RGraphEdge e = (RGraphEdge)edgestack.Pop();
				if (e.n1 != e.n2)
				{
					foreach (RGraphEdge e2 in e.n2.Edges)
					{
						if (e2.NextNode(e.n2) == e.n1) 
						{
							e2.AddEdgeRegions(e.EdgeGeoRegions);
							edgematched = true;
							break;
						}
					}
					if (!edgematched) 
					{
						ICollection nodescanidates = _nodes.GetOverlapping(e.north + _snap, e.east + _snap, e.south - _snap, e.west - _snap);
						foreach (RGraphNode curnode in nodescanidates)
						{
							if (curnode != e.n1 && curnode != e.n2)
								if (VectorTools.DistanceToLine(e.n1.NodePoint, e.n2.NodePoint, curnode.NodePoint) < _linesnap)
								{
									edgestack.Push(new RGraphEdge(e.n1, curnode, e.EdgeGeoRegions));
									edgestack.Push(new RGraphEdge(e.n2, curnode, e.EdgeGeoRegions));
									edgematched = true;
									break;
								}
						}
						if (!edgematched) 
						{
							ICollection lineoverlaps = _edges.GetOverlapping(e);
							foreach (RGraphEdge e2 in lineoverlaps)
							{
								if (e2.n1 != e.n1 && e2.n2 != e.n1 && e2.n1 != e.n2 && e2.n2 != e.n2) 
								{
									PointF linesect = VectorTools.LineIntersect(e.n1.NodePoint, e.n2.NodePoint, e2.n1.NodePoint, e2.n2.NodePoint);
									if (linesect.X != -9999) 
									{
										RGraphNode newnode = GetNode(linesect, false);
										if (newnode != e2.n1 && newnode != e2.n2) 
										{
											RemoveEdge(e2);
											linestack.Push(new RGraphEdge(e2.n1, newnode, e2.EdgeGeoRegions));
											linestack.Push(new RGraphEdge(e2.n2, newnode, e2.EdgeGeoRegions));
										}
										if (newnode != e.n1 && newnode != e.n2) 
										{
											edgestack.Push(new RGraphEdge(e.n1, newnode, e.EdgeGeoRegions));
											edgestack.Push(new RGraphEdge(e.n2, newnode, e.EdgeGeoRegions));
											edgematched = true;
											break;
										}
									}
								}
							}
							if (!edgematched) 
							{
								e.n1.Edges.Add(e);
								e.n2.Edges.Add(e);
								_edges.Add(e);
							}
						}
					}
				}			
			}
			while (linestack.Count > 0)
			{
				bool edgematched = false;
				RGraphEdge e = (RGraphEdge)linestack.Pop();
				if (e.n1 != e.n2)
				{
					foreach (RGraphEdge e2 in e.n2.Edges)
					{
						if (e2.NextNode(e.n2) == e.n1) 
						{
							e2.AddEdgeRegions(e.EdgeGeoRegions);
							edgematched = true;
							break;
						}
					}
					if (!edgematched) 
					{
						ICollection nodescanidates = _nodes.GetOverlapping(e.north + _snap, e.east + _snap, e.south - _snap, e.west - _snap);
						foreach (RGraphNode curnode in nodescanidates)
						{
							if (curnode != e.n1 && curnode != e.n2)
								if (VectorTools.DistanceToLine(e.n1.NodePoint, e.n2.NodePoint, curnode.NodePoint) < _linesnap)
								{
									linestack.Push(new RGraphEdge(e.n1, curnode, e.EdgeGeoRegions));
									linestack.Push(new RGraphEdge(e.n2, curnode, e.EdgeGeoRegions));
									edgematched = true;
									break;
								}
						}
						if (!edgematched) 
						{
							e.n1.Edges.Add(e);
							e.n2.Edges.Add(e);
							_edges.Add(e);
						}
					}
				}			
			}
		}
		
		private RGraphNode GetNode(PointF p)
		{
			return GetNode(p, true);
		}

		private RGraphNode GetNode(PointF p, bool splitlines)
		{
			RGraphNode retnode = null;

			ICollection nodescanidates = _nodes.GetOverlapping(p.Y + _snap, p.X + _snap, p.Y - _snap, p.X - _snap);
			if (nodescanidates.Count > 0) 
			{
				foreach(RGraphNode curnode in nodescanidates)
				{
					float dist = VectorTools.DistanceBetweenPoints(curnode.NodePoint, p);
					if (dist < _snap) 
					{
						retnode = curnode;
						break;
					}
				}
			}
			
			if (retnode == null)
			{
				retnode = new RGraphNode(p);
				_nodes.Add(retnode);
				if (splitlines)
				{
					ICollection lineoverlaps = _edges.GetOverlapping(retnode.NodePoint.Y + _snap, retnode.NodePoint.X + _snap, retnode.NodePoint.Y - _snap, retnode.NodePoint.X - _snap);
					foreach (RGraphEdge e2 in lineoverlaps)
					{
						if (VectorTools.DistanceToLine(e2.n1.NodePoint, e2.n2.NodePoint, p) < _linesnap) 
						{
							RemoveEdge(e2);
							RGraphEdge e3 = null;
							RGraphEdge e4 = null;
							foreach(RGraphEdge ecur in retnode.Edges)
							{
								if (ecur.NextNode(retnode) == e2.n1)
									e3 = ecur;
								if (ecur.NextNode(retnode) == e2.n2)
									e4 = ecur;
							}

							if (e3 == null) 
							{
								e3 = new RGraphEdge(e2.n1, retnode, e2.EdgeGeoRegions);
								e2.n1.Edges.Add(e3);
								retnode.Edges.Add(e3);
								_edges.Add(e3);
							}
							else
							{
								e3.AddEdgeRegions(e2.EdgeGeoRegions);
							}
							if (e4 == null) 
							{
								e4 = new RGraphEdge(e2.n2, retnode, e2.EdgeGeoRegions);
								e2.n2.Edges.Add(e4);
								retnode.Edges.Add(e4);
								_edges.Add(e4);
							}
							else
							{
								e4.AddEdgeRegions(e2.EdgeGeoRegions);
							}
						}
					}
				}
			}
			return retnode;
		}
		#endregion
		#region graph construction helper methods
		private void TimerStart()
		{
			starttime = DateTime.Now;
		}

		private void TimerEnd(string FunctionName)
		{
			DateTime endtime = DateTime.Now;
			TimeSpan endspan = endtime - starttime;

			string message = FunctionName + " completed in " + endspan.TotalMilliseconds.ToString("N0") + "ms (" +
				_nodes.GetAll().Count.ToString("N0") + " nodes, " + _edges.GetAll().Count.ToString("N0") + " edges).";
			Console.WriteLine(message);
		}
		private DateTime starttime;

		/// <summary>
		/// Sets the extents in which graphing opperations will take place.  Can
		/// make the indexing more efficient, but is not necessary.
		/// </summary>
		/// <param name="n"></param>
		/// <param name="e"></param>
		/// <param name="s"></param>
		/// <param name="w"></param>
		/// <param name="numdata"></param>
		public void SetInputExtents(double n, double e, double s, double w, int numdata)
		{
			double width = e - w;
			double height = n - s;
			double target = 10000.0;
			double bucketlength = Math.Sqrt(width * height / target);
			_edges.BucketSize = bucketlength;
			_numdata = numdata;
			double larger = Math.Max(width, height);
			_minsnap = (float)(larger / 5000000.0);
			if (_snap < _minsnap) 
			{
				if (_benchmark)
					Console.WriteLine("RegionsGraph Warning: Snap distance of " + _snap + " too small.  Increased to " + _minsnap );
				SnapDistance = _minsnap;
			}
		}

		private static RGraphNode TraceIslands(RGraphNode node)
		{
			Stack forks = new Stack();
			RGraphNode retnode = node;
			forks.Push(node);
			while (forks.Count > 0)
			{
				RGraphNode curnode = (RGraphNode)forks.Pop();
				RGraphEdge nextemptyedge;
				int emptyedges;
				while (curnode != null) 
				{
					if (retnode.NodePoint.X < curnode.NodePoint.X) 
						retnode = curnode;
					nextemptyedge = null;
					emptyedges = 0;
					foreach (RGraphEdge e in curnode.Edges)
					{
						if (!e.Traced) 
						{
							nextemptyedge = e;
							emptyedges++;
						}
					}
					if (emptyedges > 1)
						forks.Push(curnode);
					if (nextemptyedge != null)
					{
						nextemptyedge.Traced = true;
						curnode = nextemptyedge.NextNode(curnode);
					}
					else
					{
						curnode = null;
					}
				}
			}
			return retnode;
		}

		private ArrayList GetIslandNodes()
		{
			ArrayList returnlist = new ArrayList();
			foreach (RGraphEdge e in _edges.GetAll())
			{
				if (!e.Traced) 
				{
					returnlist.Add(TraceIslands(e.n1));
				}
			}
			return returnlist;
		}
		
		private void ConnectIslands()
		{
			ArrayList islands = GetIslandNodes();
			int c = islands.Count;
			for (int i = 0; i < c; i++) 
			{
				RGraphNode island = (RGraphNode)islands[i];
				RGraphNode closest = _nodes.FindClosestNodeEast(island);
				if (closest != null)
					CreateEdge2(island, closest, new ArrayList());
			}
		}

		private void ResetTraced()
		{
			foreach(RGraphEdge e in _edges.GetAll())
			{
				e.Traced = false;
			}
		}

		private static void XORMerge(IList a, ArrayList newvals)
		{
			foreach (object o in newvals)
			{
				if (a.Contains(o)) 
				{
					a.Remove(o);
				}
				else
				{
					a.Add(o);
				}
			}
		}

		private static bool IsClockwiseEdge(RGraphEdge ein, RGraphEdge eout, RGraphEdge etest, RGraphNode n)
		{
			double inang = ein.Angle(n);
			double outang = eout.Angle(n);
			double testang = etest.Angle(n);
			if (outang > inang)
				return testang > inang && testang < outang;
			else
				return testang > inang || testang < outang;
		}
		/// <summary>
		/// This routine traces through the entire topology finding faces that
		/// are bounded all the way around, then calculates which source polygons
		/// overlay that face.
		/// </summary>
		private void TraceInsidesNonRecursive()
		{
			ConnectIslands();
			SortNodesByAngle();
			ResetTraced();
			Queue returnqueue = new Queue();
			RGraphNode wtracenode = FindWestmostNodeIndex(_nodes);
			while (wtracenode != null) 
			{
				PointF p = wtracenode.NodePoint;
				RGraphNode otherfakenode = new RGraphNode(new PointF(p.X - (float)(2.0 * _snap), wtracenode.NodePoint.Y));
				RGraphEdge fakeedge2 = new RGraphEdge(wtracenode, otherfakenode, new ArrayList());
				fakeedge2.CalculateAngles();
				fakeedge2.Traced = true;

				RGraphNode curnode = wtracenode;
				RGraphEdge prioredge = null;

				ArrayList forkmerged_cw = new ArrayList();
				ArrayList forkmerged_ccw = new ArrayList();
				ArrayList forksingles = new ArrayList();
				while (curnode != null) 
				{
					RGraphEdge nexted = null;
					while (nexted == null) 
					{
						foreach (RGraphEdge e in curnode.Edges)
						{
							if (e.Traced) 
							{
								prioredge = e;
								break;
							}
						}

						foreach (RGraphEdge e in curnode.Edges)
						{
							if (!e.Traced) 
							{
								nexted = e;
								break;
							}
						}

						if (nexted == null) 
						{
							if (returnqueue.Count > 0)
								curnode = (RGraphNode)returnqueue.Dequeue();
							else
								break;
						}
					}

					if (nexted == null) 
					{
						break;
					}					
					if (prioredge == null)
					{
						prioredge = fakeedge2;
					}

					forkmerged_cw.Clear();
					forkmerged_ccw.Clear();
					forksingles.Clear();
					foreach (RGraphEdge e in curnode.Edges) 
					{
						if (e != prioredge && e != nexted) 
						{
							if (IsClockwiseEdge(prioredge, nexted, e, curnode))
							{
								XORMerge(forkmerged_cw, e.EdgeGeoRegions);
							}
							else
							{
								XORMerge(forkmerged_ccw, e.EdgeGeoRegions);
							}
						}
					}

					foreach (object o in forkmerged_ccw)
					{
						if (forkmerged_cw.Contains(o)) 
							forksingles.Add(o);
					}
					nexted.InsideGeoRegions.AddRange(prioredge.InsideGeoRegions);
					XORMerge(nexted.InsideGeoRegions, forksingles);

					foreach (object o in prioredge.EdgeGeoRegions)
					{
						if (nexted.EdgeGeoRegions.Contains(o)) 
						{
							if (prioredge.IsCWInside(curnode, o)) 
							{
								nexted.SetCCWInside(curnode, o);
							}
							else
							{
								nexted.SetCWInside(curnode, o);
							}
							if (forksingles.Contains(o))
							{
								nexted.FlipInside(o);
							}
						}
						else
						{
							bool flipped = false;
							foreach (RGraphEdge e in curnode.Edges)
							{
								if (e != nexted && e != prioredge && 
									e.EdgeGeoRegions.Contains(o) &&
									IsClockwiseEdge(prioredge, nexted, e, curnode))
								{
									flipped = !flipped;
								}							
							}
							if (prioredge.IsCWInside(curnode, o) ^ !flipped)
							{
								nexted.InsideGeoRegions.Add(o);
							}
							else
							{
								nexted.InsideGeoRegions.Remove(o);
							}
						}
					}
					foreach (object o in nexted.EdgeGeoRegions)
					{
						if (!prioredge.EdgeGeoRegions.Contains(o))
						{
							bool flipped = false;
							foreach (RGraphEdge e in curnode.Edges)
							{
								if (e != nexted && e != prioredge && 
									e.EdgeGeoRegions.Contains(o) &&
									IsClockwiseEdge(prioredge, nexted, e, curnode))
								{
									flipped = !flipped;
								}							
							}

							bool priorinside = prioredge.InsideGeoRegions.Contains(o);

							if (flipped ^ priorinside)
							{
								nexted.SetCWInside(curnode, o);
							}
							else
							{
								nexted.SetCCWInside(curnode, o);
							}
						}
						if (nexted.InsideGeoRegions.Contains(o))
							nexted.InsideGeoRegions.Remove(o);
					}
					nexted.Traced = true;

					foreach (RGraphEdge e in curnode.Edges)
					{
						if (!e.Traced) 
						{
							returnqueue.Enqueue(curnode);
						}
					}
					curnode = nexted.NextNode(curnode);
				}
				wtracenode = FindWestmostNodeIndex(_nodes);
			}
		}

		private static RGraphNode FindWestmostNodeIndex(SpatialIndex si)
		{
			RGraphNode retnode = null;
			float curwest = float.MaxValue;
			foreach(RGraphNode node in si.GetAll())
			{
				bool untraced = false;
				foreach (RGraphEdge e in node.Edges) 
				{
					if(!e.Traced)
						untraced = true;
				}
				if (untraced) 
				{
					if (node.NodePoint.X < curwest)
					{
						retnode = node;
						curwest = node.NodePoint.X;
					}
				}
			}
			
			return retnode;
		}

		private void SortNodesByAngle()
		{
			ArrayList edges = new ArrayList(_edges.GetAll());
			foreach (RGraphEdge e in edges)
				e.CalculateAngles();
			ArrayList nodes = new ArrayList(_nodes.GetAll());
			foreach(RGraphNode n in nodes)
			{
				foreach(RGraphEdge e in n.Edges)
				{
					e.SetAngleComparisonNode(n);
				}
				n.Edges.Sort();
			}
		}

		private void RemoveRedundantEdges()
		{
			ArrayList edges = new ArrayList(_edges.GetAll());
			foreach (RGraphEdge e in edges)
			{
				if (e.EdgeGeoRegions.Count == 0) 
				{
					e.n1.Edges.Remove(e);
					e.n2.Edges.Remove(e);
					_edges.Remove(e);
				}
			}
		}

		private void RemoveEmptyNodes()
		{
			ArrayList nodes = new ArrayList(_nodes.GetAll());
			foreach (RGraphNode n in nodes)
			{
				if (n.Edges.Count == 0) 
				{
					_nodes.Remove(n);
				}
			}
		}
		#endregion
		#region post calculation methods
		/// <summary>
		/// This takes a GEORegionData that was used to populate the RegionsGraph
		/// as "source," and a GEORegions passed as "intersected" and copies the
		/// source values from the source GEORegionData to the intersected
		/// GEORegions.  This method will only work if intersected is a GEORegions
		/// generated by a call to GenerateRegions.
		/// </summary>
		/// <param name="source">A GEORegionData that was used to populate
		/// this RegionsGraph.</param>
		/// <param name="intersected">A GEORegions that was returned from a call
		/// to GenerateRegions.</param>
		public GEORegionData GetSourceDataFor(GEORegionData source, GEORegions intersected)
		{
			if (_benchmark) 
				TimerStart();
			if (intersected.count() == 0) 
			{
				return null;
			}
			GEORegions interregs = intersected;
			GEORegionData sourcedata = source;
			
			if (interregs.count() == 0) 
				throw new Exception("RegionsGraph.GetSourceDataFor - Source GEORegions has no data");
			if (!(interregs.item(0) is RGraphGEORegion))
				throw new Exception("RegionsGraph.GetSourceDataFor - Source GEORegions not generated by RegionsGraph");

			GEORegionData intersecteddata = (GEORegionData)interregs.blankData();

			Hashtable points = new Hashtable();

			int scount = source.itemCount();
			for (int i = 0; i < scount; i++)
			{
				points.Add(((BasicGeometry)source.geometry).key(i), source[i]);
			}
			
			for (int i = 0; i < interregs.count(); i++)
			{
				RGraphGEORegion rgeo = (RGraphGEORegion)interregs.item(i);
				ArrayList sourceregs = rgeo.SourceGEORegions;
				double srckey = intersecteddata.NullValue;
				object intersectedval = null;
				foreach(GEORegion srcreg in sourceregs)
				{
					if (points.ContainsKey(srcreg))
					{
						srckey = (double)points[srcreg];
						if (sourcedata.classified)
							intersectedval = sourcedata.Categories[srckey];
					}
					intersecteddata.setItemForGEORegion(rgeo,srckey);
					if (intersectedval != null)
						intersecteddata.setCellObject(srckey, intersectedval);
					else if (intersecteddata.classified) 
						intersecteddata.setCellObject(srckey, "");
				}
			}

			if (_benchmark) 
				TimerEnd("RegionsGraph.GetSourceDataFor");

			return intersecteddata;
		}
		
		/// <summary>
		/// Called after all GEORegions have been added this method processes the
		/// graph such that letting GenerateRegions and GenerateUnion produce
		/// meaningful results.
		/// </summary>
		public void ProcessGraph()
		{
			if (_benchmark) 
				TimerStart();
			
			RemoveEmptyNodes();
			TraceInsidesNonRecursive();
			RemoveRedundantEdges();
			
			_unionpolys = new ArrayList();
			_intersectpolys = new ArrayList();
			
			ArrayList nodesleft = new ArrayList(_nodes.GetAll());                
			foreach (RGraphNode n in nodesleft)
			{
				RGraphPolyLine g = TraceFromNodeNonRecursive(n);
				while (g != null)
				{
					if (g.InsideRegions.Count == 0)
					{
						_unionpolys.Add(g);
					}
					else
					{
						_intersectpolys.Add(g);
					}
					if (Winding.WoundCW(g))
					{
						g.ToString();
					}
					g = TraceFromNodeNonRecursive(n);
				}
			}
			if (_benchmark) 
				TimerEnd("RegionsGraph.ProcessGraph");
		}
		
		/// <summary>
		/// Called after the graph is processed, this method will produce a
		/// GEORegions object containing one GEORegion.  That GEORegion will 
		/// have one Polygon.
		/// </summary>
		/// <returns></returns>
		public GEORegions GenerateUnion()
		{
			GEORegions georegions = new GEORegions();
			
			GEORegion unionreg = new GEORegion();
			foreach (RGraphPolyLine g in _unionpolys)
			{
				unionreg.add(RGraphStaticTools.RGraphPoly2Poly(Winding.RewindRGraph(g), _falseorigin));
			}
			georegions.add(unionreg);
			
			return georegions;
		}

		/// <summary>
		/// Called after the graph is processed, this method will produce a
		/// GEORegions object containing zero or more GEORegion objects with each
		/// GEORegion containing one polygon.
		/// </summary>
		/// <returns></returns>
		public GEORegions GenerateRegions()
		{
			if (_benchmark) 
				TimerStart();
			if (_intersectpolys == null)
				throw new Exception("RegionsGraph.GenerateRegions() - Graph must be processed first.");
			
			GEORegions georegions = new GEORegions();

			int curnum = 2500, curmark = 0;

			foreach (RGraphPolyLine g in _intersectpolys)
			{
				ArrayList georegslist = g.InsideRegions;
				
				bool foundit = false;
				int gsize = georegions.count();
				for (int i = 0; i < gsize; i++)
				{
					bool passed = true;
					RGraphGEORegion k = (RGraphGEORegion)georegions.item(i);
					if (k.SourceGEORegions.Count == georegslist.Count)
					{
						foreach (GEORegion srcreg in k.SourceGEORegions) 
						{
							passed = passed && georegslist.Contains(srcreg);
						}
						if (passed) 
						{
							foundit = true;
							
							k.add(RGraphStaticTools.RGraphPoly2Poly(g, _falseorigin));
							foreach (GEORegion bor in g.BorderRegions.Keys) 
							{
								if (!k.BoundaryRegionsBorderLengths.ContainsKey(bor)) 
								{
									k.BoundaryRegionsBorderLengths.Add(bor, 0.0);
								}
								double curbound = (double)k.BoundaryRegionsBorderLengths[bor];
								curbound = curbound + (double)g.BorderRegions[bor];
								k.BoundaryRegionsBorderLengths[bor] = curbound;
							}
							break;
						}
					}
				}
				if (!foundit)
				{
					RGraphGEORegion newreg = new RGraphGEORegion(RGraphStaticTools.RGraphPoly2Poly(g, _falseorigin));
					newreg.SourceGEORegions = georegslist;
					foreach (GEORegion bor in g.BorderRegions.Keys) 
					{
						if (!newreg.BoundaryRegionsBorderLengths.ContainsKey(bor)) 
						{
							newreg.BoundaryRegionsBorderLengths.Add(bor, 0.0);
						}
						double curbound = (double)newreg.BoundaryRegionsBorderLengths[bor];
						curbound = curbound + (double)g.BorderRegions[bor];
						newreg.BoundaryRegionsBorderLengths[bor] = curbound;
					}
					georegions.add(newreg);
				}

				curmark++;
				if ((curmark >= curnum) && ((double)curmark / (double)curnum == Math.Round((double)curmark / (double)curnum)))
				{
					Memory.ClearAllAvailableMemory();
				}
			}

			if (_benchmark) 
				TimerEnd("RegionsGraph.GenerateRegions");

			return georegions;
		}
		
		/// <summary>
		/// This function eliminates rgraph polygons that don't intersect all of 
		/// the GEORegionData objects in d.  This should eliminate instances where 
		/// an area is only the intersect of only two of d's GEORegionData 
		/// objects.  This occurs because a GEORegionData object with NaN 
		/// (NullValues) will include those areas as it doesn't test
		/// if values are not NaN.
		/// Example: You wish to perform the PI index of sites on levees with 
		/// oxbows.  If only the levees and oxbows are input, where the levees 
		/// overlap the oxbows overlap would be an RGraph polygon. As the sites 
		/// overlay not the overlap, but terrain is true.
		/// Another example:  We run the PI index for sites, levees, oxbows and 
		/// DEM classes of 4-13 and 99.  Oxbows have 99 for NullValue.  As we 
		/// proceed to PIIndex we ask what fraction of a levee near an oxbow near 
		/// a class 8 near a site?  That request will result in the true answer, 
		/// but only if we also specified classes 0-3,14-98 as levees, oxbows, and
		/// sites in addition to 4-13 as DEM classes.
		/// </summary>
		/// <param name="d"></param>
		public void FilterForTrueIntersects(GEORegionData[] d)
		{
			if (_benchmark) 
				TimerStart();

			ArrayList vals = new ArrayList();
			int gsize = d.GetLength(0);
			for (int i = 0; i < gsize; i++)
			{
				GEORegionData gd = d[i];
				Hashtable val = new Hashtable();
				int gsize2 = gd.regions.count();
				for (int j = 0; j < gsize2; j++)
				{
					if (!val.ContainsKey(gd.regions.item(j)))
						val.Add(gd.regions.item(j), null);
				}
				vals.Add(val);
			}
			
			foreach (RGraphPolyLine poly in new ArrayList(_intersectpolys))
			{
				ArrayList insides = poly.InsideRegions;
				foreach (Hashtable poss in vals)
				{
					bool contained = false;
					foreach (object o in insides)
					{
						if (poss.ContainsKey(o))
							contained = true;
					}
					if (!contained)
					{
						_intersectpolys.Remove(poly);
						break;
					}
				}
			}
			if (_benchmark) 
				TimerEnd("RegionsGraph.FilterForTrueIntersects");
		}
		
		/// <summary>
		/// This function eliminates rgraph polygons that intersect one or 
		/// more of the GEORegionData objects in d.  Applied last, after all
		/// of the intersects have been generated this can cleanup some polygons.
		/// 
		/// For example, given oxbows, levees and 4-13 as a DEM input, if a portion
		/// of a singular levee intersects all three inputs, that portion will be 
		/// included in the results.  If we only care about levees near 4-13 near
		/// oxbows and we only call FilterForTrueIntersects(leveegeodata, dem,
		/// oxbowgeodata), that portion of the singular levee will still be in our
		/// dataset weighted high because all three criteria are met.  A call to
		/// FilterOut(leveegeodata) after the call to FilterForTrueIntersects will
		/// eliminate that ambiguous result.
		/// </summary>
		/// <param name="d"></param>
		public void FilterOut(GEORegionData[] d)
		{
			if (_benchmark) 
				TimerStart();

			ArrayList vals = new ArrayList();
			int gsize = d.GetLength(0);
			for (int i = 0; i < gsize; i++)
			{
				GEORegionData gd = d[i];
				Hashtable val = new Hashtable();
				int gsize2 = gd.regions.count();
				for (int j = 0; j < gsize2; j++)
				{
					if (!val.ContainsKey(gd.regions.item(j)))
						val.Add(gd.regions.item(j), null);
				}
				vals.Add(val);
			}
			
			foreach (RGraphPolyLine poly in new ArrayList(_intersectpolys))
			{
				ArrayList insides = poly.InsideRegions;
				foreach (Hashtable poss in vals)
				{
					bool contained = false;
					foreach (object o in insides)
					{
						if (poss.ContainsKey(o))
							contained = true;
					}
					if (contained)
					{
						_intersectpolys.Remove(poly);
						break;
					}
				}
			}
			if (_benchmark) 
				TimerEnd("RegionsGraph.FilterOut");
		}

		private static RGraphPolyLine TraceFromNodeNonRecursive(RGraphNode startnode)
		{
			RGraphNode traceon = startnode;

			RGraphEdge curoutedge, preedge = null;
			foreach (RGraphEdge e in traceon.Edges)
			{
				if (!e.HasTracedFrom(e.NextNode(traceon))) 
				{
					preedge = e;
					break;
				}
			}
			if (preedge == null) 
			{
				return null;
			}

			RGraphPolyLine retpoly = null;
			while (true)
			{
				curoutedge = traceon.nextEdgeCW(preedge);
				if (curoutedge.HasTracedFrom(traceon)) 
				{
					return retpoly;
				}				
				if (retpoly == null) 
				{
					retpoly = new RGraphPolyLine();
					retpoly.add(traceon.NodePoint);
				}
				foreach (object geobj in curoutedge.EdgeGeoRegions)
				{
					if (curoutedge.IsCWInside(traceon, geobj))
					{
						if (!retpoly.InsideRegions.Contains(geobj)) 
						{
							retpoly.InsideRegions.Add(geobj);
						}
					}
					else
					{
						float distance = VectorTools.DistanceBetweenPoints(traceon.NodePoint, curoutedge.NextNode(traceon).NodePoint);
						if (retpoly.BorderRegions.ContainsKey(geobj)) 
						{
							double curbord = (double)retpoly.BorderRegions[geobj];
							curbord = curbord + (double)distance;
							retpoly.BorderRegions[geobj] = curbord;
						}
						else
						{
							retpoly.BorderRegions.Add(geobj, (double)distance);
						}
					}
				}
				foreach (GEORegion georeg in curoutedge.InsideGeoRegions)
				{
					if (!retpoly.InsideRegions.Contains(georeg)) 
						retpoly.InsideRegions.Add(georeg);
				}
				retpoly.add(curoutedge.NextNode(traceon).NodePoint);
				curoutedge.TraceFrom(traceon);
				traceon = curoutedge.NextNode(traceon);
				preedge = curoutedge;
			}
		}
		#endregion
		#region dump methods
		/// <summary>
		/// Dumps the current graph as an ASCII table for examination
		/// in a viewer like Excel.
		/// </summary>
		/// <param name="filepath"></param>
		public void DumpAsText(string filepath)
		{
			StreamWriter writer = new StreamWriter(filepath, false);
			DoDump(writer);
			writer.Close();
		}
		/// <summary>
		/// Dumps the current graph as an ASCII table to the console.
		/// </summary>
		public void DumpAsText()
		{
			DoDump(Console.Out);
		}
		private void DoDump(TextWriter sw)
		{

			sw.WriteLine();
			sw.WriteLine("RGraph ASCII Dump: " + _nodes.GetAll().Count + " Nodes, " + _edges.GetAll().Count + " Edges.");
			sw.WriteLine("(copy and paste into Excel)");
			sw.WriteLine();

			sw.WriteLine("ID\tE\tN\t#Edges\tEdge Angles ->");
			int curid = 0;
			foreach(RGraphNode n in _nodes.GetAll())
			{
				sw.Write(Convert.ToString(curid++) + "\t" + n.NodePoint.X + "\t" + n.NodePoint.Y + "\t" + n.Edges.Count + "Edge Angles");
				foreach (RGraphEdge e in n.Edges)
				{
					sw.Write("\t" + e.Angle(n));
				}
				sw.WriteLine();
			}
			
			sw.WriteLine();
			sw.WriteLine("Node 1\tNode 2");
		}
		/// <summary>
		/// Dumps the graph topology for examination with a GIS viewer,
		/// with each GEORegion clumped together.
		/// </summary>
		/// <param name="filepath"></param>
		public void DumpEdgesAsShapefile(string filepath)
		{
			DumpEdgesAsShapefile(filepath, new ArrayList());
		}
		
		/// <summary>
		/// Dumps the graph topology for examination with a GIS viewer,
		/// displaying the results of a source GEORegionData object passed in as
		/// sourcedata.  
		/// </summary>
		/// <param name="filepath"></param>
		/// <param name="sourcedata"></param>
		public void DumpEdgesAsShapefile(string filepath, GEORegionData sourcedata)
		{
			ArrayList temp = new ArrayList();
			temp.Add(sourcedata);
			DumpEdgesAsShapefile(filepath, temp);
		}
		
		/// <summary>
		/// Dumps the graph topology for examination with a GIS viewer,
		/// displaying the results of a several source GEORegionData object 
		/// passed in as an ArrayList of sourcedata.  
		/// </summary>
		/// <param name="filepath"></param>
		/// <param name="sourcedata"></param>
		public void DumpEdgesAsShapefile(string filepath, ArrayList sourcedata)
		{
			Arcs edges = new Arcs();
			foreach (RGraphEdge e in _edges.GetAll())
			{
				ArrayList coords = new ArrayList();
				coords.Add(new Coordinate(e.n1.NodePoint));
				coords.Add(new Coordinate(e.n2.NodePoint));
				GArc ga = new GArc(coords);
				ga.Edge = e;
				edges.add(ga);
			}
			Data[] data;
			if (sourcedata.Count > 0) 
			{
				data = new Data[2];
			}
			else
			{
				data = new Data[1];
			}
			data[0] = edges.blankData();
			data[0].name = "Edge_ID";
			int size = edges.count();
			if (sourcedata.Count > 0) 
			{
				data[1] = edges.blankData();
				data[1].name = "Source";
				double curnum = 0;
				for (int i = 0; i < size; i++)
				{
					GArc ga = (GArc)edges.item(i);
					string classification = "Edges: ";
					RGraphEdge e = ga.Edge;
					foreach (GEORegion reg in e.EdgeGeoRegions)
					{
						foreach (GEORegionData grd in sourcedata)
						{
							if (((BasicGeometry)grd.geometry).contains(reg))
							{
								double cval = grd.itemForGEORegion(reg);
								if (grd.classified)
									classification = classification + grd.Categories[cval].ToString();
								else
									classification = classification + cval.ToString();
                                classification = classification + "; ";
							}
						}
					}
					classification = classification + "Inside: ";
					foreach (GEORegion reg in e.InsideGeoRegions)
					{
						foreach (GEORegionData grd in sourcedata)
						{
							if (((BasicGeometry)grd.geometry).contains(reg))
							{
								double cval = grd.itemForGEORegion(reg);
								if (grd.classified)
									classification = classification + grd.Categories[cval].ToString();
								else
									classification = classification + cval.ToString();
                                classification = classification + "; ";
							}						
						}
					}
					
					if (classification.Length > 100) classification = classification.Substring(0, 100);
                    ((ArcData)data[0]).setItemForArc(ga, curnum);
					((ArcData)data[1]).setItemForArc(ga, curnum);
					data[1].setCellObject(curnum, classification);
					curnum = curnum + 1.0;
				}
			}
			else
			{
				double curnum = 0;
				for (int i = 0; i < size; i++)
				{
					((ArcData)data[0]).setItemForArc(edges.item(i), curnum++);
				}
			}
			ShapeFileIO shpfile = new ShapeFileIO(data, edges);
			shpfile.save(filepath);
		}

		/// <summary>
		/// Dumps the nodes comprising the graph to a shapefile for examination
		/// in a GIS viewer.
		/// </summary>
		/// <param name="filepath"></param>
		public void DumpNodesAsShapefile(string filepath)
		{
			Sites nodes = new Sites();
			foreach (RGraphNode n in _nodes.GetAll())
			{
				nodes.add(n.NodePoint);
			}
			Data[] data = new Data[1];
			data[0] = nodes.blankData();
			data[0].name = "NODE_ID";
			double curnum = 0;
			int size = nodes.count();
			for (int i = 0; i < size; i++)
			{
				((SiteData)data[0]).setItemForSite(nodes.item(i), curnum++);
			}
			ShapeFileIO shpfile = new ShapeFileIO(data, nodes);
			shpfile.save(filepath);
		}
		#endregion
	}	
}
