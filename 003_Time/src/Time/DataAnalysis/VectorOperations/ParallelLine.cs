/*
 * Holds one straight segment of an offset outline, numbered by the vertex it belongs to, and
 * builds its point list by joining it to the segment that came before. JoinTo and ReverseJoinTo
 * receive that earlier segment boxed in a ref object and choose the CircleSegment or ParallelLine
 * case by the type's short name. They find where the two segments meet with Arc_Line_Intersection
 * or Line_Line_Intersection, trim the earlier segment back to that point and start this line
 * there, which gives a mitred joint. The trimmed earlier segment is written back through the ref
 * argument, so the caller must pass segments in order and keep the updated object. Added reports
 * whether the join left a line worth keeping.
 */
using System;
using System.Collections.Generic;
using TIME.DataTypes;

namespace TIME.DataAnalysis.VectorOperations
{
    public struct ParallelLine
    {
        /// <summary>
        /// Tolerance that widens bounding boxes and angle ranges; in JoinTo it is also the shortest
        /// length a joined line may have and still be marked added.
        /// </summary>
        private const double ErrorMargin = 0.000001;

        private Coordinate _start;

        public Coordinate Start
        {
            get { return _start; }
            set { _start = value; }
        }

        private Coordinate _end;

        public Coordinate End
        {
            get { return _end; }
            set { _end = value; }
        }

        /// <summary>
        /// Filled by the join methods. List is a reference type, so copies of this struct share one
        /// list, and trimming a copy also trims the original's points. The list is null in a
        /// default-constructed value until the constructor or a join method sets it.
        /// </summary>
        private List<Coordinate> _coordinates;

        /// <summary>
        /// Returns a new array on each call, so changing the array does not change the line.
        /// </summary>
        public Coordinate[] coordinates
        {
            get { return _coordinates.ToArray(); }
        }

        /// <summary>
        /// Reads or replaces the final point, and throws when the list is empty.
        /// </summary>
        public Coordinate Last
        {
            get { return _coordinates[_coordinates.Count - 1]; }
            set { _coordinates[_coordinates.Count - 1] = value; }
        }

        public void RemoveLastPoint()
        {
            _coordinates.RemoveAt(_coordinates.Count - 1);
        }
        public void RemoveFirstPoint()
        {
            _coordinates.RemoveAt(0);
        }

        public void Insert(Coordinate c)
        {
            _coordinates.Insert(0, c);
        }

        public int count { get { return _coordinates.Count; } }

        private int _vertexNo;

        public int VertexNo
        {
            get { return _vertexNo; }
            set { _vertexNo = value; }
        }

        /// <summary>
        /// Set only by the join methods; true when the join produced a start and end that should be
        /// kept.
        /// </summary>
        private bool _added;

        public bool Added
        {
            get { return _added; }
            set { _added = value; }
        }

        /// <summary>
        /// Leaves the point list empty; points appear only after JoinTo or ReverseJoinTo.
        /// </summary>
        public ParallelLine(int vertexNo, Coordinate s, Coordinate e)
        {
            _vertexNo = vertexNo;
            _coordinates = new List<Coordinate>();
            _start = s;
            _end = e;
            _added = false;
        }

        /// <summary>
        /// Each call discards any earlier points and Added state before joining. When the join
        /// finds no meeting point, the line stays empty and Added stays false.
        /// </summary>
        public void JoinTo(ref object lastSegment)
        {
            _added = false;
            _coordinates = new List<Coordinate>();
            if (lastSegment != null)
            {
                Coordinate intersection = new Coordinate();
                Type t = lastSegment.GetType();
                // Compares only the text after the last dot of the full type name, so the
                // namespace of the segment type does not matter.
                if (t.FullName.Substring(t.FullName.LastIndexOf(".") + 1) == "CircleSegment")
                {
                    CircleSegment arc = (CircleSegment)lastSegment;
                    // An arc that belongs to this same vertex keeps the line whole, with no
                    // intersection computed and no length check.
                    if (arc.VertexNo == _vertexNo)
                    {
                        _coordinates.Add(_start);
                        _coordinates.Add(_end);
                        _added = true;
                        return;
                    }
                    // Nothing is added when the line misses the arc within its own bounds or
                    // outside the arc's sweep.
                    if (Arc_Line_Intersection(ref intersection, arc.Centre, arc.Radius, arc.Theta, arc.PreviousTheta))
                    {//Adjust the earlier segment
                        if (arc.Count > 0)
                        { //adjust the Arc
                            // Walks backwards along the arc, removing its last point while each
                            // new last point is no farther from the intersection. The first point
                            // that is farther ends the walk and the removed point is put back.
                            // Example: distances 5, 3, 1, 2 from first to last give best 2, then
                            // last 1 (best 1), then last 3 > 1, so the point at 1 is restored,
                            // leaving 5, 3, 1.
                            double best = arc.Last.distanceTo(intersection);
                            Coordinate lastPoint = new Coordinate();
                            while (arc.Count > 0)
                            {
                                lastPoint = arc.Last;
                                arc.RemoveLastPoint();
                                if (arc.Count > 0)
                                {
                                    if (arc.Last.distanceTo(intersection) <= best)
                                        best = arc.Last.distanceTo(intersection);
                                    else
                                    {
                                        arc.Add(lastPoint);
                                        break;
                                    }
                                }
                            }
                            // If the walk emptied the arc, the last removed point is restored so
                            // the arc keeps at least one point.
                            if (arc.Count == 0)
                                arc.Add(lastPoint); //resore the lost point
                            // Subtracting π/2 undoes the quarter turn that Arc_Line_Intersection
                            // adds to stored angles, so the arc's end angle now points at the
                            // intersection.
                            arc.Theta = GetTheta(arc.Centre, intersection) - (Math.PI / 2); //SIDE EFFECT (passed in as reference)
                            lastSegment = arc; //Not strictly necessary (side effect)
                            _coordinates.Add(intersection); //extend this parallel line to the point of intersection.  Attain mitred joint
                            _coordinates.Add(_end);
                            _start = intersection;
                            // A line shorter than ErrorMargin after the join keeps its two points
                            // but is not marked added.
                            if (intersection.distanceTo(_end) >= ErrorMargin) _added = true; //prevents single points being added
                        }
                    }
                }
                else if (t.FullName.Substring(t.FullName.LastIndexOf(".") + 1) == "ParallelLine")
                {
                    // Unboxing gives a copy. Its Start and End changes reach the caller only
                    // through the assignment back into lastSegment, while the point list is shared
                    // by both copies.
                    ParallelLine previousLine = (ParallelLine)lastSegment;
                    Coordinate c1 = previousLine.Start;
                    Coordinate c2 = previousLine.End;
                    Coordinate c3 = _start;
                    Coordinate c4 = _end;
                    // Only result 2, where the crossing lies within both segments, joins the
                    // lines. Parallel lines, or a crossing outside either segment, leave this line
                    // empty and not added.
                    int result = Line_Line_Intersection(ref intersection, c1, c2, c3, c4);
                    if (result == 2)
                    {
                        // Drops the previous line's stored end point when it has more than one
                        // point, and moves its End to the crossing.
                        if (previousLine.count > 1) previousLine.RemoveLastPoint(); //already added
                        previousLine.End = intersection;
                        lastSegment = previousLine;
                        _coordinates.Add(intersection);
                        _coordinates.Add(_end);
                        _start = intersection;
                        if (intersection.distanceTo(_end) >= ErrorMargin) _added = true; //prevents single points being added
                    }
                }
            }
            else
            {
                // With no earlier segment this is the first line of the chain, so it keeps its own
                // start and end.
                _coordinates.Add(_start);
                _coordinates.Add(_end);
                if (_start.distanceTo(_end) >= ErrorMargin) _added = true;//prevents single points being added
            }
        }

        /// <summary>
        /// Mirrors JoinTo but trims the earlier segment from its front instead: an arc loses
        /// leading points and gets a new PreviousTheta, and a previous line has its first point
        /// replaced by the crossing. Unlike JoinTo, every successful case sets Added to true
        /// without the minimum length check.
        /// </summary>
        public void ReverseJoinTo(ref object lastSegment)
        { //To use with reverse buffering (located on the inside of our arc which will become quite complex in some places)
            _added = false;
            _coordinates = new List<Coordinate>();
            if (lastSegment != null)
            {
                Coordinate intersection = new Coordinate();
                Type t = lastSegment.GetType();
                if (t.FullName.Substring(t.FullName.LastIndexOf(".") + 1) == "CircleSegment")
                {
                    CircleSegment arc = (CircleSegment)lastSegment;
                    if (arc.VertexNo == _vertexNo)
                    {
                        _coordinates.Add(_start);
                        _coordinates.Add(_end);
                        _added = true;
                        return;
                    }
                    if (Arc_Line_Intersection(ref intersection, arc.Centre, arc.Radius, arc.Theta, arc.PreviousTheta))
                    {//Adjust the earlier segment
                        if (arc.Count > 0)
                        { //adjust the Arc
                            // Same walk as in JoinTo, run over the arc's first points; a point
                            // that makes the distance grow is inserted back at the front.
                            double best = arc.First.distanceTo(intersection);
                            Coordinate lastPoint = new Coordinate();
                            while (arc.Count > 0)
                            {
                                lastPoint = arc.First;
                                arc.RemoveFirstPoint();
                                if (arc.Count > 0)
                                {
                                    if (arc.First.distanceTo(intersection) <= best)
                                        best = arc.First.distanceTo(intersection);
                                    else
                                    {
                                        arc.Insert(lastPoint);
                                        break;
                                    }
                                }
                            }
                            if (arc.Count == 0)
                                arc.Add(lastPoint); //resore the lost point
                            // Here the arc's starting angle is moved to the intersection rather
                            // than its ending angle.
                            arc.PreviousTheta = GetTheta(arc.Centre, intersection) - (Math.PI / 2); //SIDE EFFECT (passed in as reference)
                            lastSegment = arc; //Not strictly necessary (side effect)
                            _coordinates.Add(intersection); //extend this parallel line to the point of intersection.  Attain mitred joint
                            _coordinates.Add(_end);
                            _start = intersection;
                            _added = true;
                        }
                    }
                }
                else if (t.FullName.Substring(t.FullName.LastIndexOf(".") + 1) == "ParallelLine")
                {
                    ParallelLine previousLine = (ParallelLine)lastSegment;
                    Coordinate c1 = previousLine.Start;
                    Coordinate c2 = previousLine.End;
                    Coordinate c3 = _start;
                    Coordinate c4 = _end;
                    int result = Line_Line_Intersection(ref intersection, c1, c2, c3, c4);
                    if (result == 2)
                    {
                        // Requires the previous line to hold at least one point. Its first point
                        // is swapped for the crossing and its Start is moved to match.
                        previousLine.RemoveFirstPoint(); //already added
                        previousLine.Insert(intersection);
                        previousLine.Start = intersection;
                        lastSegment = previousLine;
                        _coordinates.Add(intersection);
                        _coordinates.Add(_end);
                        _start = intersection;
                        _added = true;
                    }
                }
            }
            else
            {
                _coordinates.Add(_start);
                _coordinates.Add(_end);
                _added = true;
            }
        }

        /// <summary>
        /// Finds where this segment meets the circle with centre c and radius r, limited to the
        /// part of the circle between theta and previousTheta. Substituting the line y = m·x + h
        /// into (x−a)²+(y−b)²=r² gives A·x²+B·x+C=0. Returns false when there is no real root, a
        /// root lies outside the segment's box, or it falls outside the sweep; on success the point
        /// goes into Intersection.
        /// </summary>
        private bool Arc_Line_Intersection
            (ref Coordinate Intersection, Coordinate c, double r, double theta, double previousTheta)
        {
            double a = c.E;
            double b = c.N;
            double x1 = _start.E;
            double y1 = _start.N;
            double x2 = _end.E;
            double y2 = _end.N;
            // The box around the segment is widened by ErrorMargin so points on horizontal or
            // vertical segments still pass the comparisons.
            double xmax = Math.Max(x1, x2) + ErrorMargin;
            double xmin = Math.Min(x1, x2) - ErrorMargin;
            double ymax = Math.Max(y1, y2) + ErrorMargin;
            double ymin = Math.Min(y1, y2) - ErrorMargin;
            // Both stored angles are turned a quarter turn and brought into the 0 to 2π range used
            // by GetTheta results below.
            theta = theta + (Math.PI / 2); //addition of pi/2 to each theta to allow comparison of actual angles
            if (theta < 0)
                theta = theta + (2 * Math.PI);
            if (theta > 2 * Math.PI)
                theta = theta - (2 * Math.PI);
            previousTheta = previousTheta + (Math.PI / 2);
            if (previousTheta < 0)
                previousTheta = previousTheta + (2 * Math.PI);
            if (previousTheta >= 2 * Math.PI)
                previousTheta = previousTheta - (2 * Math.PI);
            // Widens the accepted sweep by ErrorMargin at each end.
            theta -= ErrorMargin;
            previousTheta += ErrorMargin;
            double leftTheta;
            double rightTheta;

            //Solution assumes coorinates are in a plane and not on a sphere.  May be wrong in GIS applications????
            double m;  //gradient
            double h;  // = y1-(m*x1);
            double A;  // = (1+(m*m));
            double B;  // = ((2*m*(h-b))-(2*a));
            double C;  // = (a*a)+(h*h)-(2*h*b)+(b*b)-(r*r);
            // For a vertical segment x is fixed at x1, so the circle gives y² − 2b·y + b² +
            // (x1−a)² − r² = 0 and A, B and C are coefficients in y.
            if (x2 == x1)
            {
                m = 0.0;
                A = 1.0;
                B = -2.0 * b;
                C = (b * b) - (r * r) + ((x1 - a) * (x1 - a));
            }
            else
            {
                m = (y2 - y1) / (x2 - x1);
                h = y1 - (m * x1);
                A = (1 + (m * m));
                B = ((2 * m * (h - b)) - (2 * a));
                C = (a * a) + (h * h) - (2 * h * b) + (b * b) - (r * r);
            }

            double iRoot;                                  // = ((B*B)-(4.0*A*C));
            double RootFound = (B * B) - 4.0 * A * C;
            // Only the rounded discriminant chooses between no, one or two roots, so any value
            // within 0.005 of zero counts as a tangent; the unrounded value feeds the square
            // roots.
            iRoot = Math.Round(RootFound, 2); //so possible insignificant differences being from zero aren't picked up later

            if (iRoot < 0.0) { return false; }//no roots, no intersections

            if (iRoot == 0.0)
            {//one root - tangential intersection
                Coordinate tangent = new Coordinate();
                if (x1 == x2)
                {
                    tangent.E = x1;
                    tangent.N = b; //x is known because x1=x2 (vertical line)
                }
                else
                {
                    // With a zero discriminant the single root is −B/(2A), and the line equation
                    // gives its northing.
                    tangent.E = (-1.0 * B) / (2.0 * A);
                    tangent.N = y1 + (m * (tangent.E - x1));
                    //m = (yb-ya)/(xb-xa)
                    //m (xb-xa) = (yb-ya)
                    //ya = yb-(m(xb-xa))
                    //y = ya+(m(x-xa))
                }

                if (
                    !(
                    tangent.E >= xmin &&
                    tangent.E <= xmax &&
                    tangent.N >= ymin &&
                    tangent.N <= ymax
                    )
                    )
                { return false; } //Outside the bounds of the given line

                // GetTheta returns angles from −π/2 up to 3π/2, so negative values are lifted into
                // the 0 to 2π range of theta and previousTheta.
                leftTheta = GetTheta(c, tangent);
                if (leftTheta < 0.0)
                    leftTheta = leftTheta + (2.0 * Math.PI);
                //Instead, let's work out the theta, then work out whether that's greater 
                //than the previousTheta and less than theta.  
                if (previousTheta >= theta)
                {//no zero crossing
                    // When previousTheta is at least theta the sweep is theta to previousTheta;
                    // otherwise it wraps through zero and covers 0 to previousTheta plus theta to
                    // 2π. Example: stored theta π and previousTheta −π/4 become 3π/2 and π/4, so
                    // the wrap case applies, accepting π/8 or 7π/4 but rejecting π.
                    if (
                    (leftTheta <= previousTheta) &&
                    (leftTheta >= theta)
                    )
                    {
                        Intersection.E = tangent.E;
                        Intersection.N = tangent.N;
                        return true;
                    }
                }
                else if (
                    (
                    (leftTheta >= 0) &&
                    (leftTheta <= previousTheta)
                     )
                     ||
                     ((leftTheta >= theta) &&
                    (leftTheta <= 2.0 * Math.PI)
                     )
                    )
                {
                    Intersection.E = tangent.E;
                    Intersection.N = tangent.N;
                    return true;
                }
                return false;
            }//tangential intersection computed
            Coordinate X1 = new Coordinate();
            Coordinate X2 = new Coordinate();
            // X1 takes the positive square root and X2 the negative one; in the vertical case the
            // roots are northings.
            if (x1 == x2)
            {
                X1.E = x1;
                X1.N = (-1.0 * B + Math.Sqrt(RootFound)) / (2.0 * A);
                X2.E = x1;
                X2.N = (-1.0 * B - Math.Sqrt(RootFound)) / (2.0 * A); //two roots, two intersections.... chose the closest to the line
            }
            else
            {
                X1.E = (-1.0 * B + Math.Sqrt(RootFound)) / (2.0 * A);
                X1.N = y1 + (m * (X1.E - x1));
                X2.E = (-1.0 * B - Math.Sqrt(RootFound)) / (2.0 * A);
                X2.N = y1 + (m * (X2.E - x1));
            }
            bool add1 = false;
            bool add2 = false;


            // Each root must lie inside the segment's widened box and inside the arc's sweep,
            // tested the same way as the tangent point.
            if (
               (X1.E >= xmin) &&
               (X1.E <= xmax) &&
               (X1.N >= ymin) &&
               (X1.N <= ymax)
               )
            {
                leftTheta = GetTheta(c, X1);
                if (leftTheta < 0.0)
                    leftTheta = leftTheta + (2.0 * Math.PI);
                if (previousTheta >= theta)
                {
                    if (
                    (leftTheta <= previousTheta) &&
                    (leftTheta >= theta)
                    )
                    {
                        add1 = true;
                    }
                    else
                    {
                        //Behind the arc
                        add1 = false;
                    }
                }
                else if (
                    (leftTheta >= 0) &&
                    (leftTheta <= previousTheta) || ((leftTheta >= theta) &&
                    (leftTheta <= 2.0 * Math.PI))
                    )
                {
                    add1 = true;
                }
                else
                {
                    //Behind the arc
                    add1 = false;
                }
            }
            if (
                (X2.E >= xmin) &&
                (X2.E <= xmax) &&
                (X2.N >= ymin) &&
                (X2.N <= ymax)
                )
            {
                rightTheta = GetTheta(c, X2);
                if (rightTheta < 0.0)
                    rightTheta = rightTheta + (2.0 * Math.PI);
                if (previousTheta >= theta)
                {
                    if (
                    (rightTheta <= previousTheta) &&
                    (rightTheta >= theta)
                    )
                    {
                        add2 = true;
                    }
                    else
                    {
                        //Behind the arc
                        add2 = false;
                    }
                }
                else if (
                    (rightTheta >= 0) &&
                    (rightTheta <= previousTheta) || ((rightTheta >= theta) &&
                    (rightTheta <= 2.0 * Math.PI))
                    )
                {
                    add2 = true;
                }
                else
                {
                    //Behind the arc
                    add2 = false;
                }
            }
            if ((add1 == true) && (add2 == false))
            {
                Intersection = X1;
                return true;
            } //only one point is given.
            else if ((add1 == false) && (add2 == true))
            {
                Intersection = X2;
                return true;
            } //only one point is given.
            else if ((add1 == true) && (add2 == true))
            {
                // When both roots qualify, the one nearer this line's end is chosen.
                if (X1.distanceTo(_end) <= X2.distanceTo(_end))
                {
                    Intersection = X1;
                }
                else
                {
                    Intersection = X2;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gives the direction from previousPoint to currentPoint, measured anticlockwise from
        /// east. Atan of the slope gives −π/2 to π/2, and π is added when the direction points
        /// west, so results run from −π/2 up to 3π/2. Example: from (0,0) to (−1,1), Atan(−1) =
        /// −π/4, plus π gives 3π/4.
        /// </summary>
        private double GetTheta(Coordinate previousPoint, Coordinate currentPoint)
        {
            double E1 = previousPoint.E;
            double N1 = previousPoint.N;
            double E2 = currentPoint.E;
            double N2 = currentPoint.N;
            double theta; //angle of the line to this node

            if (E1 == E2)
            { //infinite gradient
                // Equal eastings with a northing that rises or stays the same give π/2; a falling
                // northing gives the downward direction.
                if (N2 >= N1)
                {
                    theta = Math.PI / 2; //between 0 and pi
                }
                else
                {
                    theta = 4.71238898038469; //between pi and 2pi 270 degrees
                }
            }
            else
            {
                theta = Math.Atan((N2 - N1) / (E2 - E1));
                if (E2 < E1) theta = theta + Math.PI;
            }
            return theta;
        }

        /// <summary>
        /// Intersects segment p1–p2 with segment p3–p4 using ua as the position along the first and
        /// ub along the second. Returns 2 with the crossing when both lie in 0..1, or 1 when only
        /// one does. Returns 1 with p3 when the denominator is zero, and 0 otherwise.
        /// </summary>
        private int Line_Line_Intersection(ref Coordinate intersection, Coordinate p1, Coordinate p2, Coordinate p3, Coordinate p4)
        {
            double x1 = p1.E;
            double y1 = p1.N;
            double x2 = p2.E;
            double y2 = p2.N;
            double x3 = p3.E;
            double y3 = p3.N;
            double x4 = p4.E;
            double y4 = p4.N;
            double ua, ub, denom = (y4 - y3) * (x2 - x1) - (x4 - x3) * (y2 - y1);
            // A zero denominator means the lines are parallel, whether or not they overlap.
            if (denom == 0.0)
            {
                intersection.E = p3.E;
                intersection.N = p3.N;
                return 1; //COLLINEAR - Returned along with point 3
            }
            ua = ((x4 - x3) * (y1 - y3) - (y4 - y3) * (x1 - x3)) / denom;
            ub = ((x2 - x1) * (y1 - y3) - (y2 - y1) * (x1 - x3)) / denom;
            // Example: p1 (0,0), p2 (2,0), p3 (1,−1), p4 (1,1) give denom 4, ua 0.5 and ub 0.5, so
            // the crossing (1,0) is returned with 2.
            if (ua <= 1 && ua >= 0 && ub <= 1 && ub >= 0)
            {
                intersection.E = x1 + (ua * (x2 - x1));
                intersection.N = y1 + (ua * (y2 - y1));
                return 2;
            }
            else if ((ua <= 1 && ua >= 0) || (ub <= 1 && ub >= 0))
            {
                // The point is still taken from ua, so it may lie beyond the first segment when
                // only ub is in range.
                intersection.E = x1 + (ua * (x2 - x1));
                intersection.N = y1 + (ua * (y2 - y1));
                return 1; //INTERSECTION WITHIN LIMITS OF ONE SEGMENT ONLY
            }
            return 0;
        }
    }
}
