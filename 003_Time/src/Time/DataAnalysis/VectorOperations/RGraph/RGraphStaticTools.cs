/*
 * Groups a region's polygons into each outer polygon and the polygons directly inside it, moves
 * coordinates to and from a false origin, and works out line gradients. PolyAreaComparer orders
 * polygons largest area first for that grouping. The helpers share no state.
 */
using System;
using System.Drawing;
using System.Collections;
using TIME.DataTypes.Polygons;
using TIME.DataTypes;

namespace TIME.DataAnalysis.VectorOperations.RGraph
{
	public class RGraphStaticTools
	{
		public static DateTime totaltime;
		public RGraphStaticTools(){}

		static public Hashtable SortHoles(GEORegion gr)
		{
			Hashtable solution = new Hashtable();

			ArrayList holes = new ArrayList();
			for (int i = 0; i < gr.count(); i++)
			{
				holes.Add(gr.item(i));
			}
			// Largest first, so each polygon is taken as an outer one before any smaller polygon
			// that it might contain.
			holes.Sort(new PolyAreaComparer());
			while (holes.Count>0)
			{
				Polygon OutsidePoly=(Polygon)holes[0];
				holes.RemoveAt(0);
				ArrayList Insides=new ArrayList();
				foreach(Polygon nextpoly in holes)
				{
					// A polygon that is inside a polygon already taken for this outer one is left
					// out; it stays in holes and becomes an outer key itself on a later pass.
					if(isinside(OutsidePoly,nextpoly))
					{	
						bool add=true;
						foreach (Polygon nextinside in  Insides)
						{
							if(isinside(nextinside, nextpoly)) 
							{
								add=false;
								break;
							}
						}
						if(add){Insides.Add(nextpoly);}
					}
				}
				foreach(Polygon nextinside in Insides)
				{
					holes.Remove(nextinside);
				}
				// Each polygon becomes a key once, either with a list of its direct insides or
				// with an empty list.
				solution.Add(OutsidePoly,Insides);
			}
			
			return solution;
		}

		private static bool isinside(Polygon Outer, Polygon Inner)
		{
			// The first vertex for which pointInPoly fails gives false, and the first for which
			// pointOnTheLine fails gives true; if every vertex passes both, the result is true.
			for(int i=0;i<Inner.lineCount();i++)
			{
				PolyLine p = Inner.item(i).polyLine;
				for(int j=0;j<p.count();j++)
				{
					Coordinate c=p.item(j);
					if(!Outer.pointInPoly(c)) {return false;}
					if(!Outer.pointOnTheLine(c)) {return true;}
				}
			}
			return true;
		}

		/// <summary>
		/// The arguments come as both x values and then both y values; (0,2,0,4) gives 2, and a
		/// vertical line (equal x) gives NaN.
		/// </summary>
		public static float gradient(float x0,float x1,float y0,float y1)
		{
			if(x1-x0!=0)
				return (y1-y0)/(x1-x0);
			else
				return float.NaN;
			
		}

		public static PointF[] Polygon2Points(Polygon p,Coordinate FalseOrigin)
		{
			// One extra slot repeats the first point; the subtraction is done in double before the
			// cast to float.
			PointF[] output=new PointF[p.pointCount+1];
			for(int i=0;i<p.pointCount;i++)
			{
				Coordinate c=p.point(i);
				Coordinate c2=new Coordinate(c.E-FalseOrigin.E,c.N-FalseOrigin.N);
				output[i].X=(float)c2.E;
				output[i].Y=(float)c2.N;
			}
			output[p.pointCount]=output[0]; // add an extra point to easily close the face
			return output;
		}

		public static Polygon RGraphPoly2Poly(RGraphPolyLine p,Coordinate FalseOrigin)
		{
			PolyLine outpl=new PolyLine();

			for(int i=0;i<p.count();i++)
			{
				Coordinate c=p.item(i);
				// Adds the false origin back, undoing the shift made in Polygon2Points.
				outpl.add(new Coordinate(c.E+FalseOrigin.E,c.N+FalseOrigin.N));
			}

			return new Polygon(outpl);
		}

	}

	public class PolyAreaComparer : IComparer
	{
		public PolyAreaComparer(){}

		#region IComparer Members

		public int Compare(object x, object y)
		{
			Polygon A=(Polygon)x;
			Polygon B=(Polygon)y;

			double AArea=A.area();
			double BArea=B.area();
			// This is the biggest first
			if(AArea < BArea) return 1;
			if(AArea > BArea) return -1;
			return 0;
		}

		#endregion
	}
}
