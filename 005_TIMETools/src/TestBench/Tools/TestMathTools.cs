/*
 * Fixture for MathTools with no tests, whose SetUp and TearDown do nothing.
 */
using NUnit.Framework;
using TIME.DataTypes;
using TIME.Tests.TestHelpers;

namespace TestBench.Tools
{	
	/// <summary> Test the 'MathTools' class.</summary>
	public class TestMathTools : TIMETestCase
	{
		protected override void SetUp()
		{
		}
		protected override void TearDown()
		{
		}
	}
}
