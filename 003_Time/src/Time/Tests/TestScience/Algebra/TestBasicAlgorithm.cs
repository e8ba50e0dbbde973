/*
 * Checks BasicAlgorithms.factorial, factorial_log and vec_sum on small inputs, including the zero
 * cases 0! = 1 and log(0!) = 0.
 */
using TIME.Tests.TestHelpers;
using TIME.Science.Algebra;

using NUnit.Framework;
namespace TIME.Tests.TestScience.Algebra
{
   public class TestBasicAlgorithm: TIMETestCase
   {
    [SetUp] protected override void SetUp() {}
	[TearDown] protected override void TearDown() {}

		[Test] public void testFactorial()
		{
				Assert.AreEqual( 1d, BasicAlgorithms.factorial(0), "0!" );
				Assert.AreEqual( 24d, BasicAlgorithms.factorial(4), "4!" );
		}
		
		[Test] public void testFactorial_log()
		{
				Assert.AreEqual(0d, BasicAlgorithms.factorial_log(0), "log(0!)");
				// Natural log of 24, matching within TEN_POWER_MINUS_NINE.
				Assert.AreEqual(3.17805383, BasicAlgorithms.factorial_log(4), TEN_POWER_MINUS_NINE, "log(4!)");
		}
		
		[Test] public void testVec_sum()
		{
				double[] arr1 = new double[10]{1,2,3,4,5,6,7,8,9,10};
				double[] arr2 = new double[10]{-1,-2,-3,-4,-5,-6,-7,-8,-9,-10};
				// vec_sum takes the count separately; here it covers the whole array, so 1 + 2 +
				// ... + 10 = 55.
				int size = 10;
				
				Assert.AreEqual( (double) 55, BasicAlgorithms.vec_sum(size, arr1), "Sum of 1 to 10");
				Assert.AreEqual( (double) -55, BasicAlgorithms.vec_sum(size, arr2), "Sum of -10 to -1");
		}		
   }
}
