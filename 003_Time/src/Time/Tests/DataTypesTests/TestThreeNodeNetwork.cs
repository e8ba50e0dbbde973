/*
 * Builds a three-node network joined by two links and checks link lengths, a 3D node distance and
 * the item count. It then checks that blank network data and blank link data are indexed and
 * looked up consistently with the order in which items were added.
 */
using NUnit.Framework;
using TIME.DataTypes;
using TIME.DataTypes.NodeLinkNetwork;

namespace TIME.Tests.DataTypesTests
{
    [TestFixture]
    public class TestThreeNodeNetwork
    {
        [Test]
        public void testDistancesAndData()
        {
            Node a = new Node(new Coordinate(0, 0), 10, "a", 1);
            Node b = new Node(new Coordinate(3, 4), 22, "b", 2);
            Node c = new Node(new Coordinate(3, 0), 10, "c", 3);
            Network net = new Network();
            net.Add(a);
            net.Add(b);
            net.Add(c);
            Link ab = new Link(a, b), bc = new Link(b, c);
            net.Add(ab);
            net.Add(bc);

            Assert.AreEqual(5, ab.directLength(), 1e-12);
            Assert.AreEqual(4, bc.directLength(), 1e-12);
            // The plan distance is 5 and the height difference is 22 - 10 = 12, so sqrt(25 + 144)
            // = 13; the second Node argument therefore acts as the third coordinate.
            Assert.AreEqual(13, a.distance3D(b), 1e-12);
            // Five items: the three added nodes plus the two added links.
            Assert.AreEqual(5, net.count());

            NetworkData data = (NetworkData)net.blankData();
            for (int i = 0; i < data.itemCount(); i++)
                data[i] = i * 10;
            // Item i was set to i * 10, so item 2 reads 20 and item 4 reads 40.
            Assert.AreEqual(20, data[2]);
            Assert.AreEqual(40, data[4]);

            LinkSet links = new LinkSet(net);
            links.add(ab);
            links.add(bc);
            LinkData travel = (LinkData)links.blankData();
            travel.setItemForLink(bc, 2.5);
            // bc was the second link added to the set, so its value sits at index 1.
            Assert.AreEqual(2.5, travel[1]);
            Assert.AreEqual(travel.NullValue, travel.itemForLink(ab));
            Assert.AreSame(ab, links.upstreamLinks(bc)[0]);
        }
    }
}
