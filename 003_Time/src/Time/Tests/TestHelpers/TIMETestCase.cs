using System;
using System.IO;
using NUnit.Framework;
using TIME.Core;

namespace TIME.Tests.TestHelpers
{
    /// <summary>
    /// Base of the TIME test fixtures: tolerances for comparing doubles, and SetUp/TearDown hooks
    /// that fixtures override.
    /// </summary>
    public abstract class TIMETestCase
    {
        public const double TEN_POWER_MINUS_ONE = 1E-01;
        public const double TEN_POWER_MINUS_TWO = 1E-02;
        public const double TEN_POWER_MINUS_THREE = 1E-03;
        public const double TEN_POWER_MINUS_FOUR = 1E-04;
        public const double TEN_POWER_MINUS_FIVE = 1E-05;
        public const double TEN_POWER_MINUS_SIX = 1E-06;
        public const double TEN_POWER_MINUS_SEVEN = 1E-07;
        public const double TEN_POWER_MINUS_EIGHT = 1E-08;
        public const double TEN_POWER_MINUS_NINE = 1E-09;
        public const double TEN_POWER_MINUS_TEN = 1E-10;
        public const double TEN_POWER_MINUS_ELEVEN = 1E-11;
        public const double TEN_POWER_MINUS_TWELVE = 1E-12;
        public const double TEN_POWER_MINUS_FOURTEEN = 1E-14;
        public const double SECONDS_IN_ONE_DAY = 86400.0;

        [SetUp]
        protected virtual void SetUp()
        {
        }

        [TearDown]
        protected virtual void TearDown()
        {
        }

        /// <summary>
        /// Writes the name of the running fixture, to separate the output of tests.
        /// </summary>
        protected void title()
        {
            Console.WriteLine("=== " + GetType().Name);
        }

        protected void deleteFile(string fileName)
        {
            if (File.Exists(fileName))
                File.Delete(fileName);
        }

        protected void checkReferenceEquals(string message, object actual, object expected)
        {
            Assert.IsTrue(ReferenceEquals(actual, expected), message);
        }

        /// <summary>
        /// Asserts that every item of d holds value.
        /// </summary>
        protected void checkUniformity(Data d, double value)
        {
            for (int i = 0; i < d.itemCount(); i++)
                Assert.AreEqual(value, d[i], "item " + i);
        }
    }
}
