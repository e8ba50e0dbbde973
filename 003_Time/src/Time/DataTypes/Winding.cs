using TIME.DataAnalysis.VectorOperations.RGraph;
using TIME.DataTypes.Polygons;

namespace TIME.DataTypes
{
    /// <summary>
    /// The order in which points or neighbouring cells go round.
    /// </summary>
    public static class Winding
    {
        public const bool Clockwise = true;
        public const bool AntiClockwise = false;

        /// <summary>
        /// Twice the signed area of the ring through the line's points (positive when they go anticlockwise).
        /// </summary>
        private static double signedArea2(PolyLine line)
        {
            double a = 0;
            int n = line.count();
            for (int i = 0; i < n; i++)
            {
                Coordinate c1 = line.item(i);
                Coordinate c2 = line.item((i + 1) % n);
                a += c1.E * c2.N - c2.E * c1.N;
            }
            return a;
        }

        public static bool WoundCW(PolyLine line)
        {
            return signedArea2(line) < 0;
        }

        public static bool WoundCCW(PolyLine line)
        {
            return signedArea2(line) > 0;
        }

        /// <summary>
        /// A new line through the same points in reverse order.
        /// </summary>
        public static PolyLine Rewind(PolyLine line)
        {
            return reversed(line, new PolyLine());
        }

        public static RGraphPolyLine RewindRGraph(RGraphPolyLine line)
        {
            return (RGraphPolyLine)reversed(line, new RGraphPolyLine());
        }

        private static PolyLine reversed(PolyLine line, PolyLine result)
        {
            for (int i = line.count() - 1; i >= 0; i--)
                result.add(line.item(i));
            return result;
        }
    }
}
