/*
 * Network keeps its nodes and links both in their own sets and in the geometry's single keys list,
 * so item i is the i-th node or link added, whichever it was. Data on the network is indexed the
 * same way, and compatibility compares items position by position.
 */
using System;
using TIME.Core;

namespace TIME.DataTypes.NodeLinkNetwork
{
    /// <summary>
    /// A node-link network as one geometry: its items are its nodes and links in the order they
    /// were added, so data on it holds one value per node and per link.
    /// </summary>
    [Serializable]
    public class Network : BasicGeometry
    {
        private readonly NodeSet nodes;
        private readonly LinkSet links;

        public Network()
        {
            nodes = new NodeSet(this);
            links = new LinkSet(this);
        }

        /// <summary>
        /// Each Add appends to its own set and to keys, e.g. adding a node, a link, then a node
        /// gives items 0, 1 and 2 of kinds Node, Link, Node.
        /// </summary>
        public void Add(Node n)
        {
            nodes.add(n);
            keys.Add(n);
        }

        public void Add(Link l)
        {
            links.add(l);
            keys.Add(l);
        }

        public Node node(int i)
        {
            return nodes.node(i);
        }

        public int countNodes()
        {
            return nodes.count();
        }

        public LinkSet linkSet
        {
            get { return links; }
        }

        public int countLinks()
        {
            return links.count();
        }

        /// <summary>
        /// The bounds cover node locations only; links add nothing, and an empty network gives
        /// -double.MaxValue for North and East and double.MaxValue for South and West.
        /// </summary>
        public double North
        {
            get
            {
                double v = -double.MaxValue;
                foreach (Node n in nodes.keys) v = Math.Max(v, n.location.N);
                return v;
            }
        }

        public double South
        {
            get
            {
                double v = double.MaxValue;
                foreach (Node n in nodes.keys) v = Math.Min(v, n.location.N);
                return v;
            }
        }

        public double East
        {
            get
            {
                double v = -double.MaxValue;
                foreach (Node n in nodes.keys) v = Math.Max(v, n.location.E);
                return v;
            }
        }

        public double West
        {
            get
            {
                double v = double.MaxValue;
                foreach (Node n in nodes.keys) v = Math.Min(v, n.location.E);
                return v;
            }
        }

        public override Data blankData()
        {
            return new NetworkData(this);
        }

        /// <summary>
        /// Compatible only with another network of the same item count whose items match kind for
        /// kind at each position and pass Node.compatible or Link.compatible.
        /// </summary>
        public override bool IsCompatibleWith(IGeometry other)
        {
            Network o = other as Network;
            if (o == null || o.count() != count())
                return false;
            for (int i = 0; i < count(); i++)
            {
                object a = key(i), b = o.key(i);
                if (a is Node ? !(b is Node) || !((Node)a).compatible((Node)b)
                              : !(b is Link) || !((Link)a).compatible((Link)b))
                    return false;
            }
            return true;
        }

        public override double weight(int i)
        {
            return 1;
        }

        /// <summary>
        /// i is the network item index, so a node added third is described as Node 2, not by its
        /// place among the nodes.
        /// </summary>
        public override string description(int i)
        {
            return (key(i) is Node ? "Node " : "Link ") + i;
        }
    }
}
