/*
 * Checks NumericFormatter text for one value under the en-AU and es-ES cultures: with default
 * formatting, then with a BasicScientificFormatSpecification attached, then after raising its
 * significantDigits. The culture is passed through formatProvider, and the expected strings show
 * the decimal mark following it, a dot for en-AU and a comma for es-ES.
 */
using System.Globalization;
using NUnit.Framework;
using TIME.DataTypes.Formatting;
using TIME.Tests.TestHelpers;

namespace TIME.Tests.DataTypesTests.Utils
{
    public class TestNumericFormatters : TIMETestCase
    {
        private void internalTest(
            double val,
            CultureInfo ci,
            string defaultFormatting,
            string formatDefaultSci,
            string formatAddOneDigit)
        {
            NumericFormatter numericFormatter = new NumericFormatter();
            BasicScientificFormatSpecification scientificFormatSpecification = new BasicScientificFormatSpecification();

            numericFormatter.formatProvider = ci;
            Assert.AreEqual(defaultFormatting, numericFormatter.textForValue(val), addCultureInfoMsg("Unexpected default number formatting", ci));
            
            // set a Scientific notation formatter
            numericFormatter.formatSpecification = scientificFormatSpecification;
            Assert.AreEqual(formatDefaultSci, numericFormatter.textForValue(val), addCultureInfoMsg("Unexpected default scientific number formatting", ci));

            // change significance
            scientificFormatSpecification.significantDigits++;
            // The specification is changed after it was assigned to the formatter, and the
            // expected text changes with it, so the formatter must read it each time it formats.
            Assert.AreEqual(formatAddOneDigit, numericFormatter.textForValue(val), addCultureInfoMsg("Unexpected scientific number formatting with additional significant digit precision", ci));
        }

        private string addCultureInfoMsg(string rootMsg, CultureInfo ci)
        {
            return rootMsg + " for culture " + ci.DisplayName;
        }

        /// <summary>
        /// Test the scientific notation formatter
        /// </summary>
        [Test]
        public void testScientificNotationFormatter()
        {
            double val = 12345.6789;

            // For 12345.6789 the default scientific form shows three significant digits, 1.23e+4,
            // and one extra digit rounds to 1.235e+4.
            internalTest(val, new CultureInfo("en-AU"), "12345.6789", "1.23e+4", "1.235e+4");
            internalTest(val, new CultureInfo("es-ES"), "12345,6789", "1,23e+4", "1,235e+4");

        }
    }
}
