/*
 * Builds a 3x2 matrix, its transpose and the product m * mt, then compares every entry of both
 * against hand-computed tables.
 */
using NUnit.Framework;
using TIME.Science.Algebra;

namespace TIME.Tests.TestScience.Algebra
{
	public class TestMatrix
	{
		protected Matrix m, mt, mxt;	// the matrix, its transpose and their product
         
		[Test] public void testMatrix()
		{	
			double[,] testMatrix0	= {{1,4},{2,5},{3,6}};
			double[,] testMatrix0t	= {{1,2,3},{4,5,6}};	    
			double[,] testMatrix0xt	= {{17,22,27},{22,29,36},{27,36,45}};
			
			m = new Matrix(testMatrix0);	
			mt = m.transpose() as Matrix;
			// Entry [i,j] is the dot product of rows i and j of m, for example [0,0] = 1*1 + 4*4 =
			// 17 and [1,2] = 2*3 + 5*6 = 36.
			mxt = m * mt;
		
        	     
			for (var i=0;i<mt.numRows;++i)
				for (var j=0;j<mt.numCols;++j)				
					Assert.AreEqual( testMatrix0t[i,j], mt[i,j], 1e-10, " Unexpected transposed matrix value [" + i + ", " +j + "]" );
					
			for (var i = 0; i<mxt.numRows; ++i)
				for(var j =0; j<mxt.numCols;++j)
					Assert.AreEqual(testMatrix0xt[i,j], mxt[i,j], 1e-10, " Unexpected product matrix value [" + i + ", " + j + "]");
		}			
	}
}
