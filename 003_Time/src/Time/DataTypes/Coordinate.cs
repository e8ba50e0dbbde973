/*
 * Treats a point in the plane as a two-value vector of easting and northing. Sum, difference and
 * scaling each return a new coordinate, and distanceTo is the length of the difference. Equality
 * compares both values exactly and treats two nulls as equal.
 */
using System;
using System.Drawing;

namespace TIME.DataTypes
{
    /// <summary>
    /// A point in the plane: E (easting, x) and N (northing, y). Two coordinates are equal when
    /// both values are equal.
    /// </summary>
    [Serializable]
    public class Coordinate
    {
        private double e;
        private double n;

        /// <summary>
        /// Leaves both values at zero, the point [0,0].
        /// </summary>
        public Coordinate()
        {
        }

        public Coordinate(double e, double n)
        {
            this.e = e;
            this.n = n;
        }

        public Coordinate(PointF p) : this(p.X, p.Y)
        {
        }

        public Coordinate(Point p) : this(p.X, p.Y)
        {
        }

        public static explicit operator PointF(Coordinate c)
        {
            // Narrows both values to float, so large or very precise coordinates lose digits.
            return new PointF((float)c.e, (float)c.n);
        }

        public double E
        {
            get { return e; }
            set { e = value; }
        }

        public double N
        {
            get { return n; }
            set { n = value; }
        }

        public double distanceTo(Coordinate other)
        {
            // From (0,0) to (3,4): the difference is (3,4), its dot with itself is 25, and the
            // square root gives 5.
            return (other - this).mag();
        }

        public double dot(Coordinate other)
        {
            return e * other.e + n * other.n;
        }

        public double mag()
        {
            return Math.Sqrt(dot(this));
        }

        public static Coordinate operator +(Coordinate a, Coordinate b)
        {
            return new Coordinate(a.e + b.e, a.n + b.n);
        }

        public static Coordinate operator -(Coordinate a, Coordinate b)
        {
            return new Coordinate(a.e - b.e, a.n - b.n);
        }

        public static Coordinate operator *(Coordinate a, double factor)
        {
            return new Coordinate(a.e * factor, a.n * factor);
        }

        public static bool operator ==(Coordinate a, Coordinate b)
        {
            if (ReferenceEquals(a, b)) return true;
            // Casting to object keeps these null checks from calling this operator again.
            if ((object)a == null || (object)b == null) return false;
            return a.e == b.e && a.n == b.n;
        }

        public static bool operator !=(Coordinate a, Coordinate b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            // obj as Coordinate gives null for other types, which then compares unequal because
            // this is never null.
            return this == obj as Coordinate;
        }

        public override int GetHashCode()
        {
            // Multiplying by 31 keeps swapped points such as (1,2) and (2,1) from always sharing a
            // hash, as a plain XOR would.
            return e.GetHashCode() ^ (n.GetHashCode() * 31);
        }

        public override string ToString()
        {
            return "[" + e + "," + n + "]";
        }
    }
}
