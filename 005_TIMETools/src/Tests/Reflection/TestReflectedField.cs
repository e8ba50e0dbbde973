/*
 * Supplies ReflectedField items to the shared tests inherited from TestReflectedItems by
 * implementing its four factory methods. Each method builds fresh ClassWithFields instances and
 * wraps FieldInfo objects for field1 or field2. The base tests then check get/set, equality and
 * hash codes on them.
 */
using NUnit.Framework;
using System.Reflection;
using TIME.Tests.TestHelpers;

using TIME.Tools.Reflection ;

namespace TIME.Tools.Tests.Reflection
{
    /// <summary>
    /// Test fixture for TIME's ReflectedFields.
    /// </summary>
    /// <remarks>
    /// ReflectedFields are a version of the procedural FieldInfo, wraped to implement the ReflectedItem interface.
    /// </remarks>
	[TestFixture]
    public class TestReflectedField : TestReflectedItems
    {
		/// <summary>
		/// Two public double fields give the tests two distinct members on one type.
		/// </summary>
		class ClassWithFields {
			public double field1;
			public double field2;

			/// <summary>
			/// GetField looks up a public instance field by exact name and returns null if there is
			/// none, so renaming field1 or field2 without updating these strings breaks every test.
			/// </summary>
			public static FieldInfo f1 { get { return typeof ( ClassWithFields).GetField ( "field1" ); } }
			public static FieldInfo f2 { get { return typeof ( ClassWithFields).GetField ( "field2" ); } }
		}
		
		/// <summary>
		/// The expected value is read back from the field after setting it to 2.3456. The base test
		/// first compares the item value with it, then writes 3.3456 through the item and reads it
		/// again.
		/// </summary>
		protected override void reflectedAccessor ( out ReflectedAccessor item ,out object reflectedObject ,out double expected ) 
		{
			ClassWithFields argCWP = new ClassWithFields ();
	
			argCWP.field1 = 2.3456;
			
			item = new ReflectedField ( ClassWithFields.f1,  argCWP );
			
			reflectedObject =argCWP ;
			expected =  argCWP.field1 ;
		}
		
		/// <summary>
		/// Same FieldInfo on the same object, so the base test requires Equals to be true and the
		/// hash codes to match.
		/// </summary>
		protected override void identicalReflectedItems ( out ReflectedItem item1, out ReflectedItem item2)
		{
			ClassWithFields argCWP = new ClassWithFields ();
	
			item1 = new ReflectedField ( ClassWithFields.f1,  argCWP );
			item2 = new ReflectedField ( ClassWithFields.f1,  argCWP );
		}
		
		/// <summary>
		/// Same object but different fields: the items must be unequal.
		/// </summary>
		protected override void differentMembersSameObject (out ReflectedItem item1, out ReflectedItem item2 ) {
			ClassWithFields argCWP = new ClassWithFields ();
	
			item1 = new ReflectedField ( ClassWithFields.f1,  argCWP );
			item2 = new ReflectedField ( ClassWithFields.f2,  argCWP );
		}
		

		/// <summary>
		/// Both objects still hold 0.0 in field1, so for the pair to be unequal, equality must
		/// depend on which object is reflected, not on the current field value.
		/// </summary>
		protected override void sameMembersDifferentObject( out ReflectedItem item1, out ReflectedItem item2) {
			ClassWithFields argCWP1 = new ClassWithFields ();
			ClassWithFields argCWP2 = new ClassWithFields ();
	
			item1 = new ReflectedField ( ClassWithFields.f1,  argCWP1 );
			item2 = new ReflectedField ( ClassWithFields.f1,  argCWP2 );
		}
    }
}
