/*
 * Tests LinkSet as an ordered collection of links: adding, counting, lookup by index and by link,
 * per-link weight, and compatibility between sets. SetUp gives each test a fresh, empty set.
 * configureSimpleLinkSet is public and static, so the LinkData tests reuse the same chain of
 * links.
 */
using NUnit.Framework;

using TIME.DataTypes.NodeLinkNetwork;
using TIME.DataTypes;
using TIME.Tests.TestHelpers;

namespace TIME.Tests.DataTypesTests
{
    public class TestLinkSet : TIMETestCase
    {
        private LinkSet links;

        [SetUp]
        protected override void SetUp()
        {
            links = new LinkSet(); 
        }

        [TearDown]
        protected override void TearDown()
        {
            links = null;
        }

        /// <summary>
        /// Builds a chain: the first link joins the node at (0,0) to a default Node, and each later
        /// link joins node i to node i - 1. This gives count links over count + 1 nodes; count 0
        /// adds nothing.
        /// </summary>
        public static void configureSimpleLinkSet(LinkSet l, int count)
        {
            Node prev = new Node();
            Node current;
            for(int i=0; i < count; ++i) 
            {
                current = new Node(new Coordinate(i,i),i, "test", 0);
                l.add(new Link(current, prev));
                prev = current;
            }
        }

        [Test]
        public void testAddLink()
        {
            Node a = new Node(new Coordinate(10, 10),10.0d, "test", 0);
            Node b = new Node(new Coordinate(20, 20),10.0d, "test", 0);
            Link ln = new Link(a, b);
            links.add(ln);
            // The single link added here sits at index 0 and is the same object that was passed
            // in.
            Assert.AreEqual(1, links.count(), "Count now 1");
            Assert.AreEqual(ln, links.link(0), "Item at 0 is newlink");
        }

        [Test]
        public void testCompatible()
        {
            // A set is compatible with itself even when it is empty.
            Assert.IsTrue(links.IsCompatibleWith(links), "links.compatible(links)");

            TIME.DataTypes.NodeLinkNetwork.LinkSet other = new TIME.DataTypes.NodeLinkNetwork.LinkSet();
            other.add(new Link(new Node(), new Node(new Coordinate(1,1), 1.0d, "test", 0)));

            // An empty set is not compatible with a set holding one link.
            Assert.IsTrue(!links.IsCompatibleWith(other), "!links.compatible(other)");
            // The added link uses new Node objects that match only in their arguments, yet the
            // sets become compatible. Compatibility therefore does not rest on the reference
            // equality that TestLink shows for nodes.
            links.add(new Link(new Node(), new Node(new Coordinate(1,1), 1.0d, "test", 0)));
            Assert.IsTrue(links.IsCompatibleWith(other), "links.compatible(other) after adding identical links");
        }

        [Test]
        public void testEmptiness()
        {
            Assert.AreEqual(0, links.count(), "New link set is empty");
        }

        [Test]
        public void testRetrieveLink()
        {
            configureSimpleLinkSet(links, 10);
            // Each link read by position must map back to the same position through indexOf.
            for (int i = 0; i < links.count(); ++i)
            {
                Link l = links.link(i);
                Assert.AreEqual(i, links.indexOf(l), "Found index of link " + i);
            }
        }

        [Test]
        public void testUniformWeight() {
            configureSimpleLinkSet(links, 10);
            for (int i = 0; i < 10; ++i) {
                // Plain adds are expected to give every link weight 1.0, and the comparison is
                // exact.
                Assert.AreEqual(1.0d, links.weight(i), "Weight uniform after adds");
            }
        }
    }
}
