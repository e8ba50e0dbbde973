/*
 * Checks that Node and Link compare by reference: separately built instances with identical
 * arguments, and links built over the same two nodes, are all unequal.
 */
using NUnit.Framework;

using TIME.DataTypes.NodeLinkNetwork;
using TIME.DataTypes;

namespace TIME.Tests.DataTypesTests
{
    [TestFixture]
    public class TestLink
    {
        [Test]
        public void testEquality()
        {
            Assert.AreNotEqual(new Node(), new Node(), "Two new nodes are not .Equal() - Reference equality");
            Node n1 = new Node(new Coordinate(1,1),5.0d, "test", 0);
            Node n2 = new Node(new Coordinate(1,1),5.0d, "test", 0);
            Assert.AreNotEqual(n1, n2, "Two new nodes are not .Equal() - Reference equality");

            // Both links share the same node objects, so their inequality cannot come from how
            // nodes compare.
            Link l1 = new Link(n1, n2);
            Link l2 = new Link(n1, n2);
            Assert.AreNotEqual(l1, l2, "Two links are not .Equal() - Reference equality");
        }
    }
}
