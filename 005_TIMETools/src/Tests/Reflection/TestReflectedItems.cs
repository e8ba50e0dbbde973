/*
 * Shared tests for reflected items. Each subclass implements the four abstract factory methods,
 * and the [Test] methods here run once per concrete subclass against those items. The Ignore
 * attribute keeps the runner from trying to run this abstract class itself. The tests cover
 * reading and writing a value through a ReflectedAccessor, equality plus equal hash codes for
 * items on the same member and object, and inequality plus differing hash codes when either the
 * member or the object differs.
 */
using System;
using NUnit.Framework;
using TIME.Tests.TestHelpers;

using TIME.Tools.Reflection ;

namespace TIME.Tools.Tests.Reflection
{
    /// <summary>
    /// Test fixture for TIME's ReflectedItems
    /// </summary>
	[Ignore( "TestReflectedItems is an abstract class")]
    public abstract class TestReflectedItems : TIMETestCase
    {
		/// <summary>
		/// Must return an accessor whose itemValue is a boxed double equal to expected, or the
		/// casts in testReflectedItemGetSet throw InvalidCastException.
		/// </summary>
		abstract protected void reflectedAccessor ( out ReflectedAccessor item ,out object reflectedObject ,out double expected ) ;
		/// <summary>
		/// Must return two separately built items over the same member of the same object.
		/// </summary>
		abstract protected void identicalReflectedItems ( out ReflectedItem item1, out ReflectedItem item2 ) ;
		/// <summary>
		/// Must return items over two different members of one object.
		/// </summary>
		abstract protected void differentMembersSameObject ( out ReflectedItem item1, out ReflectedItem item2) ;
		/// <summary>
		/// Must return items over one member of two different objects.
		/// </summary>
		abstract protected void sameMembersDifferentObject ( out ReflectedItem item1 ,out ReflectedItem item2) ;
		
		[Test]	public void testReflectedItemGetSet()
		{
			ReflectedAccessor 	argItem ;
			double				argExpected ;
			object 				argReflectedObject ;
		
			reflectedAccessor ( out argItem, out argReflectedObject, out argExpected ) ;
			
			double argVal = ( double ) argItem.itemValue ;
			
			Assert.AreEqual ( argExpected, argVal, "" );
			
			// Writes a value guaranteed to differ from the original, so the read-back proves the
			// setter reached the underlying member.
			argItem.itemValue = argExpected + 1.0 ;
			
			argVal = ( double ) argItem.itemValue ;
			Assert.AreEqual ( argExpected + 1.0, argVal, argItem.GetType () + ": setting the item value failed" ) ;
		}
		
		[Test]	public void		testReflectedItemEquality ()
		{
			ReflectedItem argItem1 ;
			ReflectedItem argItem2 ;
			
			identicalReflectedItems ( out argItem1 , out argItem2  );
			
			Assert.IsTrue ( argItem1.Equals ( argItem2 ), "Unexpected non-equality of two " + argItem1.GetType () + " objects" );
			// Equal items must give equal hash codes, the rule any type used as a hash key has to
			// keep.
			Assert.IsTrue ( argItem1.GetHashCode ().Equals ( argItem2.GetHashCode () ),
				"Unexpected (though not impossible!) non-equality of the hash codes of " + argItem1.GetType ()
				+ " objects that are equal" ) ;
		}
		
		[Test]	public void testReflectedItemsInequality () {
			ReflectedItem argItem1 ;
			ReflectedItem argItem2 ;
			
			differentMembersSameObject ( out argItem1 , out argItem2 );
			checkInequality ( argItem1 , argItem2 );
			
			// The out variables are reused, so the second pair replaces the first before it is
			// checked.
			sameMembersDifferentObject ( out argItem1 , out argItem2 );
			checkInequality ( argItem1 , argItem2 );
		}
		
		private void checkInequality ( ReflectedItem argItem1 , ReflectedItem argItem2 ){
			Assert.IsTrue ( !argItem1.Equals ( argItem2 ), "Unexpected equality of two " + argItem1.GetType () + " objects" );
			// Distinct hash codes are required here, so a hash collision between these pairs fails
			// the test even when Equals behaves correctly.
			Assert.IsTrue ( !argItem1.GetHashCode ().Equals ( argItem2.GetHashCode () ),
				"Unexpected (though not impossible!) equality of the hash codes of " + argItem1.GetType ()
				+ " objects that are not equal" ) ;
		}
    }
}
