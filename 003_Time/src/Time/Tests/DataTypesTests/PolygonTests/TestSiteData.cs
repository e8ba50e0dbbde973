/*
 * Tests SiteData, which holds a value for each site of a Sites collection, and feeds the inherited
 * GenericDataTests through the lhs and rhs overrides. Both data objects are tied to the single
 * Sites instance made in SetUp: data through the constructor and data2 through blankData. lhs and
 * rhs fill the sites on first use, so both operands see the same four sites.
 */
using NUnit.Framework;

using TIME.DataTypes.Polygons;
using TIME.Core;
using TIME.DataTypes;

namespace TIME.Tests.DataTypesTests.PolygonTests {
	/// <summary>
	/// Summary description for TestSiteData.
	/// </summary>
	[TestFixture]
	public class TestSiteData : GenericDataTests {
		private Coordinate[] coords = new Coordinate[] { 
			new Coordinate(-4.0, 1.0),
			new Coordinate(3.0, 4.0),
			new Coordinate(2.0, -3.0),
			new Coordinate(-1.0, -2.0)};

		private SiteData data;
		private SiteData data2;
		private Sites sites;

		[SetUp]
		protected override void SetUp() {
			sites = new Sites();
			data = new SiteData(sites);
			data2 = (SiteData) sites.blankData();
		}

		protected override Data lhs() {
			if(sites.count() == 0) {
				fillSites();
			}
			return data;
		}

		protected override Data rhs() {
			if(sites.count() == 0) {
				fillSites();
			}
			return data2;
		}

		public void fillSites() {
			foreach(Coordinate c in coords) {
				sites.add(c);
			}
		}

		[Test] public void testCount() {
			// itemCount follows the Sites collection, moving from 0 to 4 as sites are added,
			// without any write to data.
			Assert.AreEqual(0, data.itemCount(), "Count should be 0");
			fillSites();
			Assert.AreEqual(4, data.itemCount(), "Count should be 4");
		}

		[Test] public void testSetAndRetrieve() {
			fillSites();
			for(int i = 0; i < 4; i++) {
				// Each index starts at NullValue and then returns the value written to it as a
				// double.
				Assert.AreEqual(data.NullValue, data[i], "Should initially be null");
				data[i] = i;
				Assert.AreEqual((double)i, data[i], "Should now be " + i);
			}
		}

		[Test] public void testUpdate() {
			// testCount leaves four sites, so the site added next is index 4, which reads as
			// NullValue. Changing an existing site's N afterwards must not change the count.
			testCount();

			sites.add(new Coordinate(10, 10));
			Assert.AreEqual(data.NullValue, data[4], "Should not throw exception and should return NULLVALUE");

			int count = data.itemCount();
			this.coords[0].N = 30;
			Assert.AreEqual(count, data.itemCount(), "Count should be unchanged");
		}
	}
}
