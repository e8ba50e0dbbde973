/*
 * Tests IDictionaryReflectedItem, which reaches one key of a Hashtable field through a
 * ReflectedField. Reads and writes are expected to stay in step with the live table in both
 * directions. Reading while the field is still null must raise NullReferenceException.
 */
using System;
using System.Collections;
using NUnit.Framework;
using TIME.Tests.TestHelpers;
using TIME.Tools.Reflection;

namespace TIME.Tools.Tests.Reflection
{
	public class ExampleClassWithHashtableField
	{
		public Hashtable rainfall;
	}

	[TestFixture]
	public class TestIDictionaryReflectedItem : TIMETestCase
	{
		private ExampleClassWithHashtableField objHash;
		private object testKey1;
		private object testKey2;
		private object testKey3;

		private ReflectedField rainfallField;
		
		private IDictionaryReflectedItem testKeyElement;
		
		[SetUp]
		protected override void SetUp ()
		{
			objHash = new ExampleClassWithHashtableField ();
			// Plain objects compare by reference, so only this exact instance finds its entry.
			testKey1 = new object ();
			testKey2 = new object ();
			testKey3 = new object ();

			Type tObjArray = typeof (ExampleClassWithHashtableField);
			this.rainfallField = new ReflectedField (tObjArray.GetField ("rainfall"), objHash);
			
			// Created while rainfall is still null; the non-null test assigns the table later and
			// the item still sees it.
			testKeyElement = new IDictionaryReflectedItem (rainfallField, testKey2);
		}
		
		/// <summary>
		/// Passes only on NullReferenceException; any other exception escapes and fails the calling
		/// test.
		/// </summary>
		public void accessIndexNull (IDictionaryReflectedItem reflectedItem, string typeColl)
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
			objHash.rainfall = new Hashtable ();
			objHash.rainfall [testKey1] = 0.0;
			objHash.rainfall [testKey2] = 0.0;
			objHash.rainfall [testKey3] = 0.0;
			
			Assert.AreEqual (0.0, (double)objHash.rainfall [testKey2], 1e-10, "2nd item in hash starts off 0");
			Assert.AreEqual (0.0, (double)testKeyElement.itemValue, 1e-10,	"fifthArrayElement.itemValue is 0");
			
			// A write through the item must appear in the table under the same key, and a direct
			// table write must appear in the item.
			testKeyElement.itemValue = 5.0;
			
			Assert.AreEqual (5.0, (double)objHash.rainfall [testKey2], 1e-10, "5th item Array is now 5");
			
			objHash.rainfall [testKey2] = 10.0;
			
			Assert.AreEqual (10.0, (double)testKeyElement.itemValue, 1e-10, "fifthArrayElement.itemValue is now 10");
		}

		[Test]
		public void testAccessArrayIndexNull ()
		{
			accessIndexNull (testKeyElement, "Hashtable");
		}
	}
}
