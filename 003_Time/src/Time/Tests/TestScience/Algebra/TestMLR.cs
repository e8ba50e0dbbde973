/*
 * Fits MultipleLinearRegression to small datasets and compares the coefficients with reference
 * values given in the comments. The tests show how the throughIntercept flag shapes the result.
 * With true, the matrix is used as given, so a leading column of ones yields the constant first.
 * With false, the result has one more coefficient than the matrix has columns, and the last one is
 * the constant term. A zero matrix must make calcCoefficients throw.
 */
using NUnit.Framework;
using TIME.Tests.TestHelpers;
using TIME.Science.Algebra;

namespace TIME.Tests.TestScience.Algebra
{
	public class TestMLR: TIMETestCase
	{
		protected MultipleLinearRegression slr;
		protected MultipleLinearRegression mlr;
		
		[Test] public void testMLR2Variables()
		{
			Vector coeff = new Vector(2);
			Matrix m = new Matrix();
			double[,] a = { {1,-2},{1,-1},{1,0},{1,1},{1,2}};
			// Ones column plus x = -2..2, so the constant is the mean of y, 5/5 = 1, and the slope
			// is sum(x*y)/sum(x*x) = 7/10 = 0.7.
			m.A = a;
			double[] b = {0,0,1,1,3};
			Vector v = new Vector(b);
			bool throughIntercept = true;
			mlr = new MultipleLinearRegression(m,v,throughIntercept);		
			mlr.calcCoefficients();
			coeff = mlr.coefficients;
			Assert.AreEqual( 1, coeff[0], 1e-10, " Unexpected vector value (0)");
			Assert.AreEqual ( 0.7, coeff[1], 1e-10, " Unexpected vector value (1)");	
		}
		
		
		[Test] public void testMLR2VariablesNotThroughIntercept()
		{	
			/*
			let X = [1,1,1,1,1;-2,-1,0,1,2;4,1,0,1,4];
			let Y = [0;0;1;1;3];
			√X =
				    1    1    1    1    1
				   -2   -1    0    1    2
				    4    1    0    1    4
			
			√Y = 
				    0
				    0
				    1
				    1
				    3
				    
			1.0000   -2.0000    4.0000
   			1.0000   -1.0000    1.0000
   			1.0000         0         0
   			1.0000    1.0000    1.0000
   			1.0000    2.0000    4.0000
			*/
			Vector coeff = new Vector(2);
			Matrix m = new Matrix();
			double[,] a = {{-2,4},{-1,1},{0,0},{1,1},{2,4}};
			m.A = a;
			double[] b = {0,0,1,1,3};
			Vector v = new Vector(b);
			// Only x and x*x are supplied, yet three coefficients are read back: x, x*x, then the
			// constant.
			bool throughIntercept = false;
			
			mlr = new MultipleLinearRegression(m,v, throughIntercept);		
			mlr.calcCoefficients();
			coeff = mlr.coefficients;
			/*
				let c = [0.7;0.214;0.571];
				√c
                    0.700
   					0.214
   					0.571
			*/
			Assert.AreEqual( 0.700, coeff[0], 1e-3, " Unexpected vector value (1)");
			Assert.AreEqual ( 0.214, coeff[1], 1e-3, " Unexpected vector value (2)");
			// With sums of x^0 = 5, x^2 = 10 and x^4 = 34, the normal equations 5c + 10a = 5 and
			// 10c + 34a = 13 give a = 3/14 and c = 1 - 2a, about 0.571.
			Assert.AreEqual( 0.571, coeff[2], 1e-3, " Unexpected vector value (0)");
		}
		
		
		[Test] public void testMLR3Variables()
		{
				/*
			let X : Matrix = [1,1,1,1,1;-2,-1,0,1,2;4,1,0,1,4]'
				    1    1    1    1    1
				   -2   -1    0    1    2
				    4    1    0    1    4
				
			let Y:Vector = [0;0;1;1;3]
				    0
				    0
				    1
				    1
				    3
				
			1.0000   -2.0000    4.0000
   			1.0000   -1.0000    1.0000
   			1.0000         0         0
   			1.0000    1.0000    1.0000
   			1.0000    2.0000    4.0000
			*/		
			
			Vector coeff = new Vector(2);
			Matrix m = new Matrix();
			// Same data as the previous test with the ones column included, so the same three
			// values come back with the constant first.
			double[,] a = {{1,-2,4},{1,-1,1},{1,0,0},{1,1,1},{1,2,4}};
			m.A = a;
			double[] b = {0,0,1,1,3};
			Vector v = new Vector(b);
			bool throughIntercept = true;
			
			mlr = new MultipleLinearRegression(m,v, throughIntercept);		
			mlr.calcCoefficients();
			coeff = mlr.coefficients;				
			
	
				/*
			let c = [0.570158730158731;0.700000000000000;0.214285714285713]
						0.571
   						0.700
   						0.214
			*/
			Assert.AreEqual( 0.571, coeff[0], 1e-3, " Unexpected vector value (0)");
			Assert.AreEqual ( 0.700, coeff[1], 1e-3, " Unexpected vector value (1)");
			Assert.AreEqual( 0.214, coeff[2], 1e-3, " Unexpected vector value (2)");
		}
				
		[Test] public void testMLRSingularInversionError()
		{				
			Vector coeff = new Vector(2);
			Matrix m = new Matrix();
			bool error = false;
			// Every entry is zero, so no unique fit exists; any exception thrown by
			// calcCoefficients passes the test.
			double[,] a = new double[5,2];
			m.A = a;
			double[] b = new double[5];
			Vector v = new Vector(b);
			bool throughIntercept = false;
			
			mlr = new MultipleLinearRegression(m,v, throughIntercept);
			try
			{
				mlr.calcCoefficients();
				coeff = mlr.coefficients;
			}
			catch {error = true;}
			Assert.IsTrue( error, "Unexpected NullException to be thrown ");
		}

		[Test] public void testSLR()
		{
			/*
			let x = [2;3;4;5]
				    2
				    3
				    4
				    5
			let Y = [3;1;0;-2]
				    3
				   	1
				    0
				   -2	

			let coefficients = [6.100;-1.600]
			*/	
			Vector coeff = new Vector(2);
			Matrix m = new Matrix();
			double[,] a = {{2.0},{3.0},{4.0},{5.0}};
			m.A = a;
			double[] b = {3,1,0,-2};
			Vector v = new Vector(b);
			// A single column with the flag false yields slope first and constant second: Sxy = -8
			// and Sxx = 5 give -1.6, and 0.5 + 1.6*3.5 = 6.1.
			bool throughIntercept = false;		
			slr = new MultipleLinearRegression(m,v,throughIntercept);		
			slr.calcCoefficients();
			coeff = slr.coefficients;
			Assert.AreEqual(-1.6, coeff[0],1e-10, " Unexpected vector value");
			Assert.AreEqual(6.1, coeff[1],1e-10, " Unexpected vector value");
		}
	}
}
