/*
 * Builds a three-level object chain and reflects on it through nested targets. topObject.aField
 * holds middleObject, whose aField holds bottomObject, whose aField is a double. The top
 * ReflectedField points straight at topObject. The middle and bottom ReflectedFields point instead
 * at a ReflectedItemTarget wrapping the field one level up, so their target object is resolved
 * through that chain. The tests check that a value read at the bottom comes from the real bottom
 * object, that separately built chains or a direct field never compare equal to a chained one, and
 * that walking the targets upward yields middleObject then topObject.
 */
using System;
using NUnit.Framework;
using System.Reflection;
using System.Collections;
using TIME.Tests.TestHelpers;

using TIME.Tools.Reflection ;

namespace TIME.Tools.Tests.Reflection
{

	[TestFixture]
	public class TestReflectedTarget : TIMETestCase
	{
		/// <summary>
		/// These public fields are rewritten by every call to buildBottomReflectedField, so after a
		/// second call they describe the newest chain only.
		/// </summary>
		public ReflectedField			topReflectedField ;
		public ReflectedField			middleReflectedField ;
		public ReflectedField			bottomReflectedField ;
		public ReflectedItemTarget		topReflectedFieldTarget ;
		public ReflectedItemTarget		middleReflectedFieldTarget ;

		public TopClass					topObject ;
		public MiddleClass				middleObject ;
		public BottomClass				bottomObject ;
		
		[SetUp]
		protected override void SetUp () {
			buildBottomReflectedField ();
		}
		
		/// <summary>
		/// Order matters: each ReflectedField needs the target of the level above, so top must be
		/// built before middle and middle before bottom.
		/// </summary>
		private ReflectedField buildBottomReflectedField () {
			// Make TopClass with a MiddleClass with a BottomClass field 'aField'
			topObject = new TopClass();
			middleObject = new MiddleClass();
			bottomObject = new BottomClass();
			
			topObject.aField = middleObject ;
			middleObject.aField = bottomObject ;
			
			// The FieldInfo comes from the runtime type of each object, which is why the helper
			// classes all name their field aField.
			topReflectedField =
				new ReflectedField ( topObject.GetType().GetField ( "aField" ), topObject );
			
			topReflectedFieldTarget =  new ReflectedItemTarget ( topReflectedField );
			
			// The FieldInfo belongs to MiddleClass, but the target is the wrapper around top's
			// aField, so the middle object is reached by reading topObject.aField.
			middleReflectedField =
				new ReflectedField ( middleObject.GetType().GetField ( "aField" ), topReflectedFieldTarget );
			middleReflectedFieldTarget =  new ReflectedItemTarget ( middleReflectedField );
			
			bottomReflectedField =
				new ReflectedField ( bottomObject.GetType().GetField ( "aField" ), middleReflectedFieldTarget );
			
			return bottomReflectedField ;
		}
         
        private void assertNonEquality ( ReflectedField r1 , ReflectedField r2 ) {
        	Assert.IsTrue ( ! r1.Equals ( r2) , "Unwanted equality of two " + r1.GetType () + " objects, even if they reflect on the same target object!");
        	Assert.IsTrue ( ! r1.GetHashCode().Equals ( r2.GetHashCode () ),
				"Unwanted equality of the hash codes of " + r1.GetType ()	+ " objects, even if they reflect on the same target object!");
        }

		[Test]	public void	testNestedValueRetrival ()
		{
			bottomObject.aField = 3.0 ;
			
			// The value is set directly on bottomObject and read through two levels of targets;
			// 3.0 coming back shows the chain resolves to the same bottom instance.
			Assert.IsTrue ( bottomObject.aField == ( double ) bottomReflectedField.itemValue,  "bottomObject field should equal bottomReflectedField.value" ) ;
		}
		
        [Test]	public void	testNonEqualityReflectedTarget ()
        {
        	// Two calls build two independent chains with different objects, so the fields from
        	// each must differ.
        	ReflectedField r1 = buildBottomReflectedField () ;
			ReflectedField r2 = buildBottomReflectedField () ;
			
			assertNonEquality ( r1 , r2 ) ;
			
			// r1.TargetObject is the bottom object reached through r1's chain; wrapping it
			// directly gives a field on that same object, which must still not equal the chained
			// r1.
			r2 = new ReflectedField ( r1.TargetObject.GetType ().GetField ( "aField" ), r1.TargetObject ) ;
			
			assertNonEquality ( r1 , r2 ) ;
        }
		
		[Test]	public void	testObjectChainRetrival () {
			// Collects the resolved target object of each level met while walking upward from the
			// bottom field.
			ArrayList argObjs = new ArrayList () ;
			ReflectedItemTarget argRITarget = null   ;
			ReflectedAccessor argRAccess ;
			
			// Find out who's watching
			ReflectedItem argRItem = bottomReflectedField ; // We know that this is a ReflectedField
			argRAccess = argRItem as ReflectedAccessor ;
			
			if ( argRAccess != null ) {
				do {// It is watched:
					// The walk stops once a reflectedTarget is not a ReflectedItemTarget; the
					// asserts expect this after two steps, when topReflectedField is reached.
					argRITarget = argRAccess.reflectedTarget as ReflectedItemTarget ;
					if ( argRITarget != null ) {
						argRItem = argRITarget.reflectedItem ;
						argRAccess = argRItem as ReflectedAccessor ;

						argObjs.Add ( argRAccess.TargetObject ) ;
					}
				} while ( argRITarget != null && argRAccess != null ) ;
			}

			Assert.IsTrue ( argObjs[0] == middleObject, "Expected first item in ObjectList to be middleObject" ) ;
			Assert.IsTrue ( argObjs[1] == topObject, "Expected second item in ObjectList to be topObject" ) ;
		}
	}

	// Helper classes
    public class TopClass : TIME.Core.Model {
    	/// <summary>
    	/// Declared as object so it can hold the next model in the chain.
    	/// </summary>
    	public object aField = null ;

        /// <summary>
        /// The body is empty; these models exist only to carry aField for reflection.
        /// </summary>
        public override void runTimeStep () {
        }
    }

    public class MiddleClass : TIME.Core.Model {
    	public object aField = null ;
    
        public override void runTimeStep () {
        }
    }

    public class BottomClass : TIME.Core.Model {
    	/// <summary>
    	/// The float literal 0.0f is widened to the double 0.0.
    	/// </summary>
    	public double aField = 0.0f ;

        public override void runTimeStep () {
        }
    }
	
}
