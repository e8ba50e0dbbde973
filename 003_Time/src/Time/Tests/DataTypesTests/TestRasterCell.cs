/*
 * NUnit tests for RasterCell's value equality, hashing, mutable coordinates, component-wise
 * arithmetic and the mapping between the eight unit offsets and numeric direction codes. One table
 * of offset-to-code pairs drives both directions of that mapping: direction() must turn each cell
 * into its code, and neighbourRasterCell must turn each code back into that cell. SetUp rebuilds
 * origin before every test, because several tests change it.
 */
using System.Collections;
using NUnit.Framework;
using TIME.DataTypes;
using TIME.Tests.TestHelpers;

namespace TIME.Tests.DataTypesTests
{
	public class TestRasterCell:TIMETestCase
	{
		/// <summary>
		/// Built once per fixture instance in the constructor and only read afterwards, so tests
		/// can share it.
		/// </summary>
		protected Hashtable angleTestData;
		protected RasterCell origin;

		[SetUp]
		protected override void SetUp()
		{
			// A fresh cell is needed each time; testEquality and testSet change origin's Column
			// and Row, which would otherwise leak into later tests.
			origin = new RasterCell(0, 0);
		}

		[TearDown]
		protected override void TearDown(){}

		public TestRasterCell()
		{
			this.initialiseAngleTestData();
		}
	
		protected void initialiseAngleTestData()
		{
			// Nine entries: the origin plus eight neighbours. The origin's code is 0, so the
			// neighbourRasterCell check expects code 0 to give back [0,0].
			angleTestData = new Hashtable(9);
			
			angleTestData[new RasterCell(0,0)] = 0d;
			
			angleTestData[new RasterCell(1,1)] = 4d;
			angleTestData[new RasterCell(0,1)] = 3d;
			angleTestData[new RasterCell(-1,1)] = 2d;
			angleTestData[new RasterCell(-1,0)] = 1d;

			angleTestData[new RasterCell(-1,-1)] = 8d;
			angleTestData[new RasterCell(0,-1)] = 7d;
			angleTestData[new RasterCell(1,-1)] = 6d;
			angleTestData[new RasterCell(1,0)] = 5d;
		}

		protected void checkDirection(RasterCell v,double expected) 
		{
			// Direction codes are compared as doubles, within the base class's
			// TEN_POWER_MINUS_EIGHT tolerance.
			Assert.AreEqual(expected, v.direction(),
				TEN_POWER_MINUS_EIGHT,
				"Origin Direction for "+v);
		}

		protected void checkNeighbourRasterCell(double angle, RasterCell expected) 
		{
			Assert.AreEqual(expected, RasterCell.neighbourRasterCell(angle),
				"Neighbour RasterCell for "+angle);
		}

		[Test]
		public void testAddition() 
		{
			RasterCell a =new RasterCell(5,3);
			RasterCell b =new RasterCell(10,6);

			Assert.AreEqual(a, origin + a,"[0,0] + [5,3]");
			// Addition is component-wise: [5,3] + [5,3] gives [10,6].
			Assert.AreEqual(b, a + a,"[5,3] + [5,3]");
		}
	
		[Test] 
		public void testAngle135DegreeBoundaries() 
		{ 
			checkDirection(new RasterCell(-1,1), 2d); 
		}

		[Test] 
		public void testAngle180DegreeBoundaries() 
		{ 
			checkDirection(new RasterCell(-1,0), 1d);
		}

		[Test] 
		public void testAngle225DegreeBoundaries() 
		{ 
			checkDirection(new RasterCell(-1,-1), 8d);
		}

		[Test] 
		public void testAngle270DegreeBoundaries() 
		{ 
			checkDirection(new RasterCell(0,-1), 7d);
		}
	
		[Test] 
		public void testAngle315DegreeBoundaries() 
		{ 
			checkDirection(new RasterCell(1,-1), 6d);
		}

		[Test] 
		public void testAngle360DegreeBoundaries()
		{ 
			checkDirection(new RasterCell(1,0), 5d);
		}

		[Test] 
		public void testAngle45DegreeBoundaries() 
		{ 
			checkDirection(new RasterCell(1,1), 4d);
		}

		[Test] 
		public void testAngle90DegreeBoundaries() 
		{ 
			checkDirection(new RasterCell(0,1), 3d); 
		}

		[Test] 
		public void testAngleOrigin() 
		{
			Assert.AreEqual(0d, origin.direction(), TEN_POWER_MINUS_EIGHT,"[0,0] has no angle with Origin"); 
		}

		[Test] 
		public void testEquality() 
		{
			RasterCell originCopy =new RasterCell(0,0);

			Assert.AreEqual(origin, origin, "reference equality");
			Assert.AreEqual(origin, originCopy,"object equality");

			// The change must break equality, so Equals compares current coordinate values and not
			// identity.
			origin.Column = 5;
			Assert.AreNotEqual(origin, originCopy,"not equals");
			originCopy.Column += 5;
			Assert.AreEqual(origin, originCopy, "equal after change"); 
		}

		[Test] 
		public void testFindDirections() 
		{
			// Hashtable enumeration order is not fixed; each entry is checked independently, so
			// order does not matter.
			foreach (DictionaryEntry entry in angleTestData) {
				checkDirection ((RasterCell)entry.Key, (double)entry.Value);
			}
		}

		[Test] 
		public void testFindNeighbourRasterCells() 
		{
			foreach (DictionaryEntry entry in angleTestData) {
				checkNeighbourRasterCell ((double)entry.Value, (RasterCell)entry.Key);
			}
		}

		[Test] 
		public void testGet() 
		{ 
			Assert.IsTrue(origin.Column == 0);
			Assert.IsTrue(origin.Row == 0);
		}
	
		[Test] 
		public void testHashCodes()
		{
			// The same two numbers in swapped positions must still give two distinct keys that
			// each find their own value.
			RasterCell tenFour =new RasterCell(10,4);
			RasterCell fourTen =new RasterCell(4,10);
			Hashtable table =new Hashtable(3);

			table[tenFour] = "tenFour";
			table[fourTen] = "fourTen";

			Assert.AreEqual("tenFour", table[tenFour],"Recovers tenFour");
			Assert.AreEqual("fourTen", table[fourTen],"Recovers fourTen");
		}
	
		[Test]
		public void testSet()
		{
			Assert.IsTrue(origin.Column == 0);
			Assert.IsTrue(origin.Row == 0);

			origin.Column += 5;
			origin.Row -= 10;

			Assert.IsTrue(origin.Column == 5);
			Assert.IsTrue(origin.Row == -10);
		}
	
		[Test] 
		public void testSubtraction() 
		{
			RasterCell a =new RasterCell(5,3);
			RasterCell b =new RasterCell(10,6);
			
			Assert.AreEqual(a, a - origin,"[5,3] - [0,0] ");
			// Subtraction is component-wise: [10,6] - [5,3] gives [5,3].
			Assert.AreEqual(a, b - a,"[10,6] - [5,3]");
		}
	}
}
