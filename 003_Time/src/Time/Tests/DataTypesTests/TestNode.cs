/*
 * Checks Node geometry and equality: a default node sits at the origin, planar and 3D distances
 * are Euclidean, and identical constructor arguments still give unequal nodes.
 */
using NUnit.Framework;
using TIME.DataTypes;
using TIME.DataTypes.NodeLinkNetwork;
using TIME.Tests.TestHelpers;

namespace TIME.Tests.DataTypesTests
{
    [TestFixture]
    public class TestNode
    {
        Node eight_six;
        Node origin;

        [SetUp]
        protected void SetUp()
        {
            origin = new Node();
            eight_six = new Node();
            eight_six.location.E = 8;
            eight_six.location.N = 6;
        }

        [Test]
        public void testLocation()
        {
            Assert.AreEqual(0.0, origin.location.E, "default node at origin, E");
            Assert.AreEqual(0.0, origin.location.N, "default node at origin, N");
        }

        [Test]
        public void testDistance2D()
        {
            // (8,6) forms a 6-8-10 right triangle, so sqrt(64 + 36) = 10.
            Assert.AreEqual(10.0, eight_six.distance2D(origin), "|(8,6) - (0,0)| = 10", 1e-6);
        }

        [Test]
        public void testDistance3D()
        {
            Assert.AreEqual(10.0, eight_six.distance3D(origin), 1e-6, "|(8,6) - (0,0)| = 10");
            Node t = new Node();
            t.location.E = 2; t.location.N = 3; t.elevation = 6;
            // sqrt(4 + 9 + 36) = sqrt(49) = 7, so elevation acts as the third axis.
            Assert.AreEqual(7.0, t.distance3D(origin), 1e-6, "|(2,3,6) - (0,0,0)| = 7");
        }

        [Test]
        public void testEquality()
        {
            // Equals compares references, so matching location, elevation and other arguments do
            // not make two nodes equal.
            Assert.AreNotEqual(new Node(), new Node(),
                "Two new nodes are not .Equal() - Reference equality");
            Node n1 = new Node(new Coordinate(1, 1), 5, "test", 0);
            Node n2 = new Node(new Coordinate(1, 1), 5, "test", 0);
            Assert.AreNotEqual(n1, n2,
                "Two new nodes are not .Equal() - Reference equality");
        }
    }
}
