/*
 * Collects the nodes of one network as the keys of a geometry, so data made by blankData holds one
 * value per node, in the order the nodes were added. Compatibility with another set goes by index
 * and compares where the nodes stand, not which objects they are.
 */
using System;
using TIME.Core;

namespace TIME.DataTypes.NodeLinkNetwork
{
    /// <summary>
    /// A collection of nodes, the points of a single node-link network.
    /// </summary>
    [Serializable]
    public class NodeSet : BasicGeometry
    {
        public NodeSet()
        {
        }

        public NodeSet(Network owner)
        {
            network = owner;
        }

        public virtual Network network { get; set; }

        /// <summary>
        /// A node already in the set is not added again, so each node appears once and its index
        /// stays fixed.
        /// </summary>
        public virtual void add(Node n)
        {
            if (!keys.Contains(n))
                keys.Add(n);
        }

        public virtual Node node(int i)
        {
            return (Node)keys[i];
        }

        public virtual int indexOf(Node n)
        {
            return keys.IndexOf(n);
        }

        public override Data blankData()
        {
            return new NodeData(this);
        }

        /// <summary>
        /// Both sets must list nodes standing at the same place and elevation at every index, so
        /// the same nodes in a different order don't match.
        /// </summary>
        public override bool IsCompatibleWith(IGeometry other)
        {
            NodeSet o = other as NodeSet;
            if (o == null || o.count() != count())
                return false;
            for (int i = 0; i < count(); i++)
                if (!node(i).compatible(o.node(i)))
                    return false;
            return true;
        }

        public override double weight(int i)
        {
            return 1;
        }

        public override string description(int i)
        {
            return "Node " + i;
        }
    }
}
