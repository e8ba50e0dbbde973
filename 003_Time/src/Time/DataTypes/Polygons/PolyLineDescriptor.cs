/*
 * Pairs a shared PolyLine with the direction a polygon walks it, so item, first and last read the
 * line's points forwards or backwards without building a new list. The descriptor keeps a
 * reference to the line, so changes to the line show through it.
 */
using System;

namespace TIME.DataTypes.Polygons
{
    /// <summary>
    ///   A PolyLine as a polygon uses it: its points come in the line's order, or reversed.
    /// </summary>
    [Serializable]
    public class PolyLineDescriptor
    {
        private readonly PolyLine _polyLine;
        private readonly PolyLineUsage _usage;

        public PolyLineDescriptor(PolyLine polyLine, PolyLineUsage usage)
        {
            _polyLine = polyLine;
            _usage = usage;
        }

        public PolyLine polyLine
        {
            get { return _polyLine; }
        }

        public Coordinate first
        {
            get { return item(0); }
        }

        public Coordinate last
        {
            get { return item(count() - 1); }
        }

        public int count()
        {
            return _polyLine.count();
        }

        public Coordinate item(int i)
        {
            // Reverse maps index i to count() - 1 - i; for a 4-point line, item(0) is the line's
            // item(3), and last is the line's item(0).
            return _usage == PolyLineUsage.Reverse ? _polyLine.item(count() - 1 - i) : _polyLine.item(i);
        }

        /// <summary>
        /// Points are compared in walking order, so a reversed descriptor matches a normal one over
        /// a line whose points run the other way.
        /// </summary>
        public bool compatible(PolyLineDescriptor other)
        {
            if (other == null || other.count() != count())
                return false;
            for (int i = 0; i < count(); i++)
                if (!item(i).Equals(other.item(i)))
                    return false;
            return true;
        }
    }
}
