using System;

namespace TIME.DataTypes.NodeLinkNetwork
{
    /// <summary>
    /// A value for each node of a NodeSet.
    /// </summary>
    [Serializable]
    public class NodeData : BasicData
    {
        public NodeData(NodeSet nodes) : base(nodes)
        {
        }

        public double itemForNode(Node n)
        {
            return itemForKey(n);
        }

        public void setNode(Node n, double val)
        {
            setItemForKey(n, val);
        }
    }
}
