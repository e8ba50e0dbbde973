/*
 * Exercises the reflection helpers used to read and drive model members. SetUp builds two
 * ModelTestOptimiser instances and a ReflectedAccessor on member mi_p1 for each, and TearDown
 * drops them, so every test starts fresh. One test sets and gets values through AccessorMemberInfo
 * on a field and on a property, and looks a member up by name. The other two check that
 * TiedReflectedItem scales a controlling value by its factor before writing it to the model, both
 * alone and inside GroupedItemsCharacteristics.
 */
using NUnit.Framework;
using System.Reflection;
using TIME.Core;
using TIME.Tests.TestHelpers;
using TIME.Tests.TestHelpers.DummyModels ;

using TIME.Tools.Reflection ;

using TIME.Tools.Tests.Optimisation;

using TIME.Tools.Prototyping ;

namespace TIME.Tools.Tests.Reflection
{
    /// <summary>
    /// Proper Test fixture for TIME's Reflection tools.
    /// </summary>
    [TestFixture]
    public class TestReflectionTools : TIMETestCase
    {
    	DummyCopyModel copyModel;
    	DummyPropertyModel propModel;

		protected ModelTestOptimiser	m1 ;
		protected ModelTestOptimiser	m2 ;

		protected ReflectedAccessor		m1p1 ;
		protected ReflectedAccessor		m2p1 ;

		protected AccessorMemberInfo	p1 ;
		protected AccessorMemberInfo	p2 ;
		
        [SetUp]
		protected override void SetUp()  {
			copyModel = new DummyCopyModel();
			propModel = new DummyPropertyModel();

			m1 = new ModelTestOptimiser ();
			m2 = new ModelTestOptimiser ();
    	
    		// AccessorMemberInfo.instance wraps each member so its member can be handed to the
    		// static SetValue and GetValue helpers.
    		p1 = AccessorMemberInfo.instance ( ModelTestOptimiser.mi_p1 ) ;
    		p2 = AccessorMemberInfo.instance ( ModelTestOptimiser.mi_p2 ) ;

			// NewItem picks the item type from the member; the cast throws InvalidCastException if
			// it does not return a ReflectedAccessor.
			m1p1 = ( ReflectedAccessor ) ReflectedItem.NewItem ( ModelTestOptimiser.mi_p1, m1 ) ;
			m2p1 = ( ReflectedAccessor ) ReflectedItem.NewItem ( ModelTestOptimiser.mi_p1, m2 ) ;

        }
        
        [TearDown]
        protected override void TearDown () {
        	m1 = null ;
        	m2 = null ;
        	
        	p1 = null ;
        	p2 = null ;
        	
        	m1p1 = null ;
        	m2p1 = null ;
        }

		[Test]	public void	testAccessorFieldTools () {
			AccessorMemberInfo argAMI ;
			double argVal = 5.55 ;
			double argRetrieved ;
			
			// Set and retrieve from field type MemberInfo
			//============================================
			argAMI = AccessorMemberInfo.instance ( DummyCopyModel.input_field ) ;
  			// The static SetValue and GetValue work on any object and member pair, so the same
  			// calls cover the field here and the property below.
  			AccessorMemberInfo.SetValue ( copyModel, argAMI.member, argVal ) ;
		    Assert.AreEqual ( argVal, copyModel.input, "AccessorMemberInfo failed to set model field" ) ;

  			// GetValue returns object, so the result is unboxed to double before comparing.
  			argRetrieved = ( double ) AccessorMemberInfo.GetValue ( copyModel, argAMI.member ) ;
		    Assert.AreEqual ( argVal, argRetrieved, "AccessorMemberInfo failed to get model field" ) ;

			// Set and retrieve from property type MemberInfo
			//============================================
			argAMI = AccessorMemberInfo.instance ( DummyPropertyModel.input_property ) ;
  			AccessorMemberInfo.SetValue ( propModel, argAMI.member, argVal ) ;
		    Assert.AreEqual ( argVal, propModel.input, "AccessorMemberInfo failed to set model property" ) ;

  			argRetrieved = ( double ) AccessorMemberInfo.GetValue ( propModel, argAMI.member ) ;
		    Assert.AreEqual ( argVal, argRetrieved, "AccessorMemberInfo failed to get model property" ) ;
		    
		    // Get MemberInfo from string
		    argAMI = AccessorMemberInfo.getMemberInfo ( typeof ( DummyCopyModel ) , "input" ) ;
		    Assert.AreEqual ( argAMI.member, DummyCopyModel.input_field
				, "AccessorMemberInfo failed to get correct memberInfo from string" ) ;
		}


		[Test]	public void testGroupedItemsCharacteristics () {
			TIME.Tools.Prototyping.GroupedItemsCharacteristics argGIC = new TIME.Tools.Prototyping.GroupedItemsCharacteristics () ;
			
			argGIC.Min = 0.0 ;
			argGIC.Max = 4.0 ;
			
			double argFactor1 = 1.5 ;
			double argFactor2 = 1.8 ;
			// Each tied item wraps the accessor of a different model, so one group value reaches
			// both m1 and m2.
			TIME.Tools.Prototyping.TiedReflectedItem argTI = new TIME.Tools.Prototyping.TiedReflectedItem ( m1p1 ) ;

			argTI.factor = argFactor1 ;
			
			TIME.Tools.Prototyping.TiedReflectedItem argTI2 = new TIME.Tools.Prototyping.TiedReflectedItem ( m2p1 ) ;
			
			argTI2.factor = argFactor2 ;
			
			argGIC.Add ( argTI ) ;
			argGIC.Add ( argTI2 ) ;

			double argDouble = 1.1 ;

			// Setting Value pushes 1.1 to every tied item: m1.p1 becomes 1.1 × 1.5 = 1.65 and
			// m2.p1 becomes 1.1 × 1.8 = 1.98. Both lie inside the 0 to 4 range set above.
			argGIC.Value = argDouble ;
			
			Assert.AreEqual ( argDouble * argFactor1, m1.p1, 0.000000000001
				, "GroupedItemsCharacteristics fails to set the models to the expected value!");
			Assert.AreEqual ( argDouble * argFactor2, m2.p1, 0.000000000001
				, "GroupedItemsCharacteristics fails to set the models to the expected value!");
		}
	
		[Test]	public void testTiedReflectedItem () {
			double argFactor1 = 1.5 ;

			TIME.Tools.Prototyping.TiedReflectedItem argTI = new TIME.Tools.Prototyping.TiedReflectedItem ( m1p1 ) ;

			argTI.factor = argFactor1 ;
			double argDouble = 1.0 ;
			
			// With factor 1.5 and controlling value 1.0, m1.p1 must become 1.5.
			argTI.useControllingValue ( argDouble ) ;
			

			Assert.AreEqual ( argDouble * argFactor1, m1.p1, 0.000000000001
				, "TiedReflectedItem fails to set the models to the expected value!");
		}
    }
}
