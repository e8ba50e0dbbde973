/*
 * Tests IndexedReflectedItem at index 4 over a double[] field and an ArrayList field. Writes
 * through the item must reach the collection, and direct writes must be visible through the item.
 * Reading while the field is null must raise NullReferenceException. The constructor must reject a
 * rectangular multi-dimensional array with ArgumentException.
 */
using System;
using System.Collections;
using NUnit.Framework;
using TIME.Tests.TestHelpers;
using TIME.Tools.Reflection;

namespace TIME.Tools.Tests.Reflection
{
	public class ExampleClassWithIndexedField
	{
		public double[] rainfall;
	}

	public class ExampleClassWithIListField
	{
		public ArrayList rainfall;
	}

	public class ExampleClassWithMultiDimField
	{
		public double[,,] rainfall;
	}

	[TestFixture]
	public class TestIndexedReflectedItem : TIMETestCase
	{
		private ExampleClassWithIndexedField objArray;
		private ExampleClassWithIListField objArrayList;
		private ExampleClassWithMultiDimField objMultiList;
		
		private ReflectedField rainfallField;

		private IndexedReflectedItem fifthArrayElement;
		private IndexedReflectedItem fifthArrayListElement;

		[SetUp]
		protected override void SetUp ()
		{
			objArray = new ExampleClassWithIndexedField ();
			objArrayList = new ExampleClassWithIListField ();
			objMultiList = new ExampleClassWithMultiDimField ();

			Type tObjArray = typeof (ExampleClassWithIndexedField);
			// rainfallField is reassigned below, so fifthArrayElement keeps the array field and
			// fifthArrayListElement the ArrayList field.
			this.rainfallField = new ReflectedField (tObjArray.GetField ("rainfall"), objArray);
			fifthArrayElement = new IndexedReflectedItem (rainfallField, 4);
			
			tObjArray = typeof (ExampleClassWithIListField);
			this.rainfallField = new ReflectedField (tObjArray.GetField ("rainfall"), objArrayList);
			fifthArrayListElement = new IndexedReflectedItem (rainfallField, 4);
		}
		
		public void accessIndexNull (IndexedReflectedItem reflectedItem, string typeColl)
		{
			bool exceptionThrown = false;
			try {
				double dummy = (double)reflectedItem.itemValue;
			} catch (NullReferenceException) {
				exceptionThrown = true;
			}
			Assert.IsTrue (exceptionThrown, "Expected null reference exception when accessing uninitialised " + typeColl);
		}
		
		[Test]
		public void testAccessArrayIndexNonNull ()
		{
			objArray.rainfall = new double[10];
			
			Assert.AreEqual (0.0, objArray.rainfall [4], 1e-10, 
			                 "5th item in Array starts off 0");
			Assert.AreEqual (0.0, (double)fifthArrayElement.itemValue, 1e-10, 
			                 "fifthArrayElement.itemValue is 0");
			
			// An int 5 is written through the item, and the double array is then expected to read
			// 5.0.
			fifthArrayElement.itemValue = 5;
			
			Assert.AreEqual (5.0, objArray.rainfall [4], 1e-10, "5th item Array is now 5");
			
			objArray.rainfall [4] = 10.0;
			
			Assert.AreEqual (10.0, (double)fifthArrayElement.itemValue, 1e-10, "fifthArrayElement.itemValue is now 10");
		}
		
		[Test]
		public void testAccessArrayIndexNull ()
		{
			accessIndexNull (fifthArrayElement, "Array");
		}
		[Test]
		public void testAccessArrayListIndexNonNull ()
		{
			// Built from double[10], so the list holds ten 0.0 entries and index 4 exists.
			objArrayList.rainfall = new ArrayList (new double[10]);
			
			Assert.AreEqual (0.0, (double)objArrayList.rainfall [4], 1e-10, 
			                 "5th item in ArrayList starts off 0");
			Assert.AreEqual (0.0, (double)fifthArrayListElement.itemValue, 1e-10,
			                 "fifthArrayListElement.itemValue is 0");

			fifthArrayListElement.itemValue = 5.0;

			Assert.AreEqual (5.0, (double)objArrayList.rainfall [4], 1e-10, 
			                 "5th item ArrayList is now 5");
							 
			objArrayList.rainfall [4] = 10.0;	
							 
			Assert.AreEqual (10.0, (double)fifthArrayListElement.itemValue, 1e-10,
			                 "fifthArrayListElement.itemValue is now 10");
		}

		[Test]
		public void testAccessArrayListIndexNull ()
		{
			accessIndexNull (fifthArrayListElement, "ArrayList");
		}
		
		[Test]
		public void testMultiDimensionalIndexNonNull ()
		{
			Type tObjArray = typeof (ExampleClassWithMultiDimField);
			ReflectedField rainfallFieldMultiList = new ReflectedField (tObjArray.GetField ("rainfall"),objMultiList);
			
			// The constructor must throw ArgumentException. Assert.IsTrue(false) raises a
			// different exception type, so it escapes the catch and fails the test.
			try {
				IndexedReflectedItem unused = new IndexedReflectedItem (rainfallFieldMultiList, 4);
				Assert.IsTrue (false, "IndexedReflectedItem must not reflect on multi-dimensional (rectangular) arrays");
			} catch (ArgumentException) {
				// good!
			}
		}
    }
}
