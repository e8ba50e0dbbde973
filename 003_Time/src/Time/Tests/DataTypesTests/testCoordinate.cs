/*
 * Checks that Coordinate compares by value, so that equal components make Coordinates equal and
 * let them find the same Hashtable entry.
 */
using System;
using System.Collections;
using NUnit.Framework;
using TIME.Tests.TestHelpers;
using TIME.DataTypes;

namespace TIME.Tests.DataTypesTests
{
	public class TestCoordinate:TIMETestCase
	{
		[Test] public void testEquality ()
		{
			Coordinate src = new Coordinate();
			Coordinate rhs = new Coordinate( 5, 10 );
			src.E = 5;
			src.N = 10;
			Assert.IsTrue( src.Equals( rhs ), "[5,10] equal" );
		}

		[Test] public void testEqualityAtOrigin ()
		{
			Coordinate src = new Coordinate();
			Coordinate rhs = new Coordinate( 0, 0 );
			Assert.IsTrue( src.Equals( rhs ), "Origins equal" );
		}

		[Test] public void testHashCode ()
		{
			Coordinate cor1 = new Coordinate( 5, 10 );
			Coordinate cor2 = new Coordinate( 5, 10 );
			Coordinate cor3 = new Coordinate( 10, 5 );
			Hashtable testHash = new Hashtable( 3 );
			testHash[cor2] = "rhs1";
			testHash[cor3] = "rhs2";
			// The lookup uses cor1, a separate object from key cor2, so it works only through
			// value-based Equals and GetHashCode; cor3 swaps the components and keeps its own
			// entry.
			Assert.AreEqual( "rhs1", testHash[cor1], "Recovers rhs1" );
			Assert.AreEqual( "rhs2", testHash[cor3], "Recovers rhs2" );
		}
	}
}
