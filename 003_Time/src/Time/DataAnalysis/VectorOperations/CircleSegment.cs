/*
 * Builds and clips the rounded corner pieces of a polygon buffer: an arc of radius _radius around
 * a vertex, sampled at one point per degree. Angles are kept as side directions, not polar
 * positions. Parameter t is the point centre + r(−sin t, cos t), the left-hand offset of a side
 * heading t, so its polar angle around the centre is t + π/2. JoinTo clips the arc's start where
 * it meets the piece before it and trims that piece's end. ReverseJoinTo clips the arc's end and
 * trims the start of the piece it closes onto. Both hand the trimmed neighbour back through the
 * ref argument and report success in Added. Because this is a struct, a cast from object yields a
 * copy, so changed angles reach a caller only through that ref assignment, while the coordinate
 * List is one object shared by every copy.
 */
using System;
using System.Collections.Generic;
using TIME.DataTypes;

namespace TIME.DataAnalysis.VectorOperations
{
    public struct CircleSegment
    {
        /// <summary>
        /// Sampled arc points ordered from the start end (_previousTheta or an intersection) toward
        /// the end (_theta); each join discards the old list and starts a new one.
        /// </summary>
        private List<Coordinate> _coordinates ;
        private Coordinate _centre;
        private double _radius;
        /// <summary>
        /// _theta is the direction of the side after the vertex and marks the arc's end;
        /// _previousTheta, the direction of the side before it, marks the start. Joins move one of
        /// them to an intersection.
        /// </summary>
        private double _theta;
        private double _previousTheta;
        private int _vertexNo;
        /// <summary>
        /// Outcome of the most recent JoinTo or ReverseJoinTo.
        /// </summary>
        private bool _added;
        
        public Coordinate[] coordinates
        {
            // Returns a new array, so changing it leaves the segment's points untouched.
            get {return _coordinates.ToArray() ;}
        }

        public Coordinate Last
        {
            // Throws when the arc has no points, as List indexing does.
            get {return _coordinates[_coordinates.Count - 1];}
        }

        public void RemoveLastPoint ()
        {
            // Acts on the shared list, so the removal also shows in every copy, including a boxed
            // one held by the caller.
            _coordinates.RemoveAt(_coordinates.Count -1) ;
        }

        public Coordinate First
        {
            get{return _coordinates[0];}
        }

        public void RemoveFirstPoint()
        {
            _coordinates.RemoveAt(0) ;
        }

        public void Add(Coordinate c)
        {
            _coordinates.Add(c);
        }

        public void Insert(Coordinate c)
        {
            _coordinates.Insert(0,c);
        }

        public int Count
        {
            get { return _coordinates.Count ; }
        }

        public Coordinate Centre
        {
            get{return _centre;}
            set{_centre = value;}
        }

        public double Radius
        {
            get{return _radius;}
            set{_radius = value;}
        }

        public double Theta
        {
            get{return _theta;}
            set{_theta = value;}
        }

        public double PreviousTheta
        {
            get{return _previousTheta;}
            set{_previousTheta = value;}
        }

        public int VertexNo
        {
            get{return _vertexNo;}
            set{_vertexNo = value;}
        }

        public bool Added
        {
            get {return _added ;}
            set {_added = value;}
        }

        /// <summary>
        /// Starts with no points and Added false; a join must run before coordinates has content.
        /// </summary>
        public CircleSegment(int vertexNo, Coordinate c, double r, double theta, double previousTheta)
        {
            _vertexNo = vertexNo;
            _centre = c;
            _radius = r;
            
            _theta = theta;
            _previousTheta = previousTheta;
            
            _coordinates = new List<Coordinate>();
            _added = false ;
        }
        
        public void JoinTo(ref object lastSegment)
        {
            // Starting from a cleared state means any path that does not finish a join leaves
            // Added false and no points; lastSegment is reassigned only on success.
            _added = false;
            _coordinates = new List<Coordinate>();

            if(lastSegment != null)
            {
                Coordinate intersection = new Coordinate();

                System.Type lastSegmentType = lastSegment.GetType();
                string type = lastSegmentType.FullName.Substring(lastSegmentType.FullName.LastIndexOf(".") + 1);
                
                if (type == "CircleSegment")
                {
                    // The previous arc's tail is popped while its last point lies strictly inside
                    // this circle; the popped points leave the shared list at once.
                    CircleSegment arc = (CircleSegment)lastSegment;

                    // if the two arcs intersect
                    if(Arc_Arc_Intersection(ref intersection, arc.Centre, arc.Theta, arc.PreviousTheta))
                    {
                        // Remove points outside of arc
                        while(arc.Count > 0 && 
                            _centre.distanceTo( arc.Last ) < _radius)
						{
                            arc.RemoveLastPoint();
						}

                        // remove points outside of arc. until the intersection
                        if(arc.Count > 0)
                        {
                            // This arc now starts at the intersection instead of at
                            // _previousTheta.
                            _added = circleSegment(intersection);
                            if(_added)
                            {
                                // The previous arc now ends at the intersection: its polar angle
                                // minus π/2 turns it back into a direction parameter, the same
                                // convention as _theta.
                                arc.Theta = GetTheta(arc.Centre, intersection) - Math.PI * 0.5;
                                lastSegment = arc;
                                _previousTheta = GetTheta(_centre, intersection) - Math.PI * 0.5;
                                return;
                            }
                        }
                    }
                }
				else if (type == "ParallelLine")
                {
                    ParallelLine line = (ParallelLine) lastSegment;
                    
                    //if it's a neighbour the line can't join
                    if(line.VertexNo == _vertexNo - 1)
					{
                        // runTimeStep builds both pieces with the side index, so a line one index
                        // below is the offset of the side ending at this vertex. Its end is centre
                        // + r(−sin p, cos p) with p = previousTheta, exactly this arc's start, so
                        // the full arc is drawn without searching for a crossing.
                        _added = circleSegment(null);
                        return;
					}
					
	                 // Otherwise the line's crossing with this arc, if any, becomes the join
	                 // point.
	                 if(Line_Arc_Intersection(ref intersection, line.Start, line.End))
	                 {
	                     _added = circleSegment(intersection);
						
	                     if(_added)
	                     {
	                         // The line's last point is removed only when another remains, then
	                         // End is set to the intersection, so the line stops where the arc
	                         // begins.
	                         if(line.count > 1)
	                         {
	                             line.RemoveLastPoint();
	                         }
							
	                         line.End = intersection;
	                         lastSegment = line;
							
	                         _previousTheta = GetTheta(_centre, intersection) - Math.PI * 0.5;
	                         return;
	                     }
	                 }
                }
            }
            else
            {
                // With nothing before it the whole arc is drawn, from _previousTheta down to
                // _theta.
                _added = circleSegment(null);
            }
        }

        /// <summary>
        /// Mirror of JoinTo, used to close the outline: lastSegment is an earlier piece that this
        /// arc runs into, so this arc's end is clipped and that piece's start trimmed.
        /// </summary>
        public void ReverseJoinTo(ref object lastSegment)
        {
            _added = false;
            _coordinates = new List<Coordinate>();

            if(lastSegment != null)
            {
                Coordinate intersection = new Coordinate();
                    
                System.Type lastSegmentType = lastSegment.GetType() ;
                string type = lastSegmentType.FullName.Substring(lastSegmentType.FullName.LastIndexOf(".") + 1) ;
                
                if(type == "CircleSegment")
                {
                    CircleSegment arc = (CircleSegment)lastSegment;
                    
                    //if the two arcs intersect
                    if(Arc_Arc_Intersection(ref intersection, arc.Centre, arc.Theta, arc.PreviousTheta))
                    {
                        // need to remove the points of this segment
                        // that are outside of the last arc....
                        
                        while(arc.Count > 0 && 
                            _centre.distanceTo(arc.First) < _radius)
                        {
                            // Pops the earlier arc's leading points while they lie strictly inside
                            // this circle.
                            arc.RemoveFirstPoint ();
                        }

                        // if the last arc has not been shrunk away entirely,
                        // Go ahead and add the intersection to the arc and 
                        // Fill this arc
                        if(arc.Count > 0)
                        {
                            // This arc now runs from _previousTheta down to the intersection.
                            _added = ReverseCircleSegment(intersection);
                            if(_added)
                            {
                                // The earlier arc now starts at the intersection.
                                arc.PreviousTheta = GetTheta(arc.Centre, intersection) - Math.PI * 0.5;
                                lastSegment = arc;
                                _theta = GetTheta(_centre, intersection) - Math.PI * 0.5;
                                return;
                            }
                        }
                    }
                }
                else if(type == "ParallelLine")
                {
                    ParallelLine line = (ParallelLine)lastSegment;
                    
                    // Avoid vertex neighbours
                    if(line.VertexNo == _vertexNo - 1)
                    {
                        // Same neighbour test as JoinTo: the full arc is drawn and the line is
                        // left untouched.
                        _added = ReverseCircleSegment(null);
                        return;
                    }
                    
                    if(Line_Arc_Intersection(ref intersection, line.Start, line.End))
                    {
                        _added = ReverseCircleSegment(intersection);
                        
                        if(_added)
                        {
                            // The line's first point is replaced by the intersection, so it now
                            // begins where this arc ends.
                            line.RemoveFirstPoint ();
                            line.Insert (intersection);
                            
                            // assign intersection as new Start
                            line.Start = intersection;
                            lastSegment = line;
                            _theta = GetTheta(_centre, intersection) - Math.PI * 0.5;
                            return;
                        }
                    }
                }
            }
            else
            {
                _added = ReverseCircleSegment(null);
            }
        }

        /// <summary>
        /// Finds where this circle meets the circle around Centre1, using _radius for both, and
        /// returns a crossing that lies on both arcs. Each arc's direction parameters become polar
        /// angles by adding π/2 and wrapping into [0, 2π]; an arc then covers polar angles from
        /// theta up to previousTheta.
        /// </summary>
        private bool Arc_Arc_Intersection(ref Coordinate Intersection, Coordinate Centre1, double Theta1, double PreviousTheta1)
        {
            double x0 = _centre.E;
            double y0 = _centre.N;
        
            double x1 = Centre1.E;
            double y1 = Centre1.N;

            double a;

            double dx = x1 - x0;
            double dy = y1 - y0;

            double dd = Math.Sqrt(dy*dy + dx*dx);
            // Centres more than two radii apart cannot meet, and equal centres give no single
            // crossing.
            if (dd > 2 * _radius)
                return false;
            if (dd <= 0 )
                return false;

            double a2, px, py, py1, py2;

            double theta = _theta;
            double previousTheta = _previousTheta;
            theta += (Math.PI * 0.5);
            if(theta < 0 )
                theta += (Math.PI * 2.0);
            if(theta > (Math.PI * 2.0))
                theta -= 2 * Math.PI ;

            previousTheta += (Math.PI * 0.5);
            if(previousTheta < 0)
                previousTheta += (Math.PI * 2.0);
            if(previousTheta >= (Math.PI * 2.0))
                previousTheta -= (2 * Math.PI);
            
            // ErrorMargin lowers the low end and raises the high end, so a crossing exactly at an
            // arc's end still counts.
            theta -= ErrorMargin;
            previousTheta += ErrorMargin;

            double theta1 = Theta1;
            double previousTheta1 = PreviousTheta1;
            theta1 += (Math.PI * 0.5);
            if(theta1 < 0)
                theta1 += (2 * Math.PI);
            if(theta1 > (2 * Math.PI))
                theta1 -= (2 * Math.PI);


            previousTheta1 += (Math.PI * 0.5);
            if(previousTheta1 < 0)
                previousTheta1 += (2 * Math.PI);
            if(previousTheta1 > (2 * Math.PI))
                previousTheta1 -= (2 * Math.PI);


            theta1 -= ErrorMargin;
            previousTheta1 += ErrorMargin;
            
            double intersectionTheta;
            double intersectionTheta1;
            double intersection2Theta;
            bool InRange1 = false;
            bool InRange2 = false;

            bool betweenAngles1 = false;
            bool betweenAngles2 = false;

            // With equal radii a = dd²/(2dd) = dd/2, so (px, py) is the midpoint of the centres
            // and a2 the half-length of the common chord. Example: centres (0,0) and (1,0) with r
            // = 1 give midpoint (0.5, 0) and a2 = √0.75 ≈ 0.866.
            a = (dd * dd) / (2.0 * dd);

            px = x0 + dx * a/dd;
            py = y0 + dy * a/dd;

            a2 = Math.Sqrt(_radius*_radius - a*a);
            
            //if no intersection point other than one
            if(a2 == 0)
            {
                // A zero a2 means the circles touch only at the midpoint (dd equal to 2r); the
                // margins are widened once more and that point must lie on both arcs.
                theta -= ErrorMargin;
                previousTheta += ErrorMargin;
                theta1 -= ErrorMargin;
                previousTheta1 += ErrorMargin;


                Coordinate intersection = new Coordinate();
                intersection.E = px;
                intersection.N = py;

                intersectionTheta = GetTheta(_centre, intersection);
                
                if(intersectionTheta < 0)
                    intersectionTheta += (Math.PI * 2);
                
                // When previousTheta ≥ theta the arc's polar span does not cross 0 and is a plain
                // interval; otherwise it wraps, and angles in [0, previousTheta] or [theta, 2π]
                // are on the arc, e.g. theta 7π/4 with previousTheta π/4 accepts 0.1.
                if(previousTheta >= theta)
                {
                    if(intersectionTheta <= previousTheta && intersectionTheta >= theta)
                        InRange1 = true ;
                    else
                        InRange1 = false ;
                }
                else
                {
                    if(intersectionTheta >= 0 && intersectionTheta <= previousTheta
                    || intersectionTheta <= (Math.PI * 2) && intersectionTheta >= theta)
                        InRange1 = true ;
                    else
                        InRange1 = false;
                }

                intersectionTheta1 = GetTheta(Centre1, intersection);
                
                if(intersectionTheta1 < 0)
                    intersectionTheta1 += (Math.PI * 2);
                
                if(previousTheta1 >= theta1)
                {
                    if(intersectionTheta1 <= previousTheta1 && intersectionTheta1 >= theta1)
                        betweenAngles1 = true ;
                    else
                        betweenAngles1 = false ;
                }
                else
                {
                    if(intersectionTheta1 >= 0 && intersectionTheta1 <= previousTheta1
                    || intersectionTheta1 <= (Math.PI * 2) && intersectionTheta1 >= theta1)
                        betweenAngles1 = true ;
                    else
                        betweenAngles1 = false;
                }

                if(InRange1)
                {
                    if(betweenAngles1 )
                    {
                        Intersection.E  = intersection.E ;
                        Intersection.N = intersection.N;
                        return true;
                    }
                }

                return false;
            }

            Coordinate intersection1 = new Coordinate();
            Coordinate intersection2 = new Coordinate();

            // (py1, py2) is (dx, dy) turned 90° counterclockwise and scaled to a2, and the
            // crossings are the midpoint plus and minus it; in the example above py1 = 0, py2 ≈
            // 0.866, giving (0.5, 0.866) and (0.5, −0.866).
            py1 = -(dy * a2) / dd ;
            py2 = dx * a2 / dd ;

            intersection1.E = px + py1 ;
            intersection1.N = py + py2 ;

            intersection2.E = px - py1 ;
            intersection2.N = py - py2 ;
            
            // InRange ends up true when intersection1 lies on both arcs, and OutOfRange when
            // intersection2 does.
            bool InRange = false;
            bool OutOfRange = false;

            intersectionTheta = GetTheta(_centre,intersection1) ;
            
            if(intersectionTheta < 0 )
                intersectionTheta += (Math.PI * 2) ;
            
            if(previousTheta >= theta) // arc start angle < end angle
            {
                if(intersectionTheta <= previousTheta && intersectionTheta >= theta)
                    InRange1 = true ;
                else
                    InRange1 = false ;
            }
            else    // arc start angle > end angle
            {
                if(intersectionTheta >= 0 && intersectionTheta <= previousTheta
                || intersectionTheta <= (Math.PI * 2) && intersectionTheta >= theta)
                    InRange1 = true ;
                else
                    InRange1 = false;
            }

            intersectionTheta1 = GetTheta(Centre1, intersection1) ;
            
            if(intersectionTheta1 < 0)
                intersectionTheta1 += (Math.PI * 2) ;
            
            if(previousTheta1 >= theta1)
            {
                if(intersectionTheta1 <= previousTheta1 && intersectionTheta1 >= theta1)
                    betweenAngles1 = true ;
                else
                    betweenAngles1 = false ;
            }
            else
            {
                if(intersectionTheta1 >= 0 && intersectionTheta1 <= previousTheta1
                || intersectionTheta1 <= (Math.PI * 2) && intersectionTheta1 >= theta1)
                    betweenAngles1 = true ;
                else
                    betweenAngles1 = false;
            }


            if(InRange1 && betweenAngles1)
            {
                InRange = true;
            }
            else
            {
                InRange = false;
            }


            intersection2Theta = GetTheta(_centre, intersection2) ;
            
            if(intersection2Theta < 0)
                intersection2Theta += (Math.PI * 2) ;
            
            if(previousTheta >= theta)
            {
                if(intersection2Theta <= previousTheta && intersection2Theta >= theta)
                    InRange2 = true ;
                else
                    InRange2 = false ;
            }
            else
            {
                if(intersection2Theta >= 0 && intersection2Theta <= previousTheta
                || intersection2Theta <= (Math.PI * 2) && intersection2Theta >= theta)
                    InRange2 = true ;
                else
                    InRange2 = false;
            }


            intersectionTheta1 = GetTheta(Centre1, intersection2) ;
            
            if(intersectionTheta1 < 0)
                intersectionTheta1 += (Math.PI * 2) ;
            
            if(previousTheta1 >= theta1)
            {
                if(intersectionTheta1 <= previousTheta1 && intersectionTheta1 >= theta1)
                    betweenAngles2 = true ;
                else
                    betweenAngles2 = false ;
            }
            else
            {
                if(intersectionTheta1 >= 0 && intersectionTheta1 <= previousTheta1
                || intersectionTheta1 <= (Math.PI * 2) && intersectionTheta1 >= theta1)
                    betweenAngles2 = true ;
                else
                    betweenAngles2 = false;
            }

            if(InRange2 && betweenAngles2)
            {
                OutOfRange = true;
            }
            else
            {
                OutOfRange=false;
            }


            if(InRange && !OutOfRange)
            {
                Intersection = intersection1;
                return true;
            }
            else if (!InRange && OutOfRange)
            {
                Intersection = intersection2;
                return true;
            }
            else if (InRange && OutOfRange)
            {
                // If both qualify, the one whose polar angle around this centre is nearer
                // previousTheta, this arc's widened start end, is chosen.
                if(Math.Abs(intersectionTheta - previousTheta) <= Math.Abs(intersection2Theta - previousTheta))
                    Intersection = intersection1;
                else
                    Intersection = intersection2;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Finds where the segment from _start to _end crosses this arc. The line is put into the
        /// circle equation as a quadratic, and each root must lie in the segment's bounding box,
        /// widened by ErrorMargin, and within the arc's polar span, converted as in
        /// Arc_Arc_Intersection.
        /// </summary>
        private bool Line_Arc_Intersection(ref Coordinate Intersection, 
		                                   Coordinate _start, 
		                                   Coordinate _end)
        {
            double x0 = _centre.E;
            double y0 = _centre.N;
        
            double x1 = _start.E;
            double y1 = _start.N;

            double x2 = _end.E;
            double y2 = _end.N;
        
            double xmax = Math.Max(x1,x2) + ErrorMargin ;
            double xmin = Math.Min(x1,x2) - ErrorMargin ;
            double ymax = Math.Max(y1,y2) + ErrorMargin ;
            double ymin = Math.Min(y1,y2) - ErrorMargin ;


            double m,n,o;

            double theta = _theta;
            double previousTheta = _previousTheta;
            theta += (Math.PI * 0.5);
            if(theta < 0 )
                theta += (Math.PI * 2.0);
            if(theta > (Math.PI * 2.0))
                theta -= 2 * Math.PI ;

            previousTheta += (Math.PI * 0.5);
            if(previousTheta < 0)
                previousTheta += (Math.PI * 2.0);
            if(previousTheta >= (Math.PI * 2.0))
                previousTheta -= (2 * Math.PI);

            theta -= ErrorMargin;
            previousTheta += ErrorMargin;
            
            double a, b, c;

            // A vertical line fixes E at x1, leaving N² − 2y0·N + y0² + (x1 − x0)² − r² = 0, so b,
            // n and o are the coefficients in N.
            if(x2 == x1)
            {
                a = 0;
                b = 1;
                n = -2 * y0;
                o = (y0 * y0) - (_radius * _radius) + ((x1-x0) * (x1-x0));
            }
            else
            {
                // Otherwise N = aE + c with slope a and intercept c, and substituting into (E −
                // x0)² + (N − y0)² = r² gives bE² + nE + o = 0. Example: centre (0,0), r = 1, line
                // (−2, 0.5) to (2, 0.5): a = 0, c = 0.5, b = 1, n = 0, o = −0.75, discriminant 3,
                // roots E = ±0.866.
                a = (y2 - y1) / (x2-x1);
                c = y1 - ( a * x1 );

                b = 1 + (a * a);
                n = 2 * a * (c - y0) - 2 * x0;
                o = (x0 * x0) + (c-y0) * (c-y0) - _radius * _radius;
            }
            
            double determinant = n * n - 4 * b * o;
            // The discriminant is rounded to two decimals before the sign test, so both 0.004 and
            // −0.004 become zero and count as a single touching point.
            double determinant2 = Math.Round(determinant,2);
            
            // No intersections
            if(determinant2 < 0)
                return false;
            
            Coordinate intersection;
            
            // tangent, 1 intersection
            if (determinant2 == 0)
            {
                intersection = new Coordinate ();
                // vertical line
                if(x1 == x2)
                {
                    // A vertical line touches the circle level with the centre, at N = y0.
                    intersection.E = x1;
                    intersection.N = y0;
                }
                else
                {
                    // The double root −n/(2b) gives E, and the line gives N.
                    intersection.E = -n / (2 * b);
                    intersection.N = y1 + a * (intersection.E - x1);
                }
                
                if(intersection.E >= xmin && intersection.E <= xmax
                && intersection.N >= ymin && intersection.N <= ymax)
                {
                    m = GetTheta(_centre,intersection);
                        if(m < 0)
                            m += (Math.PI * 2);

                        if(previousTheta >= theta)
                        {

                            if(m <= previousTheta && m >= theta)
                            {
                                Intersection.E = intersection.E;
                                Intersection.N = intersection.N;
                                return true;
                            }
                            else
                                return false;
                        }
                        else
                        {
                            if(m >= 0 && m <= previousTheta
                            || m <= (Math.PI * 2) && m >= theta )
                            {
                                Intersection.E = intersection.E;
                                Intersection.N = intersection.N;
                                return true ;
                            }
                            else
                                return false;
                        }
                }
                
                return false;
            }

            // 2 points of intersection
            Coordinate intersection1 = new Coordinate ();
            Coordinate intersection2 = new Coordinate ();
            
            if(x1 == x2)
            {
                intersection1.E = x1 ;
                // The roots use the unrounded discriminant.
                intersection1.N = (-n + Math.Sqrt(determinant)) / (2*b) ;
                intersection2.E = x1 ;
                intersection2.N = (-n - Math.Sqrt(determinant)) / (2*b) ;
            }
            else
            {
                intersection1.E = (-n + Math.Sqrt(determinant)) / (2*b);
                intersection1.N = y1 + a * (intersection1.E - x1) ;
                intersection2.E = (-n - Math.Sqrt(determinant)) / (2*b);
                intersection2.N = y1 + a * (intersection2.E - x1) ;
            }
            
                // InRange is set when intersection1 lies in the segment box and on the arc,
                // OutOfRange when intersection2 does; each stays false when its point falls
                // outside the box.
                bool InRange = false;
                bool OutOfRange = false;
                
                // intersection1
                if(intersection1.E >= xmin && intersection1.E <= xmax
                && intersection1.N >= ymin && intersection1.N <= ymax)
                {
                    // first check the theta angles
                    m = GetTheta(_centre, intersection1) ;
                    
                    if(m < 0)
                        m += (Math.PI * 2) ;
                    
                    if(previousTheta >= theta)
                    {
                        if(m <= previousTheta && m >= theta)
                            InRange = true;
                        else
                            InRange = false;
                    }
                    else
                    {
                        if(m >=0 && m <= previousTheta
                        || m <= (Math.PI * 2) && m >= theta )
                            InRange = true ;
                        else
                            InRange = false;
                    }
                }
                
                // intersection2
                if(intersection2.E >= xmin && intersection2.E <= xmax
                && intersection2.N >= ymin && intersection2.N <= ymax)
                {
                    // o is reused here for intersection2's polar angle; the coefficient is no
                    // longer needed.
                    o = GetTheta(_centre, intersection2) ;
                        
                    if(o < 0)
                        o += (Math.PI * 2) ;
                    if(previousTheta >= theta)
                    {
                        if(o <= previousTheta && o >= theta)
                            OutOfRange = true;
                        else
                            OutOfRange = false;
                    }
                    else
                    {
                        if(o >=0 && o <= previousTheta
                        || o <= (Math.PI * 2) && o >= theta )
                            OutOfRange = true ;
                        else
                            OutOfRange = false;
                    }
                }
                if(InRange && !OutOfRange)
                {
                    Intersection = intersection1;
                    return true;
                }
                else if (!InRange && OutOfRange)
                {
                    Intersection = intersection2;
                    return true;
                }
                else if (InRange && OutOfRange)
                {
                    // If both qualify, the one nearer _start is taken, the first crossing met
                    // going along the line.
                    if(intersection1.distanceTo(_start) <= intersection2.distanceTo(_start))
                        Intersection = intersection1 ;
                    else
                        Intersection = intersection2 ;
                    return true;
                }
                return false;
        }
        
        /// <summary>
        /// Same direction measure as BufferPolygons.Theta: radians from east, from just above −π/2
        /// up to 3π/2, with π/2 for equal points.
        /// </summary>
        private double GetTheta(Coordinate previousPoint, Coordinate currentPoint)
        {
            double x0 = previousPoint.E;
            double y0 = previousPoint.N;
            
            double x1 = currentPoint.E;
            double y1 = currentPoint.N;
            
            double currentTheta;
            
            if(x0 == x1)
            {
                if(y1 >= y0)
                {
                    currentTheta = Math.PI * 0.5 ;
                }
                else
                {
                    currentTheta = Math.PI * 1.5 ;
                }
            }
            else
            {
                currentTheta = Math.Atan((y1-y0)/(x1-x0));
                if(x1 < x0)
                    currentTheta += Math.PI;
            }
            
            return currentTheta;
        }
        
        /// <summary>
        /// Fills _coordinates from a start parameter down to _theta. The start is _previousTheta
        /// when no intersection is given, or the intersection's polar angle minus π/2. Returns
        /// false when the span is not positive.
        /// </summary>
        private bool circleSegment(Coordinate _intersection)
        {
            double thetaStep = 2 * Math.PI / numberOfPoints;
            
            double segmentTheta = _theta;
            double segmentPreviousTheta = _previousTheta;

            double intersectionTheta = 0;
            
            if(_intersection == null)
                intersectionTheta = segmentPreviousTheta ;
            else
                intersectionTheta = GetTheta(_centre, _intersection) - Math.PI * 0.5;
            
            // Raises the start by 2π when it lies below _theta, so the walk always goes downward.
            // Example: start 0 (east) and _theta 3π/2 (south) become 2π and 3π/2, a quarter-turn
            // span from north of the vertex round to east of it.
            if(intersectionTheta < _theta)
                intersectionTheta += (2* Math.PI);
            
            Coordinate coord = new Coordinate();

            if((intersectionTheta - segmentTheta) <= 0)
            {
                return false;
            }
            
            // A span of at most one step yields just the two end points.
            if((intersectionTheta - segmentTheta) <= thetaStep)
            {
                coord.N = _radius * Math.Cos(intersectionTheta);
                coord.E = -_radius * Math.Sin(intersectionTheta);
                _coordinates.Add(_centre + coord);

                coord.N = _radius * Math.Cos(segmentTheta);
                coord.E = -_radius * Math.Sin(segmentTheta);
                _coordinates.Add(_centre + coord);
            }
            else
            {
                // Points are whole steps down from the start, so the last one lies at most one
                // step above segmentTheta rather than exactly on it.
                for(double theta = intersectionTheta; theta >=segmentTheta ; theta -= thetaStep)
                {
                    coord.N = _radius * Math.Cos(theta);
                    coord.E = -_radius * Math.Sin(theta);
                    _coordinates.Add(_centre + coord);
                }
            }
            return true;
        }

        /// <summary>
        /// Mirror of circleSegment that keeps the span from _previousTheta down to an end point:
        /// the intersection's parameter, or _theta when none is given. This clips the arc's end
        /// rather than its start.
        /// </summary>
        private bool ReverseCircleSegment(Coordinate _intersection)
        {
            double thetaStep = 2 * Math.PI / numberOfPoints;
            
            double segmentTheta = _theta;

            double segmentPreviousTheta = _previousTheta;

            double intersectionTheta = 0;

            if(_intersection == null)
                intersectionTheta = segmentTheta;
            else
                intersectionTheta = GetTheta(_centre,_intersection) - Math.PI * 0.5 ;
            
            // Raises the start by 2π when it lies below the end, keeping the walk downward.
            if(segmentPreviousTheta < intersectionTheta)
                segmentPreviousTheta += (2 * Math.PI);

            
            Coordinate coord = new Coordinate();

            if((segmentPreviousTheta - intersectionTheta) <= 0)
            {
                return false;
            }
            
            if((segmentPreviousTheta - intersectionTheta) <= thetaStep)
            {
                coord.N = _radius * Math.Cos(segmentPreviousTheta);
                coord.E = -_radius * Math.Sin(segmentPreviousTheta);
                _coordinates.Add(_centre + coord);

                coord.N = _radius * Math.Cos(intersectionTheta);
                coord.E = -_radius * Math.Sin(intersectionTheta);
                _coordinates.Add(_centre + coord);
            }
            else
            {
                for(double theta = segmentPreviousTheta; theta >=intersectionTheta ; theta -= thetaStep)
                {
                    coord.N = _radius * Math.Cos(theta);
                    coord.E = -_radius * Math.Sin(theta);
                    _coordinates.Add(_centre + coord);
                }
            }

            return true;
        }

        /// <summary>
        /// Slack for the angle-range and bounding-box tests.
        /// </summary>
        private static double ErrorMargin = 0.000001 ;
        /// <summary>
        /// Samples per full turn: a step of 2π/360, one degree between arc points.
        /// </summary>
        private static int numberOfPoints = 360;
    }
}
