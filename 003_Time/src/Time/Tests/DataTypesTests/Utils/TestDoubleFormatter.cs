using System;
using System.Globalization;
using System.Threading;
using NUnit.Framework;
using TIME.DataTypes;
using TIME.DataTypes.Utils;
using TIME.Tests.TestHelpers;

// scope-limited ignore for this warning
#pragma warning disable 168

namespace TIME.Tests.DataTypesTests.Utils
{
    public class TestDoubleFormatter : TIMETestCase
    {
        private void internalTest()
        {
            // locale-independent
            string valueWithDot = "12345.6789";
            
            // locale-dependent
            string valueWithComma = "12345,6789";

            // Thousand-separator char
            string valueDoubleWithThousandsSeparator = "12,345.6789";

            // Locale-independent representation setting
            double val = 12345.6789;
            DoubleNumericValueFormatter doubleFormatter = new DoubleNumericValueFormatter();

            Assert.AreEqual(val, doubleFormatter.parse(valueWithDot), "String representation of double with dot separator failed");
            
            // regression test
            // the comma as decimal separator is accepted, as in locales
            // using the comma as separator (e.g. Spanish).
            Assert.AreEqual(val, doubleFormatter.parse(valueWithComma), "String representation of double with comma separator failed");
            Assert.AreEqual(valueWithDot, doubleFormatter.toString(val), "DoubleNumericValueFormatter should serialise using the dot as a separator");

            try
            {
                doubleFormatter.parse(valueDoubleWithThousandsSeparator);
                Assert.IsTrue(false, "String " + valueDoubleWithThousandsSeparator + " should not be parsed successfully");
            }
            catch (FormatException e)
            {
                // all well, that's what was expected
            }
        }

        [Test]
        public void test()
        {
            CultureInfo bak = Thread.CurrentThread.CurrentCulture;

            try
            {
                // set locale to similar as the main application, en-AU
                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-AU");
                internalTest();

                // regression test
                //  between locales using comma as a separator
                Thread.CurrentThread.CurrentCulture = new CultureInfo("es-ES");
                internalTest();
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = bak;
            }
        }
    }
}
