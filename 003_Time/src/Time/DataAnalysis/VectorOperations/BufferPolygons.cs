/*
 * Grows each polygon of the input regions outward by buffer and returns the union of the grown
 * shapes. For each polygon, the polyline of its first item is put in clockwise order. Every side
 * is then offset outward into a ParallelLine, and every vertex where the ring turns clockwise is
 * given a CircleSegment arc. runTimeStep chains these pieces in ring order, clipping each new
 * piece against the last one kept or, failing that, against earlier kept pieces, discarding the
 * pieces in between. BufferClosed checks whether the newest piece also meets an early listed piece
 * and limits how far back later clipping may cut, and CloseTheBuffer joins the last piece to the
 * first. The surviving pieces' points form one ring per polygon, and all rings are unioned and
 * cleaned by PolygonTools.
 */
using System;
using System.Collections.Generic;

using TIME.Core;
using TIME.Core.Metadata;
using TIME.DataTypes;
using TIME.DataTypes.Polygons;

namespace TIME.DataAnalysis.VectorOperations
{
    public class BufferPolygons : Model
    {
        [Input]
        public GEORegionData sourceData;

        /// <summary>
        /// Offset distance in the input's coordinate units, used both to shift each side and as the
        /// radius of each corner arc; with a clockwise ring a positive value moves the outline
        /// outward.
        /// </summary>
        [Parameter]
        public double buffer = 0.5;

        [Parameter]
		public int georegionIndex;

        [Output]
        public GEORegionData result;

        public BufferPolygons()
        {
        }

        public override void runTimeStep()
        {
            GEORegions georegions = (GEORegions)sourceData.geometry;
			
			// Collects one GEORegion per buffered polygon, so until the union at the end the
			// output is grouped by polygon, not by input region.
			GEORegions bufferedGeoregions = new GEORegions ();
			for (int geoRegIndex = 0; geoRegIndex < georegions.count (); geoRegIndex++)
			{
	            GEORegion georegion = georegions.item (geoRegIndex);
			
			    PolyLine bufferedPolyLine = null;
			
				// Buffer all polygons individually
	            for (int polyIndex = 0 ; polyIndex < georegion.count() ; polyIndex++)
	            {
	                Polygon polygon = georegion.item(polyIndex);
	
	                // read in a polyline
	                PolyLine polyline = polygon.item(0).polyLine;
	
	                // The side offsets use each side's left-hand normal, and walking a clockwise
	                // ring the interior lies on the right, so left is outside; rewinding
	                // counterclockwise rings keeps the offsets pointing outward.
	                if(Winding.WoundCCW(polyline))
	                {
	                    // Rewind to match the clockwise winding
	                    polyline = Winding.Rewind(polyline);
	                }
				
	                // The polyline is treated as closed with its last point repeating the first,
	                // so n points give n − 1 sides; a square stored as 5 points has 4 sides, side
	                // k running from point k to point k + 1.
	                int numberOfSides = polyline.count() - 1;
	                double[] theta    = new double[numberOfSides];
	                // concaveCorner[k] is true when ConcaveCorner reports no left turn at the
	                // vertex that starts side k, i.e. the ring turns clockwise there and the two
	                // sides' offsets leave a gap; only those vertices get an arc. theta[k] is side
	                // k's direction and parallelLine[k,0..1] its shifted end points.
	                bool[] concaveCorner = new bool[numberOfSides];
	                Coordinate[,] parallelLine = new Coordinate[numberOfSides,2];
	
	                for(int i = 0 ; i < numberOfSides ; i ++)
	                    for(int j = 0 ; j < 2 ; j++)
	                        parallelLine[i,j] = new Coordinate();
	
	                Coordinate difference = null;
	                double previousTheta = 0;
	                double currentTheta = 0;
	                
	                // Initial point of polyline
	                Coordinate previousPoint = polyline.item(0);
	
	                //----------------------------------------------------------
	                // Test to see if all points are different on the polygon
	                for (int i = 1; i < polyline.count (); i++)
	                {
	                    // previousPoint only moves on to a distinct point, so a repeated point is
	                    // skipped and the next side is measured from the last distinct point; the
	                    // skipped slot keeps its initial values.
	                    Coordinate currentPoint = polyline.item (i);
	                    // if points are different
	                    if ((previousPoint.E != currentPoint.E) || (previousPoint.N != currentPoint.N))
	                    {
	                        // define a new difference coordinate
	                        difference = new Coordinate ();
						
	                        // get theta, and save it 
	                        currentTheta = Theta (previousPoint, currentPoint);
	                        theta [i - 1] = currentTheta;
						
	                        // difference is buffer times the side's left normal: heading east (θ =
	                        // 0) gives E 0, N buffer, shifting the side north; heading north (θ =
	                        // π/2) gives E −buffer, N 0, shifting it west.
	                        difference.E = -buffer * Math.Sin (currentTheta);
	                        difference.N = buffer * Math.Cos (currentTheta);
						
	                        parallelLine [i - 1, 0] = previousPoint + difference;
	                        parallelLine [i - 1, 1] = currentPoint + difference;
						
	                        // test to see if the corner is concave
	                        if (i >= 2)
	                        {
	                            // for one side of the polygon, i should never be 1
	                            concaveCorner [i - 1] = !ConcaveCorner (currentTheta, previousTheta);
	                        }
	
	                        // save values for next iteration
	                        previousPoint = currentPoint;
	                        previousTheta = currentTheta;
	                    }
	                }
	
	                // test the last and first corner
	                concaveCorner[0] = !ConcaveCorner (theta [0],theta [numberOfSides - 1]);
	
	                // bufferSegments holds boxed CircleSegment and ParallelLine values in outline
	                // order. previousSegment is the newest piece and stays out of the list until
	                // the next piece has joined to it, because that join may still trim its end.
	                List<object> bufferSegments = new List<object> ();
	                object previousSegment = null;
	                object intersectLine = null;
	
	                CircleSegment circle;
	                ParallelLine line;
	                // bufferClosed becomes true once the newest piece joins back onto an earlier
	                // listed piece; joinWith is then the index just after that piece, and every
	                // backward search below stops at it so the closing part of the chain is never
	                // cut away.
	                bool bufferClosed = false;
	                int joinWith = 0;
	                
	                for(int index = 0 ;index < numberOfSides ;index++)
	                {
	                    // if there is a circle to draw
	                    if(concaveCorner[index])
	                    {
	                        // The arc sits at the vertex that starts side index and runs between
	                        // the previous side's direction and this side's; for index 0 the
	                        // previous side is the last one.
	                        currentTheta = theta[index] ;
	                
	                        if(index == 0)
	                        {
	                            previousTheta = theta[numberOfSides - 1];
	                        }
	                        else
	                        {
	                            previousTheta = theta[index - 1];
	                        }
	
	                        // Centred on the original vertex with radius buffer, the arc's ends
	                        // coincide with the end of the previous side's offset line and the
	                        // start of this side's.
	                        circle = new CircleSegment(index, polyline.item(index), buffer, currentTheta, previousTheta);
						
	                        // calculate intersections
	                        circle.JoinTo(ref previousSegment);
	
	                        // if circle segment has been added
	                        if(circle.Added)
	                        {
	                            // add previous segment before assigning new one
	                            if (previousSegment != null)
	        						{
	                                bufferSegments.Add(previousSegment);
	        						}
	
	                            // assign segment to previousSegment
	                            previousSegment = circle;
	
	                            if (!bufferClosed) bufferClosed = BufferClosed (bufferSegments, previousSegment, ref joinWith);
	                        }
	                        else
	                        {
	                            // The arc missed previousSegment, so listed pieces are tried from
	                            // the newest back to joinWith. At the first hit, everything from
	                            // that index on, plus the unlisted previousSegment, is discarded
	                            // and the trimmed hit re-appended. With an empty list or no hit
	                            // the arc is dropped.
	                            if(bufferSegments.Count > 0)
	                            {
	                                // the buffer has already been closed.. so try to join the segment
	                                // backwards now..
	                                for(int i = bufferSegments.Count -1; i >= joinWith; i -- )
	                                {
	                                    intersectLine = bufferSegments[i];
	                                    // JoinTo hands the trimmed piece back through
	                                    // intersectLine, so that value, not bufferSegments[i], is
	                                    // the one re-added.
	                                    circle.JoinTo(ref intersectLine);
	
	                                    if(circle.Added)
	                                    {
	                                        // remove everything before... but what if that segment
	                                        // holds up the buffer from closing?
	                                        //    >> remove it, then remove the segment as well,
	                                        //       and then close the buffer, to preserve calculation time
	
	                                        // ~~~~object removal~~~
	                                        bufferSegments.RemoveRange(i, bufferSegments.Count - i);
	                                        // Add line to buffer
	                                        bufferSegments.Add(intersectLine);
	                                        previousSegment = circle;
	
	                                        // Once closed, BufferClosed is not run again, so
	                                        // joinWith keeps its first value.
	                                        if(bufferClosed) break;
	
	                                        bufferClosed = BufferClosed (bufferSegments, previousSegment, ref joinWith);
	                                        break;
	                                    }
	                                }
	                            }
	                        }
	                    }

	                    {
	                        // Every side gets its offset line whether or not an arc went before
	                        // it; the joining below follows the same steps as the arc branch.
	                        line = new ParallelLine(index,parallelLine[index,0],parallelLine[index,1]);
	
	                        // calculate the intersection of the line with the previous segment
	                        line.JoinTo(ref previousSegment) ;
	                        if(line.Added)
	                        {
	                            if(previousSegment != null)
	                            {
	                                bufferSegments.Add(previousSegment);
	                            }
	
	                            previousSegment = line;
	
	                            if (!bufferClosed) bufferClosed = BufferClosed (bufferSegments, previousSegment, ref joinWith);
	                        }
	                        else
	                        {
	                            if(bufferSegments.Count > 0)
	                            {
	                                // test backwards
	                                for(int i = bufferSegments.Count - 1 ; i >= joinWith ; i --)
	                                {
	                                    intersectLine = bufferSegments[i];
	                                    line.JoinTo(ref intersectLine);
	
	                                    if(line.Added)
	                                    {
	                                        // remove everything before... but what if that segment
	                                        // holds up the buffer from closing?
	                                        //    -> remove it, then remove the segment as well,
	                                        //       and then close the buffer, to preserve calculation time
	
	                                        // ~~~~object removal~~~
	                                        bufferSegments.RemoveRange(i, bufferSegments.Count - i);
	                                        // Add line to buffer
	                                        bufferSegments.Add(intersectLine);
	                                        previousSegment = line; // leave a copy for when segments close.
	
	                                        if(bufferClosed) break;
	                                        
	                                        bufferClosed = BufferClosed (bufferSegments,previousSegment, ref joinWith) ;
	                                        
	                                        break;
	                                    }
	                                }
	                            }
	                        }
	                    }
	                }
	                // close the buffer, if it has not been closed and there is more than
	                // just one feature in the list.
	                CloseTheBuffer(ref bufferSegments,previousSegment);
	
	                // After CloseTheBuffer the list holds the whole outline, and each piece's
	                // sampled points are appended in list order to make one ring.
	                bufferedPolyLine = new PolyLine();
	
	                foreach(object segment in bufferSegments)
	                {
	                    System.Type segmentType = segment.GetType();
	                    // The piece kind comes from the text after the last dot of the type's full
	                    // name, e.g. TIME.DataAnalysis.VectorOperations.CircleSegment gives
	                    // CircleSegment; any other type adds no points.
	                    string type = segmentType.FullName.Substring(segmentType.FullName.LastIndexOf(".") + 1);
	
	                    if(type == "CircleSegment")
	                    {
	                        CircleSegment circleSegment = (CircleSegment)segment;
	
	                        foreach(Coordinate coord in circleSegment.coordinates)
	                        {
	                            bufferedPolyLine.add(coord);
	                        }
	                        continue;
	                    }
	                    if(type == "ParallelLine")
	                    {
	                        ParallelLine parallelLineSegment = (ParallelLine)segment;
						
	                        foreach(Coordinate coord in parallelLineSegment.coordinates)
	                        {
	                            bufferedPolyLine.add(coord);
	                        }
	                        continue;
	                    }
	                    
	                }
	
	                // A polygon whose pieces gave no points is reported on the console and
	                // skipped, and the loop goes on to the next polygon.
	                if(bufferedPolyLine.count() == 0)
	                {
	                    Console.WriteLine("Failed with generating buffer.");
	                    continue;
	                }
					bufferedGeoregions.add (new GEORegion(new Polygon(bufferedPolyLine)));
	            }
			}
			{
				// All buffered rings go to PolygonTools.Union as one GEORegionData so overlapping
				// buffers of neighbouring polygons merge; the union is then passed through
				// MergeAndCleanByAttribute.
				GEORegionData[] geoRegionDataArray = new GEORegionData[1];
				geoRegionDataArray[0] = new GEORegionData(bufferedGeoregions);
            	result = geoRegionDataArray[0];
				//Union the buffer
            	result = PolygonTools.Union(geoRegionDataArray, 0.01, 1);
				result = PolygonTools.MergeAndCleanByAttribute(result, 0.01);
            }
        }

	    /// <summary>
	    /// Returns true when theta is reached from previousTheta by a counterclockwise turn of 0 to
	    /// π inclusive (a left turn or straight on), after both are brought into [0, 2π). Example:
	    /// previous 3π/2 (south), theta 0 (east) takes the second branch with 0 ≤ 3π/2 − π, so
	    /// true; previous 0, theta 3π/2 gives false, a right turn.
	    /// </summary>
	    public bool ConcaveCorner(double theta, double previousTheta)
	    {
	        if(theta < 0)
	            theta += (Math.PI * 2);
	        if(previousTheta < 0)
	            previousTheta += (Math.PI * 2);
	
	        if(previousTheta <= Math.PI && previousTheta >= 0)
	        {
	            if(theta >= previousTheta && theta <= (previousTheta + Math.PI))
	                return true;
	            else
	                return false;
	        }
	        else if (previousTheta > Math.PI && previousTheta <= (2 * Math.PI))
	        {
	            if((theta >= previousTheta && theta <= (Math.PI * 2))
	                || (theta >= 0 && theta <= (previousTheta - Math.PI)))
	                return true;
	            else
	                return false;
	        }
	        else
	            return true;
	        
	    }

        /// <summary>
        /// Tries the newest piece, with ReverseJoinTo, against listed pieces from index 0 to Count
        /// − 2, skipping the last one because the newest piece has just joined to it. The first hit
        /// sets JoinWith to its index plus one and returns true; an empty list or null lastSegment
        /// returns false.
        /// </summary>
        private bool BufferClosed(List<object> segments, object lastSegment, ref int JoinWith)
        {
            bool returnValue = false ;
            
            object workingSegment = null;

            if(segments.Count > 0 && lastSegment != null)
            {
                System.Type lastSegmentType = lastSegment.GetType() ;
                string lastType = lastSegmentType.FullName.Substring(lastSegmentType.FullName.LastIndexOf(".") + 1) ;

                if(lastType == "CircleSegment")
                {
                    CircleSegment circleSegment = (CircleSegment)lastSegment;
                    
                    for(int i = 0; i < segments.Count -1 ; i ++ )
                    {
                        workingSegment = segments[i] ;

                        circleSegment.ReverseJoinTo(ref workingSegment);
                        if(circleSegment.Added && (circleSegment.Count > 0))
                        {
                            returnValue = true ;
                            JoinWith = i + 1;
                            break;
                        }
                    }
                    return returnValue;
                }

                if(lastType == "ParallelLine")
                {
                    ParallelLine parallelLine = (ParallelLine)lastSegment;
                    
                    for (int i = 0 ; i < segments.Count -1 ; i ++)
                    {
                        workingSegment = segments[i] ;
                        parallelLine.ReverseJoinTo(ref workingSegment) ;
                        if(parallelLine.Added)
                        {
                            returnValue = true;
                            JoinWith = i + 1;
                            break;
                        }
                    }
                    return returnValue;
                }
                return returnValue;
            }
            return returnValue;
        }

        /// <summary>
        /// Joins the first listed piece after lastSegment, the unlisted newest piece, so the ring
        /// closes. Requires a non-empty list, since segments[0] on an empty list throws.
        /// </summary>
        private void CloseTheBuffer(ref List<object> segments, object lastSegment)
        {
            object previousSegment = null;
            object workingSegment = null;

            workingSegment = segments[0];

            System.Type segmentType = workingSegment.GetType();

            if(segmentType.FullName.Substring(segmentType.FullName.LastIndexOf(".") + 1) == "CircleSegment")
            {
                CircleSegment circleSegment = (CircleSegment)workingSegment;

                // On success the trimmed lastSegment is appended and the updated first piece
                // written back at index 0, since the cast produced a copy; with a null lastSegment
                // the join only rebuilds the first piece and the list stays as it is.
                circleSegment.JoinTo(ref lastSegment);

                if(circleSegment.Added)
                {
                    if(lastSegment != null)
                    {
                        segments.Add(lastSegment);
                        segments[0] = circleSegment;
                    }
                }
                else
                {
                    // Otherwise listed pieces from the end down to index 2 are tried; at a hit the
                    // tail from that index and lastSegment are dropped and the trimmed hit
                    // appended.
                    for(int i = segments.Count -1; i > 1;i--)
                    {
                        previousSegment = segments[i];
                        circleSegment.JoinTo(ref previousSegment);

                        if(circleSegment.Added)
                        {
                            segments.RemoveRange(i,(segments.Count - i));
                            segments.Add(previousSegment);
                            segments[0] = circleSegment;
                            break;
                        }
                    }
                    
                    // With no join at all the first piece is dropped and the next one becomes the
                    // head; the recursion stops on a join or an empty list.
                    if(!circleSegment.Added)
                    {
                        // remove the first segment, and call the method again
                        segments.RemoveAt(0);
                        if(segments.Count > 0)
                            CloseTheBuffer(ref segments,lastSegment);
                    }
                }
                return;
            }

            if(segmentType.FullName.Substring(segmentType.FullName.LastIndexOf(".") + 1) == "ParallelLine")
            {
                ParallelLine parallelLineSegment = (ParallelLine)workingSegment;

                parallelLineSegment.JoinTo(ref lastSegment) ;

                if(parallelLineSegment.Added)
                {
                    if(lastSegment != null)
                    {
                        segments.Add(lastSegment) ;
                        segments[0] = parallelLineSegment;
                    }
                }
                else
                {
                    for(int i = segments.Count - 1; i > 1; i --)
                    {
                        previousSegment = segments[i];
                        parallelLineSegment.JoinTo(ref previousSegment);

                        if(parallelLineSegment.Added)
                        {
                            segments.RemoveRange(i, (segments.Count - i));
                            segments.Add(previousSegment);
                            segments[0] = parallelLineSegment;
                            break;
                        }
                    }

                    if(!parallelLineSegment.Added)
                    {
                        //remove the segment and call the Method again
                        segments.RemoveAt(0);
                        if(segments.Count > 0)
                            CloseTheBuffer(ref segments,lastSegment);
                    }
                }
            }
        }

	    /// <summary>
	    /// Direction of travel from previousPoint to currentPoint in radians, counterclockwise from
	    /// east. Vertical moves give π/2 (north, or equal points) or 3π/2; otherwise Atan gives
	    /// (−π/2, π/2) and westward moves add π, so (0,0)→(−1,−1) gives 5π/4 while (0,0)→(1,−1)
	    /// stays at −π/4.
	    /// </summary>
	    public double Theta(Coordinate previousPoint, Coordinate currentPoint)
	    {
	        double x0 = previousPoint.E;
	        double y0 = previousPoint.N;
		
	        double x1 = currentPoint.E;
	        double y1 = currentPoint.N;
		
	        double currentTheta;
		
			// Infinite gradient
	        if(x0 == x1)
	        {
	            if(y1 >= y0)
	            {
	                currentTheta = Math.PI * 0.5;
	            }
	            else
	            {
	                currentTheta = Math.PI * 1.5;
	            }
	        }
	        else
	        {
	            currentTheta = Math.Atan((y1-y0)/(x1-x0));

	            // Different quadrants
	            if(x1 < x0)
				{
	                currentTheta += Math.PI;
				}
			}
	
	        return currentTheta;
	    }

    }
}
