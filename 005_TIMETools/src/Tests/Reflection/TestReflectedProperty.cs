/*
 * Supplies ReflectedProperty items to the shared tests inherited from TestReflectedItems,
 * mirroring the field-based fixture but with auto-properties. Each factory method builds fresh
 * ClassWithProperties instances and wraps PropertyInfo objects for property1 or property2. The
 * base class then runs the get/set, equality and inequality checks on them, so property wrappers
 * must keep the same rules as field wrappers.
 */
using NUnit.Framework;
using System.Reflection;
using TIME.Tests.TestHelpers;

using TIME.Tools.Reflection ;

namespace TIME.Tools.Tests.Reflection
{
    /// <summary>
    /// Test fixture for TIME's ReflectedProperties.
    /// </summary>
    /// <remarks>
    /// ReflectedProperties are a version of the procedural PropertyInfo, wraped to implement the ReflectedItem interface.
    /// </remarks>
	[TestFixture]
    public class TestReflectedProperty : TestReflectedItems
    {
		/// <summary>
		/// Two auto-properties of type double provide two distinct members on one type, both
		/// readable and writable as the get/set test needs.
		/// </summary>
		class ClassWithProperties {
			public double property1 { get; set ; }
			public double property2 { get; set ; }

			/// <summary>
			/// GetProperty returns null when no public property has the given name, so these
			/// strings must track the property names.
			/// </summary>
			public static PropertyInfo p1 { get { return typeof ( ClassWithProperties).GetProperty ( "property1" ); } }
			public static PropertyInfo p2 { get { return typeof ( ClassWithProperties).GetProperty ( "property2" ); } }
		}
		
		/// <summary>
		/// property1 is set to 2.3456 and that value becomes expected. The base test later writes
		/// expected + 1.0 through the wrapper and reads it back via the getter.
		/// </summary>
		protected override void reflectedAccessor ( out ReflectedAccessor item ,out object reflectedObject ,out double expected ) 
		{
			ClassWithProperties argCWP = new ClassWithProperties ();
	
			argCWP.property1 = 2.3456;
			
			item = new ReflectedProperty ( ClassWithProperties.p1,  argCWP );
			
			reflectedObject =argCWP ;
			expected =  argCWP.property1 ;
		}
		
		/// <summary>
		/// Two wrappers over the same PropertyInfo and object: the base test requires them to be
		/// equal with matching hash codes.
		/// </summary>
		protected override void identicalReflectedItems ( out ReflectedItem item1, out ReflectedItem item2)
		{
			ClassWithProperties argCWP = new ClassWithProperties ();
	
			item1 = new ReflectedProperty ( ClassWithProperties.p1,  argCWP );
			item2 = new ReflectedProperty ( ClassWithProperties.p1,  argCWP );
		}
		
		/// <summary>
		/// Different properties on one object must produce unequal wrappers with different hash
		/// codes.
		/// </summary>
		protected override void differentMembersSameObject (out ReflectedItem item1, out ReflectedItem item2 ) {
			ClassWithProperties argCWP = new ClassWithProperties ();
	
			item1 = new ReflectedProperty ( ClassWithProperties.p1,  argCWP );
			item2 = new ReflectedProperty ( ClassWithProperties.p2,  argCWP );
		}
		

		/// <summary>
		/// Both instances hold 0.0 in property1, so inequality here must come from the differing
		/// objects, not the values.
		/// </summary>
		protected override void sameMembersDifferentObject( out ReflectedItem item1, out ReflectedItem item2) {
			ClassWithProperties argCWP1 = new ClassWithProperties ();
			ClassWithProperties argCWP2 = new ClassWithProperties ();
	
			item1 = new ReflectedProperty ( ClassWithProperties.p1,  argCWP1 );
			item2 = new ReflectedProperty ( ClassWithProperties.p1,  argCWP2 );
		}
    }
}
