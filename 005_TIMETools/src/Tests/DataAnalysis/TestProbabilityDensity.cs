/*
 * Exercises ProbabilityDensity, which splits the non-null values of a TimeSeries into equal-width
 * classes spanning their minimum to maximum. For each class, indexed from 1, it reports the lower
 * and upper bounds, the share of values that fall in the class, and that share divided by the
 * class width. Each test builds a series and either constructs the density from it or swaps the
 * data or class count afterwards. It then checks the recomputed classes against numbers worked out
 * by hand. SetUp rebuilds the shared three-value series before every test and TearDown drops the
 * density object, so no test depends on another's state.
 */
using System;
using TIME.Core;
using TIME.DataTypes;
using TIME.Management;
using TIME.Science.Statistics;

namespace TIME.Tools.Tests.DataAnalysis
{
    [NUnit.Framework.TestFixture]
    public class TestProbabilityDensity : TIME.Tests.TestHelpers.TIMETestCase
    {
        #region Mocking
        /// <summary>
        /// Created inside each test rather than in SetUp, because some tests build it from their
        /// own series instead of _ts.
        /// </summary>
        protected ProbabilityDensity _pd;

        /// <summary>
        /// Data the pdf is calculated for.
        /// </summary>
        protected TimeSeries _ts;

        #endregion

        #region Setup/Teardown

        [NUnit.Framework.SetUp]
        protected override void SetUp()
        {
            // Values 1, 1 and 2 give the range [1, 2]; the tests below that use it expect two
            // classes of width 0.5.
            _ts = new TimeSeries(3);
            _ts[0] = 1f;
            _ts[1] = 1f;
            _ts[2] = 2f;
        }

        /// <summary>
        /// This method gets called by the runtime after each test
        /// has been run. Tests can be run in any order, so this
        /// should leave the test fixture in the same condition as
        /// it was when this test was created.
        /// </summary>
        [NUnit.Framework.TearDown]
        protected override void TearDown()
        {
            _pd = null;
        }

        /// <summary>
        /// Calls SetUp to rebuild _ts and leaves _pd untouched; it carries no NUnit attribute, so
        /// the runner never calls it by itself.
        /// </summary>
        public void init()
        {
            SetUp();
        }

        #endregion

        #region Tests

        [NUnit.Framework.Test]
        public void testBasicUsage()
        {
            // Worked numbers for _ts: width is (2 - 1) / 2 = 0.5. Class 1 [1, 1.5) holds both 1s,
            // so its relative frequency is 2/3 and its density (2/3) / 0.5 = 4/3. Class 2 holds
            // the single 2, giving 1/3 and 2/3.
            _pd = new ProbabilityDensity(_ts);

            // Test default number of classes
            NUnit.Framework.Assert.AreEqual(2, _pd.numClasses, "Number of classes according to Sturges' formula");

            // Testing values for the first class
            NUnit.Framework.Assert.AreEqual((double) 2 / 3, _pd.relativeFrequencyForClass(1), 0.00001, "First class, value of relative frequency for basic case");
            NUnit.Framework.Assert.AreEqual((double) 4 / 3, _pd.densityForClass(1), 0.00001, "First class, PDF value for basic case");
            NUnit.Framework.Assert.AreEqual(1, _pd.min(1), 0.00001, "First class, lower bound of the class for basic case");
            NUnit.Framework.Assert.AreEqual(1.5, _pd.max(1), 0.00001, "First class, upper bound of the class for basic case");

            // Testing values for the second (and last) class, which is the upper bound of the interval
            NUnit.Framework.Assert.AreEqual((double) 1 / 3, _pd.relativeFrequencyForClass(2), 0.00001, "Second class, value of relative frequency for basic case");
            NUnit.Framework.Assert.AreEqual((double) 2 / 3, _pd.densityForClass(2), 0.00001, "Second class, PDF value for basic case");
            NUnit.Framework.Assert.AreEqual(1.5, _pd.min(2), 0.00001, "Second and last class, lower bound of class for basic case");
            // max(2) equals the series maximum, and the value 2 is still counted in class 2, so
            // the last class includes its upper edge.
            NUnit.Framework.Assert.AreEqual(2, _pd.max(2), 0.00001, "Second and last class, upper bound of the class for basic case");
        }

        [NUnit.Framework.Test]
        public void testDataChange()
        {
            _pd = new ProbabilityDensity(_ts);

            // Series for comparison
            TimeSeries serie = new TimeSeries(4);
            serie[0] = 1f;
            serie[1] = 1.01;
            serie[2] = 2f;
            serie[3] = 2.02;

            // The new range [1, 2.02] gives width 0.51. Each class holds two of the four values,
            // so relative frequency is 0.5 and density is 0.5 / 0.51 = 1 / 1.02, the value kept in
            // densityBefore.
            double densityBefore = 1 / 1.02;
            // Assigning data replaces the three-value series; the assertions expect classes
            // rebuilt from the new values, still two of them.
            _pd.data = serie;

            // Testing values for the first class
            NUnit.Framework.Assert.AreEqual(0.5, _pd.relativeFrequencyForClass(1), 0.00001, "First class, value of relative frequency for basic case");
            NUnit.Framework.Assert.AreEqual(densityBefore, _pd.densityForClass(1), 0.00001, "First class, PDF value for basic case");
            NUnit.Framework.Assert.AreEqual(1f, _pd.min(1), 0.00001, "First class, lower bound of the class for basic case");
            // Class 1 is [1, 1.51), so 1 and 1.01 fall in it and 2 falls in class 2.
            NUnit.Framework.Assert.AreEqual(1.51, _pd.max(1), 0.00001, "First class, upper bound of the class for basic case");

            // Testing values for the second (and last) class, which is the upper bound of the interval
            NUnit.Framework.Assert.AreEqual(0.5, _pd.relativeFrequencyForClass(2), 0.00001, "Second class, value of relative frequency for basic case");
            NUnit.Framework.Assert.AreEqual(densityBefore, _pd.densityForClass(2), 0.00001, "Second class, PDF value for basic case");
            NUnit.Framework.Assert.AreEqual(1.51, _pd.min(2), 0.00001, "Second and last class, lower bound of class for basic case");
            // 2.02 is the maximum and is counted in the last class, as with the value 2 in
            // testBasicUsage.
            NUnit.Framework.Assert.AreEqual(2.02, _pd.max(2), 0.00001, "Second and last class, upper bound of the class for basic case");
        }

        /// <summary>
        /// Null values should be removed before calculations
        /// </summary>
        [NUnit.Framework.Test]
        public void testDataWithNullValues()
        {
            // Series for comparison
            TimeSeries serie = new TimeSeries(6);
            serie[0] = 1f;
            serie[1] = 1.01;
            // Null entries must be skipped: frequencies are taken over the four real values,
            // giving 0.5 rather than 2/6, and every bound matches the testDataChange case.
            serie[2] = serie.NullValue;
            serie[3] = 2f;
            serie[4] = 2.02;
            serie[5] = serie.NullValue;

            double densityBefore = 1 / 1.02;
            // Built straight from the series with gaps, so the null skipping is checked on the
            // constructor path, while testDataChange covers the data setter.
            _pd = new ProbabilityDensity(serie);

            // Testing values for the first class
            NUnit.Framework.Assert.AreEqual(0.5, _pd.relativeFrequencyForClass(1), 0.00001, "First class, value of relative frequency for basic case");
            NUnit.Framework.Assert.AreEqual(densityBefore, _pd.densityForClass(1), 0.00001, "First class, PDF value for basic case");
            NUnit.Framework.Assert.AreEqual(1f, _pd.min(1), 0.00001, "First class, lower bound of the class for basic case");
            NUnit.Framework.Assert.AreEqual(1.51, _pd.max(1), 0.00001, "First class, upper bound of the class for basic case");

            // Testing values for the second (and last) class, which is the upper bound of the interval
            NUnit.Framework.Assert.AreEqual(0.5, _pd.relativeFrequencyForClass(2), 0.00001, "Second class, value of relative frequency for basic case");
            NUnit.Framework.Assert.AreEqual(densityBefore, _pd.densityForClass(2), 0.00001, "Second class, PDF value for basic case");
            NUnit.Framework.Assert.AreEqual(1.51, _pd.min(2), 0.00001, "Second and last class, lower bound of class for basic case");
            NUnit.Framework.Assert.AreEqual(2.02, _pd.max(2), 0.00001, "Second and last class, upper bound of the class for basic case");
        }

        [NUnit.Framework.Test]
        public void testIntegralPDF()
        {
            // Unseeded, so the values differ on each run; both sums below must come to 1 for any
            // data.
            Random r = new Random();
            TimeSeries serieBig = new TimeSeries(1000);
            for (int i = 0; i < 1000.0; ++i)
                serieBig[i] = r.NextDouble();
            _pd = new ProbabilityDensity(serieBig);

            double integral = 0.0;
            double sumRelFreq = 0.0;
            // Class indices run from 1 to numClasses inclusive.
            for (int i = 1; i <= _pd.numClasses; ++i)
            {
                // Every class shares the width amplitude, so density times width gives back that
                // class's relative frequency. The total is 1 only if every value, including the
                // maximum, lands in some class.
                integral += _pd.densityForClass(i) * _pd.amplitude;
                sumRelFreq += _pd.relativeFrequencyForClass(i);
            }

            NUnit.Framework.Assert.AreEqual(1.0, integral, 0.00001, "Integration of the PDF");
            NUnit.Framework.Assert.AreEqual(1.0, sumRelFreq, 0.00001, "Sum of relative frequencies");
        }

        [NUnit.Framework.Test]
        public void testNumClassesChanged()
        {
            TimeSeries serieTest = new TimeSeries(3);
            serieTest[0] = 1f;
            serieTest[1] = 1.5f;
            serieTest[2] = 2f;

            _pd = new ProbabilityDensity(_ts);
            _pd.data = serieTest;
            // The class count is set after the data is replaced; the assertions expect three
            // classes over [1, 2], each 1/3 wide.
            _pd.numClasses = 3;

            // Testing values for the first class
            NUnit.Framework.Assert.AreEqual((double) 3 / 9, _pd.relativeFrequencyForClass(1), 0.00001, "First class, value of relative frequency for basic case");
            // Each class holds exactly one of the three values: relative frequency 1/3, and
            // density (1/3) / (1/3) = 1.
            NUnit.Framework.Assert.AreEqual(1, _pd.densityForClass(1), 0.00001, "First class, PDF value for basic case");
            NUnit.Framework.Assert.AreEqual(1f, _pd.min(1), 0.00001, "First class, lower bound of the class for basic case");
            // The bounds 1, 1.333..., 1.666... and 2 are compared within 0.00001, which is why the
            // rounded 1.3333333 and 1.666667 pass.
            NUnit.Framework.Assert.AreEqual(1.3333333, _pd.max(1), 0.00001, "First class, upper bound of the class for basic case");

            // Testing values for the second (and last) class, which is the upper bound of the interval
            NUnit.Framework.Assert.AreEqual((double) 3 / 9, _pd.relativeFrequencyForClass(2), 0.00001, "Second class, value of relative frequency for basic case");
            NUnit.Framework.Assert.AreEqual(1, _pd.densityForClass(2), 0.00001, "Second class, PDF value for basic case");
            NUnit.Framework.Assert.AreEqual(1.333333, _pd.min(2), 0.00001, "Second class, lower bound of the class for basic case");
            // 1.5 lies in class 2, [1.333..., 1.666...), and 2 lies in class 3 through the
            // included upper edge.
            NUnit.Framework.Assert.AreEqual(1.666667, _pd.max(2), 0.00001, "Second class, upper bound of the class for basic case");
            NUnit.Framework.Assert.AreEqual((double) 3 / 9, _pd.relativeFrequencyForClass(3), 0.00001, "Third and last class, value of relative frequency for basic case");
            NUnit.Framework.Assert.AreEqual(1, _pd.densityForClass(3), 0.00001, "Third and last class, PDF value for basic case");
            NUnit.Framework.Assert.AreEqual(1.666667, _pd.min(3), 0.00001, "Third and last class, lower bound of the class for basic case");
            NUnit.Framework.Assert.AreEqual(2, _pd.max(3), 0.00001, "Third and last class, upper bound of the class for basic case");
        }

        #endregion
    }
}
