/*
 * Builds node-link networks for two fixtures. One runs the inherited data tests on two blank
 * NetworkData objects taken from a five-level binary tree. The other checks a Network's counts,
 * bounds and compatibility. treeNetwork adds a root and hands it to completeNetwork, which
 * recursively adds two children per node, each linked back to its parent; SetUp rebuilds the
 * network before every test.
 */
using System;
using NUnit.Framework;
using TIME.Core;
using TIME.DataTypes;
using TIME.Tests.TestHelpers;
using TIME.DataTypes.NodeLinkNetwork;

namespace TIME.Tests.DataTypesTests
{
[TestFixture]
public class TestNetworkData : GenericDataTests
{ 
    private NetworkData _lhs, _rhs;
    private Network network;

    override protected Data lhs() 
    { return _lhs; }

    override protected Data rhs()
    { return _rhs; }

    [SetUp]
    override protected void SetUp()
    {
        network = treeNetwork(5);
        // The cast throws if blankData returns anything other than a NetworkData.
        this._lhs = (NetworkData)network.blankData();
        this._rhs = (NetworkData)network.blankData();
    }

    [TearDown]
    override protected void TearDown()
    {
        this.network = null;
        this._lhs = this._rhs = null;
    }

    #region Test Fixture Methods

    /// <summary>
    /// With levels 5 the tree has 1 + 2 + 4 + 8 + 16 = 31 nodes and 30 links, while levels 1 or
    /// less leaves the root alone.
    /// </summary>
    public static Network treeNetwork(int levels) 
    {
        Network net = new Network();
        Node root = new Node();
        net.Add(root);
        completeNetwork(net, root, levels-1);
        return net;
    }
    public static void completeNetwork(
        Network net, Node parent, int levels) 
    {
        if(levels <= 0) return; // Reached bottom of recursion
        // The sideways offset halves at each level, so with 4 levels left the children sit at E∓8,
        // then ∓4, ∓2 and ∓1; the leaves land on distinct odd E values from -15 to 15, each level
        // one unit further north and one unit higher.
        double hmod = Math.Pow(2.0, levels-1);
        Node m1 = new Node(
            new Coordinate(parent.location.E - hmod, parent.location.N + 1), 
            parent.elevation + 1, "test", 0);
        net.Add(m1);
        net.Add(new Link(m1, parent));
        // The first child's whole subtree is added before the second child is created, so nodes
        // are stored in depth-first order.
        completeNetwork(net, m1, levels-1);
        Node m2 = new Node(
            new Coordinate(parent.location.E + hmod, parent.location.N + 1), 
            parent.elevation + 1, "test", 0);
        net.Add(m2);
        net.Add(new Link(m2, parent));
        completeNetwork(net, m2, levels-1);
    }

    #endregion
}   // TestNetworkData


[TestFixture]
public class TestNetworkGeometry : TIMETestCase
{
    Network network;

    [SetUp]
    override protected void SetUp()
    {
        this.network = new Network();
    }

    [TearDown]
    override protected void TearDown()
    {
        this.network = null;
    }

    [Test]
    public void testAddLink()
    {
        network.Add(new Node(new Coordinate(10,10), 5, "test", 0));
        network.Add(new Node(new Coordinate(5,5), 0, "test", 0));
        network.Add(new Link(network.node(0), network.node(1)));

        // count() covers nodes and links together, so 2 + 1 = 3.
        Assert.AreEqual(3, network.count(), "Network has 3 elements");
        Assert.AreEqual(2, network.countNodes(), "Network has 2 nodes");
        Assert.AreEqual(1, network.countLinks(), "Network has 1 link");
    }

    [Test]
    public void testAddNode()
    {
        network.Add(new Node(new Coordinate(10,10), 5, "test", 0));
        network.Add(new Node(new Coordinate(5,5), 0, "test", 0));

        Assert.AreEqual(2, network.count(), "Network has 2 elements");
        Assert.AreEqual(2, network.countNodes(), "Network has 2 nodes");
        Assert.AreEqual(0, network.countLinks(), "Network has 0 links");
    }

    [Test]
    public void testBounds()
    {
        network.Add(new Node(new Coordinate(3,4), 5, "test", 0));
        network.Add(new Node(new Coordinate(1,6), 0, "test", 0));

        // North and South are the largest and smallest N of (3,4) and (1,6), East and West the
        // largest and smallest E, each checked to within TEN_POWER_MINUS_TWELVE.
        Assert.AreEqual(6, network.North, TEN_POWER_MINUS_TWELVE, "Northern boundary");
        Assert.AreEqual(4, network.South, TEN_POWER_MINUS_TWELVE, "Southern boundary");
        Assert.AreEqual(1, network.West, TEN_POWER_MINUS_TWELVE, "Western boundary");
        Assert.AreEqual(3, network.East, TEN_POWER_MINUS_TWELVE, "Eastern boundary");
    }

    [Test]
    public void testCompatible()
    {
        Network net = TestNetworkData.treeNetwork(5);

        Assert.IsTrue(!net.IsCompatibleWith(network), "tree network not compatible with empty");

        Node parent = new Node();
        network.Add(parent);
        // A root followed by completeNetwork with 4 levels repeats treeNetwork(5) step by step,
        // giving a separate network of the same shape and node order.
        TestNetworkData.completeNetwork(network, parent, 4);

        Assert.IsTrue(network.IsCompatibleWith(net), "Networks compatible");
    }

    [Test]
    public void testEmptiness()
    {
        Assert.AreEqual(0, network.count(), "Network is empty");
        Assert.AreEqual(0, network.countNodes(), "Network has no nodes");
        Assert.AreEqual(0, network.countLinks(), "Network has no links");
    }
}   // TestNetworkGeometry
}   // TIME.Tests.DataTypesTests
