using System;

using TIME.Core;

using System.Drawing;

namespace TIME.DataTypes.NodeLinkNetwork {

    /// <summary>
    /// Base class for edges (or links) in a node-link network,
    /// specified with a from node (which can be some sort of
    /// release function), and a to node (which can be run through
    /// some hydraulic model).
    /// </summary>
    [Serializable]
    public class Link {
        /// <summary>
        /// Receiving node in the simulation flow.
        /// Can be null if this is a water withdrawal.
        /// </summary>
        public Node from;

        /// <summary>
        /// Terminal node in the simulation flow, can be
        /// null if this is a release.
        /// </summary>
        public Node to;

        public Link(Node fromNode, Node toNode) {
            from = fromNode;
            to = toNode;
        }

        protected Link() {
            from = null;
            to = null;
        }

        /// <summary>
        /// Returns the direct length between the two nodes.
        /// </summary>
        /// <returns></returns>
        public double directLength() {
            return from.distance2D(to);
        }
        
        /// <summary>
        /// Actual physical length of this link.
        /// </summary>
        public double Length { get; set; }

        /// <summary>
        /// Colour of the link.
        /// </summary>
        public Color LinkColour { get; set; }

        
        /// <summary>
        /// Gets distance to a point within the plan-view of the
        /// Link.
        /// </summary>
        /// <param name="c"></param>
        /// <returns></returns>
        public double distanceToLink(Coordinate c) {
            Coordinate nearestPoint = closestPoint(c);
            if (nearestPoint == null) {
                return double.PositiveInfinity;
            }

            return c.distanceTo(nearestPoint);
        }

        public Coordinate closestPoint(Coordinate c) {
            if (to == null || from == null)
                return null;
            Coordinate edge = to.location - from.location;
            Coordinate target = c - from.location;
            if (edge.mag() == 0)
                return from.location;
            double projection = target.dot(edge) / Math.Pow(edge.mag(), 2);
            projection = Math.Max(0, Math.Min(1, projection));
            return from.location + edge * projection;
        }

        /// <summary>
        /// Checks to see if the two links are compatible with each
        /// other
        /// </summary>
        /// <param name="link"></param>
        /// <returns></returns>
        public bool compatible(Link link) {
            if (link == null)
                return false;
            if (link.Length != Length)
                return false;
            if (from == null != (link.from == null))
                return false;
            if (to == null != (link.to == null))
                return false;
            if (from != null && !from.compatible(link.from))
                return false;
            if (to != null && !to.compatible(link.to))
                return false;
            return true;
        }
    }
}
