/*
 * Exercises NodeSet: adding and retrieving nodes by index, compatibility between sets, and the
 * weight each node receives; SetUp gives every test a new empty set.
 */
using NUnit.Framework;
using TIME.DataTypes;
using TIME.Tests.TestHelpers;
using TIME.DataTypes.NodeLinkNetwork;

namespace TIME.Tests.DataTypesTests
{
[TestFixture]
public class TestNodeSet : TIMETestCase
{
    private NodeSet ns;

    [SetUp]
    override protected void SetUp()
    {
        ns = new NodeSet();
    }

    [TearDown]
    override protected void TearDown()
    {
        ns = null;
    }

    #region Test Cases
    /// <summary>
    /// This helper is not a test itself; both add tests call it, so the same checks run against
    /// sets built by either constructor.
    /// </summary>
    protected void checkAddNode()
    {
        Node node = new Node();
        ns.add(node);
        Assert.AreEqual(1, ns.count(), "Count now 1");
        Assert.AreEqual(node, ns.node(0), "Item at 0 is newnode");
    }

    [Test]
    public void testAddNode()
    {
        checkAddNode();
    }

    [Test]
    public void testAddNodeAltConstructor()
    {
        // Casting null to Network selects the constructor overload that takes a Network, so this
        // test covers that constructor when it is given null.
        ns = new NodeSet((Network)null);
        checkAddNode();       
    }

    [Test]
    public void testCompatible()
    {
        Assert.IsTrue(ns.IsCompatibleWith(ns), "ns.compatible(ns)");
        NodeSet other = new NodeSet();
        other.add(new Node());
        Assert.IsTrue(!ns.IsCompatibleWith(other), "!ns.compatible(other)");
        ns.add(new Node());
        // Each set now holds its own separate default Node, and Node equality is by reference, so
        // compatibility here does not depend on the two sets sharing node objects.
        Assert.IsTrue(ns.IsCompatibleWith(other), "ns.compatible(other) after adding identical nodes");
    }

    [Test]
    public void testEmptiness()
    {
        Assert.AreEqual(
            0,
            ns.count(),
            "New node set is empty"
        );
    }


    [Test]
    public void testRetrieveNode()
    {
        for( int i = 0; i < 10; i++ ) 
        {
            ns.add( new Node(new Coordinate(i,i), (double) i, i.ToString(), i));
        }
        for( int i = 0; i < ns.count(); i++ ) {
            Node n = ns.node(i);
            // indexOf reverses node(i) for every stored node.
            Assert.AreEqual(i, ns.indexOf(n), "Found index of node "+i);
        }
    }

    [Test]
    public void testUniformWeight()
    {
        for( int i = 0; i < 10; i++ )
        {
            Node n = new Node();
            ns.add(n);
            // Inside this loop only the node just added is checked; the second loop confirms that
            // later adds left every weight at 1.0.
            Assert.AreEqual(1.0, ns.weight(i), "Weight uniform during adds");
        }

        for( int i = 0; i < 10; i++ )
        {
            Assert.AreEqual(1.0, ns.weight(i), "Weight uniform after adds");
        }
    }

    #endregion
}   // TestNodeSet
}   // TIME.Tests.DataTypesTests
