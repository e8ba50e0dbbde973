#region Using Directives

using System;
using System.Collections;
using System.IO;
using TIME.Core;
using TIME.DataTypes;
using TIME.DataAnalysis.VectorOperations.RGraph;
using TIME.DataTypes.Polygons;
using System.Collections.Generic;
using TIME.Management;

#endregion

namespace TIME.DataAnalysis.VectorOperations
{
	/// <summary>
	/// Functions for analyzing polygons and sets of polygons
	/// </summary>
	public class PolygonTools
	{
        public PolygonTools()
        {
            throw new Exception("PolygonTools - Attempt to create an instance of a static Class");
        }

        #region Shapefile File Operations
        /// <summary>
        /// Delete Shapefiles
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public static bool DeleteShapefile(string filename)
        {
            bool retval = false;

            if (File.Exists(filename))
            {
                FileInfo fi = new FileInfo(filename);

                string basename = fi.Name.Replace(fi.Extension, "");

                foreach (FileInfo fileToDelete in fi.Directory.GetFiles(basename + ".*"))
                {
                    if (string.Equals(Path.GetFileNameWithoutExtension(fileToDelete.Name), basename, StringComparison.OrdinalIgnoreCase))
                    {
                        fileToDelete.Delete();
                    }
                }
                return true;
            }
            return retval;
        }

        [Obsolete("Use RegionsGraph.Progress", true)]
        public static bool ShowProgress
        {
            get { return false; }
            set { }
        }

        /// <summary>
		/// Should the functions in this class output benchmark times
		/// </summary>
		public static bool Benchmark
		{
            get { return RegionsGraph.BenchmarkDefault; }
            set { RegionsGraph.BenchmarkDefault = value; }
		}
		#endregion

		#region Merge And Clean Functions

		private static Dictionary<string, int> findCombinations(Data data1, Data data2)
		{
			Dictionary<string, int> combList = new Dictionary<string, int>();

			int count = 0;

			for (int i = 0; i < data1.itemCount(); i++)
			{
				string key = getKey(data1, data2, i);

				if (!combList.ContainsKey(key))
				{
					combList.Add(key, count);
					count++;
				}
			}
			return combList;
		}

		private static string getKey(Data data1, Data data2, int index)
		{
			string value1 = string.Empty;
			string value2 = string.Empty;

			value1 = (string) data1.getObjectByIndex(index);
			value2 = (string) data2.getObjectByIndex(index);

			return (value2 + " : " + value1);
		}

		/// <summary>
		/// Find a rect bounding all region data, and set it as the rgraph extents
		/// </summary>
		/// <param name="sourceregions">regions to find extents of</param>
		/// <param name="rg">resultant rgraph</param>
		private static void SetExtents(GEORegionData[] sourceregions, RegionsGraph rg)
		{
			int size = sourceregions.GetLength(0);

			double north = double.MinValue;
			double south = double.MaxValue;
			double east = double.MinValue;
			double west = double.MaxValue;

			for (int i = 0; i < size; i++)
			{
				GEORegionData grData = sourceregions[i];
				GEORegions gr = grData.regions;

				if (gr.east > east) east = gr.east;
				if (gr.north > north) north = gr.north;
				if (gr.south < south) south = gr.south;
				if (gr.west < west) west = gr.west;
			}

			rg.SetInputExtents(north, east, south, west, sourceregions.GetLength(0));
		}

		/// <summary>
		/// Get Area of a polygon returned from Polygon Tools Functions
		/// </summary>
		/// <param name="region"></param>
		/// <returns></returns>
		public static double Area(GEORegion region)
		{
			if (!(region is RGraphGEORegion))
			{
				throw new Exception("PolygonTools.Area - this Function only works with geometry returned from other PolygonTools functions");
			}
			RGraphGEORegion geo = (RGraphGEORegion)region;
			int polys = geo.count();
			double totalArea = 0;
			for (int i = 0; i < polys; i++)
			{
				Polygon p = geo.item(i);
				PolyLine pl = p.item(0).polyLine;
				double a = p.area();
				if (Winding.WoundCW(pl))
				{
					totalArea += a;
				}
				else
				{
					totalArea -= a;
				}
			}
			return totalArea;
		}

		/// <summary>
		/// Remove regions from source
		/// </summary>
		/// <param name="source"></param>
		/// <param name="gr"></param>
		/// <returns></returns>
		public static GEORegionData[] RemoveRegions(GEORegionData[] source, GEORegion gr)
		{
			int lr = source.GetLength(0);
			if (lr == 0)
			{
				return null;
			}

			GEORegions newgrs = new GEORegions();

			GEORegions srcgrs = source[0].regions;
			for (int i = 0; i < srcgrs.count(); i++)
			{
				GEORegion xr = srcgrs.item(i);
				if (xr != gr)
				{
					newgrs.add(xr);
				}
			}

			GEORegionData[] grda = new GEORegionData[lr];

			for (int i = 0; i < lr; i++)
			{
				grda[i] = (GEORegionData)newgrs.blankData();
				for (int newi = 0; newi < newgrs.count(); newi++)
				{
					GEORegion xr = newgrs.item(newi);
					double val = source[i].itemForGEORegion(xr);
					grda[i].setItemForGEORegion(xr, val);
					if (source[i].classified)
					{
						object o = source[i].Categories[val];
						if (!grda[i].Categories.ContainsKey(val))
						{
							grda[i].Categories.Add(val, o);
						}
					}
				}
			}

			return grda;
		}

		public static GEORegionData[] RemoveRegions(GEORegionData[] source, ICollection gr)
		{
			int lr = source.GetLength(0);
			if (lr == 0)
			{
				return null;
			}

			GEORegions newgrs = new GEORegions();

			GEORegions srcgrs = source[0].regions;
			for (int i = 0; i < srcgrs.count(); i++)
			{
				GEORegion xr = srcgrs.item(i);
				bool found = false;
				foreach (GEORegion georegion in gr)
				{
					if (xr == georegion)
					{
						found = true;
					}
				}
				if (!found)
				{
					newgrs.add(xr);
				}
			}

			GEORegionData[] grda = new GEORegionData[lr];

			for (int i = 0; i < lr; i++)
			{
				grda[i] = (GEORegionData)newgrs.blankData();
				for (int newi = 0; newi < newgrs.count(); newi++)
				{
					GEORegion xr = newgrs.item(newi);
					double val = source[i].itemForGEORegion(xr);
					grda[i].setItemForGEORegion(xr, val);
					if (source[i].classified)
					{
						object o = source[i].Categories[val];
						if (!grda[i].Categories.ContainsKey(val))
						{
							grda[i].Categories.Add(val, o);
						}
					}
				}
			}

			return grda;
		}

		public static GEORegionData[] RemoveRegions(GEORegionData[] source, GEORegion[] gr)
		{
			int lr = source.GetLength(0);
			if (lr == 0)
			{
				return null;
			}

			GEORegions newgrs = new GEORegions();

			GEORegions srcgrs = source[0].regions;
			for (int i = 0; i < srcgrs.count(); i++)
			{
				GEORegion xr = srcgrs.item(i);
				bool found = false;
				for (int newi = 0; newi < gr.GetLength(0); newi++)
				{
					if (xr == gr[newi])
					{
						found = true;
					}
				}
				if (!found)
				{
					newgrs.add(xr);
				}
			}

			GEORegionData[] grda = new GEORegionData[lr];

			for (int i = 0; i < lr; i++)
			{
				grda[i] = (GEORegionData)newgrs.blankData();
				for (int newi = 0; newi < newgrs.count(); newi++)
				{
					GEORegion xr = newgrs.item(newi);

					double val = source[i].itemForGEORegion(xr);
					grda[i].setItemForGEORegion(xr, val);
					if (source[i].classified)
					{
						object o = source[i].Categories[val];
						if (!grda[i].Categories.ContainsKey(val))
						{
							grda[i].Categories.Add(val, o);
						}
					}
				}
			}

			return grda;
		}

		/// <summary>
		/// Total Perimeter of polygons in a region set
		/// </summary>
		/// <param name="r"></param>
		/// <returns></returns>
		public static double Perimeter(GEORegions r)
		{
			double total = 0;
			for (int i = 0; i < r.count(); i++)
			{
				GEORegion gr = r.item(i);
				for (int ii = 0; ii < gr.count(); ii++)
				{
					Polygon p = gr.item(ii);
					for (int iii = 0; iii < p.lineCount(); iii++)
					{
						PolyLine pl = p.item(iii).polyLine;
						for (int iiii = 0; iiii < pl.count() - 1; iiii++)
						{
							Coordinate a = pl.item(iiii);
							Coordinate b = pl.item(iiii + 1);
							total += VectorTools.DistanceBetweenCoordinates(a, b);
						}
					}
				}
			}
			return total;
		}

		/// <summary>
		/// Total Perimeter of polygons in a region
		/// </summary>
		/// <param name="gr"></param>
		/// <returns></returns>
		public static double Perimeter(GEORegion gr)
		{
			double total = 0;
			for (int ii = 0; ii < gr.count(); ii++)
			{
				Polygon p = gr.item(ii);
				for (int iii = 0; iii < p.lineCount(); iii++)
				{
					PolyLine pl = p.item(iii).polyLine;
					for (int iiii = 0; iiii < pl.count() - 1; iiii++)
					{
						Coordinate a = pl.item(iiii);
						Coordinate b = pl.item(iiii + 1);
						total += VectorTools.DistanceBetweenCoordinates(a, b);
					}
				}
			}
			return total;
		}

		/// <summary>
		/// Total Outer Perimeter of polygons in a region set
		/// </summary>
		/// <param name="r"></param>
		/// <returns></returns>
		public static double PerimeterOuter(GEORegions r)
		{
			double total = 0;
			for (int i = 0; i < r.count(); i++)
			{
				GEORegion gr = r.item(i);
				for (int ii = 0; ii < gr.count(); ii++)
				{
					Polygon p = gr.item(ii);
					for (int iii = 0; iii < p.lineCount(); iii++)
					{
						PolyLine pl = p.item(iii).polyLine;
						if (!(pl is RGraphPolyLine))
						{
							throw new Exception("PolygonTools.PerimeterOuter - Only works on geometry returned by PolygonTools functions");
						}
						if (Winding.WoundCW(pl))
						{
							for (int iiii = 0; iiii < pl.count() - 1; iiii++)
							{
								Coordinate a = pl.item(iiii);
								Coordinate b = pl.item(iiii + 1);
								total += VectorTools.DistanceBetweenCoordinates(a, b);
							}
						}
					}
				}
			}
			return total;
		}


		/// <summary>
		/// Total Outer Perimeter of polygons in a region
		/// </summary>
		/// <param name="gr"></param>
		/// <returns></returns>
		public static double PerimeterOuter(GEORegion gr)
		{
			double total = 0;
			for (int ii = 0; ii < gr.count(); ii++)
			{
				Polygon p = gr.item(ii);
				for (int iii = 0; iii < p.lineCount(); iii++)
				{
					PolyLine pl = p.item(iii).polyLine;

					if (!(pl is RGraphPolyLine))
					{
						throw new Exception("PolygonTools.PerimeterOuter - Only works on geometry returned by PolygonTools functions");
					}
					if (Winding.WoundCW(pl))
					{
						for (int iiii = 0; iiii < pl.count() - 1; iiii++)
						{
							Coordinate a = pl.item(iiii);
							Coordinate b = pl.item(iiii + 1);
							total += VectorTools.DistanceBetweenCoordinates(a, b);
						}
					}
				}
			}
			return total;
		}
		#endregion

		/// <summary>
		/// Applies a spatial average of <paramref name="averagedata"/> over <paramref name="boundsdata"/> using the supplied snap distance
		/// </summary>
		/// <param name="boundsdata"></param>
		/// <param name="averagedata"></param>
		/// <param name="snapdistance"></param>
		/// <returns>an apportionment of <paramref name="averagedata"/> over each region in <paramref name="boundsdata"/></returns>
		public static GEORegionData SpatialAverage(GEORegionData boundsdata, GEORegionData averagedata, double snapdistance)
		{
			return SpatialAverage(boundsdata, averagedata, snapdistance, true);
		}

		/// <summary>
		/// Applies a spatial average of <paramref name="averagedata"/> over <paramref name="boundsdata"/> using the supplied snap distance
		/// </summary>
		/// <param name="boundsdata"></param>
		/// <param name="averagedata"></param>
		/// <param name="snapdistance"></param>
		/// <param name="doclip"></param>
		/// <returns>an apportionment of <paramref name="averagedata"/> over each region in <paramref name="boundsdata"/></returns>
		public static GEORegionData SpatialAverage(GEORegionData boundsdata, GEORegionData averagedata, double snapdistance, bool doclip)
		{
			return SpatialAverage(boundsdata, averagedata, snapdistance, doclip, false);
		}

		/// <summary>
		/// Applies a spatial average of <paramref name="averagedata"/> over <paramref name="boundsdata"/> using the supplied snap distance
		/// </summary>
		/// <param name="boundsdata"></param>
		/// <param name="averagedata"></param>
		/// <param name="snapdistance"></param>
		/// <param name="doclip"></param>
		/// <param name="useclipaverage"></param>
		/// <returns>an apportionment of <paramref name="averagedata"/> over each region in <paramref name="boundsdata"/></returns>
		public static GEORegionData SpatialAverage(GEORegionData boundsdata, GEORegionData averagedata, double snapdistance, bool doclip, bool useclipaverage)
		{
			GEORegionData originalbounds = boundsdata;

			if (doclip)
			{
				boundsdata = PolygonTools.Clip(new GEORegionData[] { boundsdata }, new GEORegionData[] { averagedata }, snapdistance)[0];
			}
			else
			{
				boundsdata = PolygonTools.Clean(new GEORegionData[] { boundsdata }, snapdistance)[0];
			}

			GEORegionData[] alldata = new GEORegionData[2];
			alldata[0] = averagedata;
			alldata[1] = boundsdata;

			RegionsGraph rg = new RegionsGraph(snapdistance);
			SetExtents(alldata, rg);
			rg.AddRegions(boundsdata.regions);
			rg.AddRegions(averagedata.regions);
			rg.ProcessGraph();
			rg.FilterForTrueIntersects(alldata);
			GEORegions intersection = rg.GenerateRegions();

			GEORegionData d = rg.GetSourceDataFor(averagedata, intersection);

			GEORegionData globaliaverage = (GEORegionData) boundsdata.regions.blankData();
			globaliaverage.uniform(0);
			GEORegionData globalarea = (GEORegionData) boundsdata.regions.blankData();
			globalarea.uniform(0);
			GEORegionData globalareatoravg = (GEORegionData)boundsdata.regions.blankData();
			globalareatoravg.uniform(0);

			for (int i = intersection.count(), newi = 0; newi < i; newi++)
			{
				RGraphGEORegion r = (RGraphGEORegion)intersection.item(newi);
				double area = Area(r);
				double grdata = d.itemForGEORegion(r);
				foreach (GEORegion r2 in r.SourceGEORegions)
				{
					if (boundsdata.regions.contains(r2))
					{
						RGraphGEORegion g = (RGraphGEORegion)r2;
						double area2 = Area(g);

						int index = boundsdata.regions.indexOf(g);

						double fraction = (area / area2);

						double allocation = grdata*fraction;

						globaliaverage[index] += allocation;
						globalarea[index] += area;
						globalareatoravg[index] = area2;
					}
				}
			}
			if (useclipaverage)
			{
				for (int i = globaliaverage.itemCount(), newi = 0; newi < i; newi++)
				{
					if (globalarea[newi] != 0)
					{
						globaliaverage[newi] = globaliaverage[newi] * (globalareatoravg[newi] / globalarea[newi]);
					}
				}
			}

			if (!doclip)
			{
				GEORegionData newdata = (GEORegionData)originalbounds.regions.blankData();
				newdata.uniform(0);
				for (int i = globaliaverage.itemCount(), newi = 0; newi < i; newi++)
				{
					RGraphGEORegion gr = (RGraphGEORegion)globaliaverage.regions.item(newi);
					double data = globaliaverage[newi];

					if (gr.SourceGEORegions.Count > 0)
					{
						GEORegion input = (GEORegion)gr.SourceGEORegions[0];
						newdata.setItemForGEORegion(input, data);
					}
				}
				globaliaverage = newdata;
			}

			return globaliaverage;
		}

		/// <summary>
		/// Clip <paramref name="sourcedata"/> with <paramref name="clipdata"/> using a snap distance
		/// </summary>
		/// <param name="sourcedata"></param>
		/// <param name="clipdata"></param>
		/// <param name="snapdistance"></param>
		public static GEORegionData[] Clip(GEORegionData[] sourcedata, GEORegionData[] clipdata, double snapdistance)
		{
			GEORegionData unioned = Union(clipdata, snapdistance, 1);

			int lr = sourcedata.GetLength(0);

			GEORegionData[] newdata = new GEORegionData[lr + 1];

			for (int i = 0; i < lr; i++)
			{
				newdata[i] = sourcedata[i];
			}
			newdata[lr] = unioned;

			RegionsGraph rg = new RegionsGraph(snapdistance);

			SetExtents(newdata, rg);
			for (int i = newdata.GetLength(0), newi = 0; newi < i; newi++)
			{
				rg.AddRegions(newdata[newi].regions);
			}

			rg.ProcessGraph();
			rg.FilterForTrueIntersects(newdata);

			GEORegions trueclip = rg.GenerateRegions();

			GEORegionData[] clipdata2 = new GEORegionData[lr];
			for (int i = 0; i < lr; i++)
			{
				clipdata2[i] = rg.GetSourceDataFor(sourcedata[i], trueclip);
				clipdata2[i].name = sourcedata[i].name;
			}
			return clipdata2;
		}

		/// <summary>
		/// Dissolve exterior boundaries of regions that have the same value in <paramref name="sourceattribute"/>
		/// </summary>
		/// <param name="sourceattribute"></param>
		/// <param name="snapdistance"></param>
		/// <returns>A GEORegionData object with data specified by clean and merge by attribute</returns>
		public static GEORegionData MergeAndCleanByAttribute(GEORegionData sourceattribute, double snapdistance)
		{
			GEORegionData mergeddata = PolygonTools.MergeByAttribute(sourceattribute);

			RegionsGraph newrg = new RegionsGraph(snapdistance);
			GEORegionData[] mrda = new GEORegionData[] { mergeddata };
			SetExtents(mrda, newrg);
			mrda = PolygonTools.IntersectUnfiltered(mrda, snapdistance);

			return mrda[0];
		}

		/// <summary>
		/// Dissolve exterior boundaries of regions that have the same value in <paramref name="sourceattribute"/>
		/// </summary>
		/// <param name="sourceattribute"></param>
		/// <returns>A GEORegionData object with data specified by merge by attribute</returns>
		public static GEORegionData MergeByAttribute(GEORegionData sourceattribute)
		{
			GEORegions newGeo = new GEORegions();
			GEORegions oldGeo = (GEORegions) sourceattribute.geometry;
			int numGeo = oldGeo.count();

			Hashtable regionsToMerge = new Hashtable();

			for(int i=0; i<numGeo; i++)
			{
				GEORegion geoRegion  = oldGeo.item(i);
				double geoValue = sourceattribute[i];

				object classifiedValue = null;
				if (sourceattribute.Categories.ContainsKey(geoValue))
				{
					classifiedValue = sourceattribute.Categories[geoValue];
				}

				if (classifiedValue == null)
				{
					classifiedValue = geoValue;
				}

				GEORegion gr = null;
				if (regionsToMerge.ContainsKey(classifiedValue))
				{
					gr = (GEORegion)regionsToMerge[classifiedValue];
				}
				else
				{
					gr = new GEORegion();
					regionsToMerge.Add(classifiedValue, gr);
				}

				for(int n=geoRegion.count(), newN=0; newN < n; newN++)
				{
					gr.add(geoRegion.item(newN));
				}
			}

			foreach (object o in regionsToMerge.Keys)
			{
				newGeo.add((GEORegion)regionsToMerge[o]);
			}

			GEORegionData newData = (GEORegionData) newGeo.blankData();
			int n2 = 0;
			foreach (object o in regionsToMerge.Keys)
			{
				double val = n2;
				if (o is double)
				{
					val = (double) o;
				}

				newData[n2] = val;
				if (!(o is double))
				{
					newData.Categories.Add(val, o);
				}
				n2++;
			}
			return newData;
		}

		/// <summary>
		/// Dissolve exterior boundaries of regions that have the same value in <paramref name="sourcedata"/> as any other member of <paramref name="MergeList"/>
		/// </summary>
		/// <param name="sourcedata"></param>
		/// <param name="MergeList"></param>
		/// <param name="snapdistance"></param>
		/// <returns>A GEORegionData object with data specified by clean and merge by list</returns>
		public static GEORegionData MergeAndCleanByList(GEORegionData sourcedata, GEORegion[] MergeList, double snapdistance)
		{
			GEORegionData mergeddata = PolygonTools.MergeByList(sourcedata, MergeList);

			RegionsGraph newrg = new RegionsGraph(snapdistance);
			GEORegionData[] mrda = new GEORegionData[] { mergeddata };
			SetExtents(mrda, newrg);
			mrda = PolygonTools.IntersectUnfiltered(mrda, snapdistance);

			return mrda[0];
		}

		/// <summary>
		/// Dissolve exterior boundaries of regions that have the same value in <paramref name="sourcedata"/> as any other member of <paramref name="MergeList"/>
		/// </summary>
		/// <param name="sourcedata"></param>
		/// <param name="MergeList"></param>
		/// <returns>A GEORegionData object with data specified by clean and merge by list</returns>
		public static GEORegionData MergeByList(GEORegionData sourcedata, GEORegion[] MergeList)
		{
			GEORegions newGeo = new GEORegions();
			GEORegions oldGeo = (GEORegions)sourcedata.geometry;
			int numGeo = oldGeo.count();

			Hashtable regionsToMerge = new Hashtable();

			GEORegion dissolvedRegion = null;

			for (int i = 0; i < numGeo; i++)
			{
				GEORegion geoRegion = oldGeo.item(i);
				double geoValue = sourcedata[i];

				object classifiedValue = null;
				if (sourcedata.Categories.ContainsKey(geoValue))
				{
					classifiedValue = sourcedata.Categories[geoValue];
				}

				if (classifiedValue == null)
				{
					classifiedValue = geoValue;
				}

				GEORegion gr = null;

				bool isInMergeList = false;

				for (int n1 = MergeList.GetLength(0), n2 = 0; n2 < n1; n2++)
				{
					if (MergeList[n2] == geoRegion)
					{
						isInMergeList = true;
						break;
					}
				}

				if (isInMergeList)
				{
					if (dissolvedRegion == null)
					{
						dissolvedRegion = new GEORegion();
						regionsToMerge.Add(dissolvedRegion, classifiedValue);
					}
					gr = dissolvedRegion;
				}
				else
				{
					gr = new GEORegion();
					regionsToMerge.Add(gr, classifiedValue);
				}

				for (int n = geoRegion.count(), newN = 0; newN < n; newN++)
				{
					gr.add(geoRegion.item(newN));
				}
			}

			foreach (object o in regionsToMerge.Keys)
			{
				newGeo.add((GEORegion)o);
			}

			GEORegionData newData = (GEORegionData)newGeo.blankData();
			int n1b = 0;
			foreach (object k in regionsToMerge.Keys)
			{
				object o = regionsToMerge[k];
				double val = n1b;
				if (o is double)
				{
					val = (double)o;
				}
				else if (newData.Categories.ContainsValue(o))
				{
					val = newData.Categories.GetKey(o);
				}

				newData[n1b] = val;
				if (!(o is double) && !newData.Categories.ContainsKey(val))
				{
					newData.Categories.Add(val, o);
				}
				n1b++;
			}
			return newData;
		}

		/// <summary>
		/// Interescts each geometry in geoRegionData2 with the geometry in geoRegionData1.  Only GEORegions that have the same
		/// value in geoRegionData1 are intersected.  GEORegions with the same value in geoRegionData1 are merged before the intersect.
		/// </summary>
		/// <param name="geoRegionData1"></param>
		/// <param name="geoRegionData2"></param>
		/// <param name="snapDistance"></param>
		/// <returns>returns three GeoRegionData objects.  The first one, called merged, is the merged data record.
		/// The second object, called a, is a subset which contains the merged considered data corresponds to values
		/// in geoRegionData1.  The third object, called b, is corresponds to values in geoRegionData2</returns>
		public static GEORegionData[] MergeByRegion(GEORegionData geoRegionData1, GEORegionData geoRegionData2, double snapDistance)
		{
			GEORegionData uniformData = (GEORegionData) geoRegionData1.regions.blankData();
			uniformData.uniform(-1);

			// Get the region combinations from the two data layers
			Dictionary<string, int> combinations = findCombinations(geoRegionData1, geoRegionData2);
			
			// Fill in the data record that corresponds to the geometry of the first layer
			for(int i = 0; i < geoRegionData1.itemCount(); i++)
			{
				string key = getKey(geoRegionData1, geoRegionData2, i);
				if(combinations.ContainsKey(key))
				{
					uniformData.setObjectByIndex(i, Convert.ToDouble(combinations[key]));
				}
				else
				{
					uniformData.setObjectByIndex(i, -9999.0);
				}
			}

			// Merge the geometries that have the same data value (the same combination of data values from the two data records)
			GEORegionData mergedData = MergeAndCleanByAttribute(uniformData, snapDistance);
			mergedData.name = "Merged";

			// The merged geometry was arbitrarily chosen as the geometry for the subsets.  The data record corresponding to the values
			// within the first layer will now be created.
			GEORegionData a = (GEORegionData)mergedData.regions.blankData();
			a.name = geoRegionData1.name;
			a.Categories = geoRegionData1.Categories;

			// Create the data record corresponding to the values in the second layer
			GEORegionData b = (GEORegionData)mergedData.regions.blankData();
			b.name = geoRegionData2.name;
			b.Categories = geoRegionData2.Categories;

			GEORegions georegions = (GEORegions) mergedData.geometry;
			for(int i = 0; i < georegions.count(); i++)
			{
				GEORegion georegion = georegions.item(i);

				// Fill the data records
				foreach(KeyValuePair<string, int> comb in combinations)
				{
					if(comb.Value == (int)mergedData[i])
					{
						string[] splits = comb.Key.Split(":".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

						if(a.Categories.ContainsValue(splits[1].Trim()))
						{
							a.setItemForGEORegion(georegion, a.Categories.GetKey(splits[1].Trim()));
						}

						if (b.Categories.ContainsValue(splits[0].Trim()))
						{
							b.setItemForGEORegion(georegion, b.Categories.GetKey(splits[0].Trim()));
						}
					}
				}
			}

			return new GEORegionData[] { mergedData, a, b };
		}

		/// <summary>
		/// Union set of regions
		/// </summary>
		/// <param name="sourceregions"></param>
		/// <param name="snapdistance"></param>
		/// <param name="unionval"></param>
		/// <returns></returns>
		public static GEORegionData Union(GEORegionData[] sourceregions, double snapdistance, double unionval)
		{
			
			RegionsGraph rg = new RegionsGraph(snapdistance);
			SetExtents(sourceregions, rg);

			for (int i = sourceregions.GetLength(0), newi = 0; newi < i; newi++)
			{
				rg.AddRegions(sourceregions[newi].regions);
			}
			rg.ProcessGraph();
			GEORegions outputregions = rg.GenerateUnion();

			if (outputregions == null)
			{
				return null;
			}
			GEORegionData newdata = (GEORegionData)outputregions.blankData();
			newdata[0] = unionval;
			return newdata;
		}

		/// <summary>
		/// Remove sliver polygons by intersecting all polygons with a snap distance
		/// </summary>
		/// <param name="sourceregions"></param>
		/// <param name="snapdistance"></param>
		/// <returns>A GEORegionData object with data resulting of an intersect operation</returns>
		public static GEORegionData[] Clean(GEORegionData[] sourceregions, double snapdistance)
		{
			return PolygonTools.Intersect(sourceregions, snapdistance);
		}

		/// <summary>
		/// Subtract Regions from each other
		/// </summary>
		/// <param name="sourceregions"></param>
		/// <param name="subtractregions"></param>
		/// <param name="snapdistance"></param>
		/// <returns></returns>
		public static GEORegionData[] Subtract(GEORegionData[] sourceregions, GEORegionData[] subtractregions, double snapdistance)
		{
			RegionsGraph rg = new RegionsGraph(snapdistance);
			SetExtents(sourceregions, rg);

			int lr = sourceregions.GetLength(0);

			for (int i = 0; i < lr; i++)
			{
				rg.AddRegions(sourceregions[i].regions);
			}

			for (int i = subtractregions.GetLength(0), newi = 0; newi < i; newi++)
			{
				rg.AddRegions(subtractregions[newi].regions);
			}

			rg.ProcessGraph();
			rg.FilterOut(subtractregions);

			GEORegions newGeoregions = rg.GenerateRegions();

			GEORegionData[] newGeoregiondata = new GEORegionData[lr];
			for (int i = 0; i < lr; i++)
			{
				newGeoregiondata[i] = rg.GetSourceDataFor(sourceregions[i], newGeoregions);
				newGeoregiondata[i].name = sourceregions[i].name;
			}
			return newGeoregiondata;
		}

		/// <summary>
		/// Find intersection polygons between the set of maps
		/// </summary>
		/// <param name="sourceregions"></param>
		/// <param name="snapdistance"></param>
		/// <returns>A GEORegionData object with data resulting of an intersect operation</returns>
		public static GEORegionData[] Intersect(GEORegionData[] sourceregions, double snapdistance)
		{
			RegionsGraph rg = new RegionsGraph(snapdistance);
			SetExtents(sourceregions, rg);

			int lr = sourceregions.GetLength(0);
			for (int i = 0; i < lr; i++)
			{
				rg.AddRegions(sourceregions[i].regions);
			}
			rg.ProcessGraph();
			rg.FilterForTrueIntersects(sourceregions);

			TIME.Management.Memory.ClearAllAvailableMemory();
			GEORegions newGeoregions = rg.GenerateRegions();

			GEORegionData[] newGeoregiondata = new GEORegionData[lr];
			for (int i = 0; i < lr; i++)
			{
				newGeoregiondata[i] = rg.GetSourceDataFor(sourceregions[i], newGeoregions);
				newGeoregiondata[i].name = sourceregions[i].name;
			}
			return newGeoregiondata;
		}

		/// <summary>
		/// Find intersection polygons between the set of maps
		/// </summary>
		/// <param name="sourceregions"></param>
		/// <param name="snapdistance"></param>
		/// <returns>A GEORegionData object with data resulting of an intersect operation</returns>
		public static GEORegionData[] IntersectUnfiltered(GEORegionData[] sourceregions, double snapdistance)
		{
			RegionsGraph rg = new RegionsGraph(snapdistance);
			SetExtents(sourceregions, rg);

			int lr = sourceregions.GetLength(0);
			for (int i = 0; i < lr; i++)
			{
				rg.AddRegions(sourceregions[i].regions);
			}
			rg.ProcessGraph();
			
			GEORegions newGeoregions = rg.GenerateRegions();

			GEORegionData[] newGeoregiondata = new GEORegionData[lr];
			for (int i = 0; i < lr; i++)
			{
				newGeoregiondata[i] = rg.GetSourceDataFor(sourceregions[i], newGeoregions);
				newGeoregiondata[i].name = sourceregions[i].name;
			}
			return newGeoregiondata;
		}
		/// <summary>
		/// Find the border lengths shared by each region with its neighbouring regions
		/// </summary>
		public static Hashtable IdentifySharedBounds(GEORegions input)
		{
			RegionsGraph rg = new RegionsGraph(0);
			SetExtents(new GEORegionData[] { (GEORegionData)input.blankData() }, rg);
			rg.AddRegions(input);
			rg.ProcessGraph();
			GEORegions output = rg.GenerateRegions();

			bool invalid = false;
			Hashtable test = new Hashtable();

			for (int i = 0; i < output.count(); i++)
			{
				RGraphGEORegion gr = (RGraphGEORegion)output.item(i);
				if (gr.SourceGEORegions.Count != 1)
				{
					invalid = true;
					break;
				}
				Hashtable borders = gr.BoundaryRegionsBorderLengths;
				GEORegion newml = (GEORegion)gr.SourceGEORegions[0];
				test.Add(newml, borders);
			}
			if (invalid)
			{
				return null;
			}
			return test;
		}

        public static GEORegionData[] SplitRegions(GEORegionData[] d)
        {
            if (d.GetLength(0) == 0)
            {
                return null;
            }

            GEORegionData[] newdata = new GEORegionData[d.GetLength(0)];

            GEORegions newGeos = new GEORegions();
            for (int i = 0; i < d.GetLength(0); i++)
            {
                newdata[i] = (GEORegionData)newGeos.blankData();
            }

            GEORegions inGeos = (GEORegions)d[0].geometry;
            for (int i = 0; i < inGeos.count(); i++)
            {
                GEORegion ingr = inGeos.item(i);

                Hashtable testht = RGraphStaticTools.SortHoles(ingr);

                foreach (Polygon p in testht.Keys)
                {
                    GEORegion gr = new GEORegion();
                    gr.add(p);

                    ArrayList holes = (ArrayList)testht[p];
                    foreach (Polygon hole in holes)
                    {
                        gr.add(hole);
                    }

                    newGeos.add(gr);

                    for (int n = 0; n < d.GetLength(0); n++)
                    {
                        double val = d[n].itemForGEORegion(ingr);
                        newdata[n].setItemForGEORegion(gr, val);
                        if (d[n].classified)
                        {
                            object o = d[n].Categories[val];
                            if (!newdata[n].Categories.ContainsKey(val))
                            {
                                newdata[n].Categories.Add(val, o);
                            }
                        }
                    }
                }
            }
            return newdata;
        }
		#region Define GEORegions Operations

		public static void RemovePolygons(GEORegionData grdata, GEORegion[] selectedgr)
		{
			GEORegions testgr = grdata.regions;
			for (int i = 0; i < testgr.count(); i++)
			{
				GEORegion newgr = testgr.item(i);
				for (int ii = 0; ii < selectedgr.Length; ii++)
				{
					for (int iii = 0; iii < selectedgr[ii].count(); iii++)
					{
						Polygon p = selectedgr[ii].item(iii);
						if (newgr.polygonInRegion(p))
						{
							newgr.remove(p);
							iii--;
						}
					}
				}
			}
			testgr.notify();
		}

		/// <summary>
		/// Moves GEORegions <paramref name="selectedgr"/> to the GEORegion described by <paramref name="regionname"/>.  Will add a GEORegion to the
		/// <paramref name="grdata"/> if <paramref name="regionname"/> is not found
		/// </summary>
		/// <param name="grdata"></param>
		/// <param name="selectedgr"></param>
		/// <param name="regionname"></param>
		/// <returns></returns>
		public static double MovePolygons(GEORegionData grdata, GEORegion[] selectedgr, string regionname)
		{
			GEORegions testgr = grdata.regions;
			double grid = 0;
			List<Polygon> moved = new List<Polygon>();
			for (int i = 0; i < testgr.count(); i++)
			{
				GEORegion newgr = testgr.item(i);
				for (int ii = 0; ii < selectedgr.Length; ii++)
				{
					for (int iii = 0; iii < selectedgr[ii].count(); iii++)
					{
						Polygon p = selectedgr[ii].item(iii);
						if (newgr.polygonInRegion(p))
						{
							newgr.remove(p); iii--;
							moved.Add(p);
						}
					}
				}
			}
			foreach (Polygon mp in moved)
			{
				grid = AddPolygon(grdata, mp, regionname);
			}
			return grid;
		}

		/// <summary>
		/// Adds <paramref name="p"/> to an existing GEORegion described by <paramref name="datavalue"/> or to a new GEORegion if
		/// <paramref name="datavalue"/> doesn't exist
		/// </summary>
		/// <param name="grdata"></param>
		/// <param name="p"></param>
		/// <param name="datavalue"></param>
		/// <returns></returns>
		public static double AddPolygon(GEORegionData grdata, Polygon p, string datavalue)
		{
			GEORegions testgr = grdata.regions;
			double grid;
			if (grdata.classified)
			{
				if (grdata.Categories.ContainsValue(datavalue))
				{
					grid = grdata.Categories.GetKey(datavalue);
				}
				else
				{
					grid = grdata.CategoryCount + 1;
					grdata.Categories.Add(grid, datavalue);
				}

			}
			else
			{
				grid = Convert.ToDouble(datavalue);
			}
			AddPolygon(grdata, p, grid);
			return grid;
		}

		/// <summary>
		/// Adds <paramref name="p"/> to an existing GEORegion described by <paramref name="grval"/> or to a new GEORegion if
		/// <paramref name="grval"/> doesn't exist
		/// </summary>
		/// <param name="grdata"></param>
		/// <param name="p"></param>
		/// <param name="grval"></param>
		/// <returns></returns>
		public static void AddPolygon(GEORegionData grdata, Polygon p, double grval)
		{
			GEORegions testgr = grdata.regions;
			GEORegion gr = grdata.findRegionWithValue(grval);
			if (gr != null)
			{
				gr.add(p);
			}
			else
			{
				gr = new GEORegion(p);
				testgr.add(gr);
			}
			grdata[testgr.indexOf(gr)] = grval;
		}

		/// <summary>
		/// Adds a <paramref name="gr"/> to an existing GEORegion described by <paramref name="grval"/> or to a new GEORegion if
		/// <paramref name="grval"/> doesn't exist
		/// </summary>
		/// <param name="grdata"></param>
		/// <param name="gr"></param>
		/// <param name="grval"></param>
		/// <returns></returns>
		public static void AddRegion(GEORegionData grdata, GEORegion gr, double grval)
		{
			GEORegions testgr = grdata.regions;
			GEORegion gr2 = grdata.findRegionWithValue(grval);
			if (gr2 != null)
			{
				for (int i = 0; i < gr.count(); i++)
				{
					gr2.add(gr.item(i));
				}
				grdata[testgr.indexOf(gr2)] = grval;
			}
			else
			{
				testgr.add(gr);
				grdata[testgr.indexOf(gr)] = grval;
			}
		}

		/// <summary>
		/// Adds a <paramref name="gr"/> to an existing GEORegion described by <paramref name="datavalue"/> or to a new GEORegion if
		/// <paramref name="datavalue"/> doesn't exist
		/// </summary>
		/// <param name="grdata"></param>
		/// <param name="gr"></param>
		/// <param name="datavalue"></param>
		public static double AddRegion(GEORegionData grdata, GEORegion gr, string datavalue)
		{
			GEORegions testgr = grdata.regions;
			double grid;
			if (grdata.classified)
			{
				if (grdata.Categories.ContainsValue(datavalue))
				{
					grid = grdata.Categories.GetKey(datavalue);
				}
				else
				{
					grid = grdata.CategoryCount + 1;
					grdata.Categories.Add(grid, datavalue);
				}
			}
			else
			{
				grid = Convert.ToDouble(datavalue);
			}

			AddRegion(grdata, gr, grid);
			return grid;
		}
		#endregion
	}
}
