/*
 * Checks that LinearMap holds its length as runs of equal values: setting a range splits the zone
 * it falls in, neighbouring zones with the same value join into one, and a range reaching past the
 * length is refused with an AmnesiaException.
 */
using NUnit.Framework;

namespace TIME.Amnesia.Tests
{
    [TestFixture]
    public class LinearMapTests
    {
        [Test]
        public void SetValueSplitsZonesAndMergesEqualNeighbours()
        {
            LinearMap<string> map = new LinearMap<string>();
            map.SetLength(10, null);
            LinearMap<string>.Zone zone = map.SetValue(2, 3, "a");
            Assert.AreEqual(2, zone.Start);
            Assert.AreEqual(3, zone.Size);
            Assert.AreEqual(3, map.ZoneCount); // null | a | null
            map.SetValue(5, 2, "b");
            map.SetValue(7, 1, "a");
            Assert.AreEqual(5, map.ZoneCount); // null | a | b | a | null

            // Covering b with a swallows it, and both a zones become one.
            zone = map.SetValue(3, 4, "a");
            Assert.AreEqual(3, map.ZoneCount);
            // The merged zone starts at 2 with size 6, so it covers positions 2 to 7, and asking
            // for position 7 returns that same zone object.
            Assert.AreSame(zone, map.GetZone(7));
            Assert.AreEqual(2, zone.Start);
            Assert.AreEqual(6, zone.Size);
            Assert.IsNull(map.GetValue(9));
            Assert.IsTrue(map.InternalTest());

            map.SetValue(0, 10, null);
            Assert.AreEqual(1, map.ZoneCount);
            Assert.Throws<AmnesiaException>(delegate { map.SetValue(8, 5, "c"); });
        }
    }
}
