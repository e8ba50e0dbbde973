/*
 * Inverts a 2x2 matrix with MatrixAlgorithms.invrt and checks the determinant and every entry of
 * the inverse.
 */
using NUnit.Framework;
using TIME.Science.Algebra;

namespace TIME.Tests.TestScience.Algebra
{
	[TestFixture] public class TestLinearAlgebra
	{
		
		[Test] public void testMatrixInversion()
		{
			double[,] testMatrix	= {{1,2},{3,4}};
			double[,] expectedInvert = {{-2,1},{1.5,-0.5}};
			double[,] invertTestMatrix;
			int row = 0;
			double determinant;
			double reducedZero = 0;
			// det = 1*4 - 2*3 = -2; the inverse is (1/-2) * {{4,-2},{-3,1}} = {{-2,1},{1.5,-0.5}}.
			MatrixAlgorithms.invrt(testMatrix, testMatrix.GetLength(0), false, reducedZero, out invertTestMatrix, out row, out determinant);
            
			Assert.AreEqual( -2, determinant, 1e-10, "Unexpected determinant" );
			for (var i=0;i<2;++i)
				for (var j=0;j<2;++j)				
					Assert.AreEqual( expectedInvert[i,j], invertTestMatrix[i,j], 1e-10,
						"Unexpected inverted matrix value [" + i + "," + j + "]" );			
		}
	}
}
