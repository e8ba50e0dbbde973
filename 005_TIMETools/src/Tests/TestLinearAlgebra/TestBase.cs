/*
 * Checks the Base class: Base(3) must start as three unit, pairwise orthogonal vectors with 1 on
 * each diagonal. After vector 1 is replaced by {1, 1, 1}, orthonormalise(1) must restore those
 * properties. The test also repeats a dot product check and the all-zero vector check.
 */
using System;
using NUnit.Framework;
using TIME.Tests.TestHelpers;

using TIME.Core.Exceptions ;
using TIME.Science.Algebra ;

namespace TIME.Tools.Tests.TestLinearAlgebra
{
	[TestFixture]
    public class TestBase : TIMETestCase
    {
        [SetUp]
        protected override void SetUp()
		{
        }
        
        [TearDown]
        protected override void TearDown()
        {
        }
        
        /// <summary>
        /// Each vector must be normalised and orthogonal to every earlier one; j &lt; i tests each
        /// pair once.
        /// </summary>
        protected void checkBase ( Base b ) {
        	for ( int i = 0; i < 3; i++ ) {
        		// Prints each vector so a failure shows the offending values.
        		System.Console.WriteLine ( "b [ " + i + " ] = " + b[i] );
        		Assert.IsTrue ( b[i].normalised, "vectors are all unitary");
        		for ( int j = 0;  j< i ; j++ ) {
        			Assert.IsTrue ( b[i].orthogonal ( b[j] ), "vectors are pair-wise orthogonal and normal" );
        		}
        	}
        }

		[Test]
        public void testBase () {
        	Base argBase = new Base ( 3 )  ;
        	
        	for ( int i = 0; i < 3; i++ ) {
        		// Only the diagonal is compared here; checkBase below covers unit length and
        		// orthogonality.
        		Assert.AreEqual ( 1.0, argBase[i][i] ) ;
        	}
        	
        	checkBase ( argBase ) ;
        	
        	argBase[1] = new Vector ( 1.0, 1.0, 1.0 );
        	
        	// Vector 1 is no longer orthogonal to the others, so orthonormalise(1) must bring the
        	// set back before checkBase passes.
        	argBase.orthonormalise ( 1 ) ;
        	
        	checkBase ( argBase ) ;
        	
        	Vector argV1 ;
        	Vector argV2 ;
        	
        	argV1 = new Vector ( 1.0, 1.0, 0.0 ) ;
        	argV2 = new Vector ( 1.0, 1.0, 1.0 ) ;
      	
		   // The * operator between vectors is the dot product: 1·1 + 1·1 + 0·1 = 2.
		   Assert.AreEqual( 2.0, argV1 * argV2, 0.000000000001, "{1, 1, 0} dot {1, 1, 1}" );

        	
        	// Check that Vector deals with aVector with all elements identically zero.
			double[] argDubs = new double [] {  0.0, 0.0, 0.0 } ;
        	
        	argV2 = new Vector ( argDubs ) ;
        	Assert.AreEqual ( true, argV2.isNullVector, "Null 3D Vector signal itself as such" );
        }
    }
}
