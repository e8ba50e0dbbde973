using System;

namespace TIME.DataTypes.NodeLinkNetwork
{
    /// <summary>
    /// A node of a node-link network: a named, numbered point with an elevation. Nodes are equal
    /// only to themselves.
    /// </summary>
    [Serializable]
    public class Node
    {
        public Node()
        {
            location = new Coordinate();
        }

        public Node(Coordinate location, double elevation, string name, int id)
        {
            this.location = location;
            this.elevation = elevation;
            this.name = name;
            this.id = id;
        }

        public Coordinate location { get; set; }

        public double elevation { get; set; }

        public string name { get; set; }

        public int id { get; set; }

        /// <summary>
        /// Distance in plan view.
        /// </summary>
        public double distance2D(Node other)
        {
            return location.distanceTo(other.location);
        }

        /// <summary>
        /// Distance taking the difference in elevation into account.
        /// </summary>
        public double distance3D(Node other)
        {
            double plan = distance2D(other);
            double rise = elevation - other.elevation;
            return Math.Sqrt(plan * plan + rise * rise);
        }

        /// <summary>
        /// True when the other node stands at the same place and elevation.
        /// </summary>
        public bool compatible(Node other)
        {
            return other != null && location.Equals(other.location) && elevation == other.elevation;
        }
    }
}
