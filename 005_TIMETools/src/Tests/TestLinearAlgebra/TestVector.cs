/*
 * Checks Vector construction, element access, Euclidean norm, normalise, the dot product via *,
 * the all-zero vector flag, scaling by a real number and addition. Each step builds vectors from
 * known coordinates and compares the results with hand-worked values within 1e-12.
 */
using System;
using NUnit.Framework;
using TIME.Tests.TestHelpers;

using TIME.Core.Exceptions ;
using TIME.Science.Algebra ;

namespace TIME.Tools.Tests.TestLinearAlgebra
{
    /// <summary> Test fixture for the <code>Vector</code> linear algebra construct.</summary>
	[TestFixture]
    public class TestVector : TIMETestCase
    {

        [SetUp]
        protected override void SetUp()
		{
        }
        
        [TearDown]
        protected override void TearDown()
        {
        }
        
		[Test]
		public void testVector ()
        {
        	// A Vector built from a size starts with all coordinates 0.
        	Vector argVector = new Vector ( 3 ) ;
        	
        	// Test inital vector
        	for ( int i= 0; i < 3; i++ ) {
        		Assert.AreEqual ( 0.0, argVector[i], 0.000000000001, "Initial vector coordinates " );
        		argVector[i] = 1.0 ;
        	}
        	
        	double argNorm = System.Math.Sqrt ( 3 ) ;
        	
        	// With every coordinate 1, the norm is √(1+1+1) = √3 ≈ 1.732.
        	Assert.AreEqual ( argNorm, argVector.norm, 0.000000000001, "Euclidian norm of [ 1, 1, 1]" );
        	
        	// Test normalise
        	argVector.normalise ();
        	
        	for ( int i= 0; i < 3; i++ ) {
				System.Console.WriteLine ( "v [ i ] = " + argVector[ i ] ) ;
        		// Normalising divides each coordinate by the norm: 1 / √3 ≈ 0.577.
        		Assert.AreEqual ( 1.0 / argNorm, argVector[i], 0.000000000001, "Normalised vector coordinates " ); 
        	}
        	
        	// Test Vector.dot()
        	Vector argV1 ;
        	Vector argV2 ;
        	double[] argVals = new double [] {  1.0,  1.0,  0.0 };
        	
        	argV1 = new Vector ( argVals ) ;
        	argV2 = new Vector ( 1.0, 1.0, 1.0 ) ;
        	
		   // Dot product 1·1 + 1·1 + 0·1 = 2.
		   Assert.AreEqual( 2.0, argV1 * argV2, 0.000000000001, "{1, 1, 0} dot {1, 1, 1}" );

        	
        	// Check that Vector deals with aVector with all elements identically zero.
			double[] argDubs = new double [] {  0.0, 0.0, 0.0 } ;
        	
        	argV2 = new Vector ( argDubs ) ;
        	// Built from an all-zero array, the vector must report isNullVector as true.
        	Assert.AreEqual ( true, argV2.isNullVector, "Null 3D Vector signal itself as such" );
        	
        	// scalar multiplication

        	argVals = new double [] {  1.0,  1.0,  0.0 };
        	argV1 = new Vector ( argVals ) ;

        	argVals = new double [] {  0.0,  0.0,  1.0 };
        	argV2 = new Vector ( argVals ) ;

			// {1, 1, 0} · {0, 0, 1} = 0. This compare has no tolerance, so it needs an exact 0.0.
			Assert.AreEqual ( 0.0, argV1 * argV2, "" );
 
 			// vector multiplication by real
 			
        	argVector = 3.0 * argV1 ;
        	// 3.0 × {1, 1, 0} gives {3, 3, 0}; only indexes 0 and 1, where the value is 3, are
        	// checked.
        	for ( int i= 0; i < 2; i++ ) {
        		Assert.AreEqual ( 3.0, argVector[i], 0.000000000001, "" ); 
        	}
        	
        	// vector addition
        	
        	argVector = argV1 + argV2 ;
        	// {1, 1, 0} + {0, 0, 1} = {1, 1, 1}; the loop checks indexes 0 and 1 against the sum
        	// of the operands.
        	for ( int i= 0; i < 2; i++ ) {
				Assert.AreEqual ( argV1[i] + argV2[i], argVector[i], 0.000000000001, "Addition of coordinates" )  ;
			}
        }
    }
}
