/*
 * Tests Sites as a collection of points. SetUp gives each test an empty instance, and fillSites
 * adds the same four coordinates in order. The tests then check the bounds, clearing, the count,
 * item order, compatibility between collections and the needsUpdating flag that marks stale
 * bounds.
 */
using NUnit.Framework;

using TIME.DataTypes.Polygons;
using TIME.DataTypes;

namespace TIME.Tests.DataTypesTests.PolygonTests {
	/// <summary>
	/// Summary description for TestSites.
	/// </summary>
	[TestFixture]
	public class TestSites {
		/// <summary>
		/// Coordinates are given as (E, N). E ranges from -4 to 3 and N from -3 to 4, which
		/// testBounds expects as west/east and south/north.
		/// </summary>
		private Coordinate[] coords = new Coordinate[] { 
			new Coordinate(-4.0, 1.0),
			new Coordinate(3.0, 4.0),
			new Coordinate(2.0, -3.0),
			new Coordinate(-1.0, -2.0)};

		private Sites sites;

		[SetUp]
		protected void SetUp() {
			sites = new Sites();
		}

		[TearDown]
		protected void TearDown() {
		}

		public void fillSites() {
			foreach(Coordinate c in coords) {
				sites.add(c);
			}
		}

		[Test] public void testBounds() {
			fillSites();

			Assert.AreEqual(4.0, sites.north, "North is 4");
			Assert.AreEqual(-3.0, sites.south, "South is -3");
			Assert.AreEqual(-4.0, sites.west, "West is -4");
			Assert.AreEqual(3.0, sites.east, "East is 3");
		}

		[Test] public void testClear() {
			fillSites();

			sites.Clear();
			Assert.AreEqual(0, sites.count(), "Element count is 0");
		}

		[Test] public void testCompatible() {
			fillSites();
			Assert.AreEqual(true, sites.IsCompatibleWith(sites), "The same object should be compatable.");

			Sites copy = new Sites();
			Assert.AreEqual(false, sites.IsCompatibleWith(copy), "The empty copy object should NOT be compatable.");

			// copy keeps the filled instance, while sites is replaced and refilled with the same
			// coordinate objects. Two distinct collections with the same contents are expected to
			// be compatible, whereas an empty one is not.
			copy = sites;
			sites = new Sites();
			fillSites();

			Assert.IsTrue(sites != copy, "Assure copy and arcs are different objects");
			Assert.IsTrue(sites.IsCompatibleWith(copy), "The filled copy object should be compatable.");
		}

		[Test] public void testCount() {
			Assert.AreEqual(0, sites.count(), "Element count is 0");

			fillSites();
			Assert.AreEqual(4, sites.count(), "Element count should be 4");
		}

		[Test] public void testItemRetrieval() {
			fillSites();
			for(int i = 0; i < 4; i++) {
				// item is expected to return the coordinates in the order they were added.
				Assert.AreEqual(coords[i], sites.item(i), "Retrieve point " + i);
			}
		}

		[Test] public void testUpdating() {
			fillSites();
			// needsUpdating is set after the additions and cleared by the first bound read, and a
			// further read leaves it clear.
			Assert.IsTrue(sites.needsUpdating, "Need to update");
			double d = sites.north;
			Assert.AreEqual(false, sites.needsUpdating, "No need to update");
			d = sites.south;
			Assert.AreEqual(false, sites.needsUpdating, "No need to update");
		}
	}
}
