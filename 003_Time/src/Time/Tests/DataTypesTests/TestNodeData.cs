/*
 * Runs the inherited data tests on two blank NodeData objects built from a ten-node set. It also
 * checks that a value stored for a node can be read back either by that node or by its position in
 * the set.
 */
using NUnit.Framework;
using TIME.Core;
using TIME.DataTypes;
using TIME.Tests.TestHelpers;
using TIME.DataTypes.NodeLinkNetwork;

namespace TIME.Tests.DataTypesTests
{
    [TestFixture]
    public class TestNodeData : GenericDataTests
    {
        private NodeData _lhs, _rhs;
        private NodeSet nodeSet;

        [SetUp]
        override protected void SetUp()
        {
            nodeSet = new NodeSet();
            for (int i = 0; i < 10; i++)
            {
                // Node i lies at (i,i) with elevation i, so every index has a different position
                // and elevation.
                nodeSet.add(new Node(new Coordinate(i, i), (double)i, "test", 0));
            }
            _lhs = (NodeData)nodeSet.blankData();
            _rhs = (NodeData)nodeSet.blankData();
        }

        [TearDown]
        override protected void TearDown()
        {
            this.nodeSet = null;
            this._lhs = this._rhs = null;
        }

        override protected Data lhs()
        { return _lhs; }

        override protected Data rhs()
        { return _rhs; }

        #region Treat Node Data As Map
        [Test]
        public void testNodeRamp()
        {
            Node fifth = nodeSet.node(5);
            _lhs.setNode(fifth, 15.0);
            Assert.AreEqual(15.0, _lhs.itemForNode(fifth), "Retrieve using node");
            // The indexer uses the node's position in the set, and node(5) is the sixth node
            // added.
            Assert.AreEqual(15.0, _lhs[5], "Retrive using index");           
        }
        #endregion

    }   // TestNodeData
}   // TIME.Tests.DataTypesTests
