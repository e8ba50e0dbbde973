/*
 * Checks a cross-correlation calculation on two reference series. The test loads both series and
 * passes them to a CrossCorrelation with UseAllData off. It then builds the matrices and compares
 * three off-diagonal entries with fixed values to within one millionth. If any assertion fails,
 * both matrices are written to standard error at three decimals per cell before the exception is
 * rethrown, so the report appears only on failure.
 */
using System;

using NUnit.Framework;

using TIME.Core;
using TIME.DataTypes.IO;
using TIME.Science.Statistics;
using TIME.Tests.TestHelpers;

namespace TIME.Tests.ScienceTests.Mathematics
{
	[TestFixture]
	public class TestCrossCorrelation : TIMETestCase
	{
		[SetUp]
		protected override void SetUp()
		{
		}

		[TearDown]
		protected override void TearDown()
		{
			
		}

		private static string ToStringMatrix(double[,] matrix, int decimalPlaces)
		{
			// A negative count is clamped to zero, so the format becomes "N0" instead of carrying
			// a minus sign.
			decimalPlaces = Math.Max(0, decimalPlaces);
			int rows = matrix.GetLength(0);
			int cols = matrix.GetLength(1);
			string s = "";
			string format = "N" + decimalPlaces;

			for(int i = 0; i < rows; i++)
			{
				for(int j = 0; j < cols; j++)
				{
					// Each cell is followed by a single space and each row ends with a newline,
					// and these are the same separators passed to StringHelper.ToStringTabular
					// below.
					s += matrix[i, j].ToString(format) + " ";
				}
				s += Environment.NewLine;
			}
			string table = StringHelper.ToStringTabular(s, Environment.NewLine, " ", true);
			return table;
		}

		[Test]
		public void testCrossCorrelation()
		{
			Data test, reference;
			TestReferenceData.getTwoSeries(out test, out reference);

			CrossCorrelation crossCorr	= new CrossCorrelation();
			crossCorr.UseAllData = false;
			crossCorr.series			= new Data[] {test, reference};
			crossCorr.buildMatrices();

			try
			{
				// The lag-1 matrix is not symmetric, so cell [0,1] and cell [1,0] are checked
				// separately and are expected to differ (about 0.538 against 0.924).
				Assert.AreEqual(0.933947571, crossCorr.crossCorrelation[0, 1], TEN_POWER_MINUS_SIX, "Incorrect cross-correlation ");
				Assert.AreEqual(0.537931847, crossCorr.lag1CrossCorrelation[0, 1], TEN_POWER_MINUS_SIX, "Incorrect lag 1 cross-correlation ");
				Assert.AreEqual(0.923760431, crossCorr.lag1CrossCorrelation[1, 0], TEN_POWER_MINUS_SIX, "Incorrect lag 1 cross-correlation ");
			}
			catch(Exception e)
			{
				Console.Error.WriteLine("testCrossCorrelation report");
				Console.Error.WriteLine("cross-correlation matrix");
				Console.Error.WriteLine(ToStringMatrix(crossCorr.crossCorrelation, 3));
				Console.Error.WriteLine("lag 1 cross-correlation matrix");
				Console.Error.WriteLine(ToStringMatrix(crossCorr.lag1CrossCorrelation, 3));
				throw e;
			}
		}
	}
}
