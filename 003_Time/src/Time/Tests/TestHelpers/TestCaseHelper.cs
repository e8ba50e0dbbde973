/*
 * Holds assertions shared across fixtures: checks for whether a file exists, and comparisons of
 * two Data items by geometry, item count, missing status and value.
 */
using System;
using System.IO;
using NUnit.Framework;
using TIME.Core;

namespace TIME.Tests.TestHelpers
{
    /// <summary>
    /// Assertions shared by the TIME tests.
    /// </summary>
    public static class TestCaseHelper
    {
        /// <summary>
        /// A fixed start date that tests can share.
        /// </summary>
        public static readonly DateTime FIRST_JAN_2000 = new DateTime(2000, 1, 1);

        public static void passed(string message)
        {
            Console.WriteLine(message);
        }

        public static void AssertFileExists(string message, string fileName)
        {
            Assert.IsTrue(File.Exists(fileName), message);
        }

        public static void AssertFileDoesntExist(string message, string fileName)
        {
            Assert.IsFalse(File.Exists(fileName), message);
        }

        /// <summary>
        /// Both lie on compatible geometries and hold the same values.
        /// </summary>
        public static void AssertDataComparable(string message, Data expected, Data actual)
        {
            Assert.IsTrue(expected.comparable(actual), message + " (geometries differ)");
            // A tolerance of 0 makes this the exact-value form of the numeric comparison.
            AssertDataNumericallyEqual(message, expected, actual, 0);
        }

        /// <summary>
        /// Same number of items, each equal within tolerance (missing values must match).
        /// </summary>
        public static void AssertDataNumericallyEqual(string message, Data expected, Data actual, double tolerance)
        {
            // Counts must match first; otherwise the loop below could index past the end of
            // actual.
            Assert.AreEqual(expected.itemCount(), actual.itemCount(), message + " (item count)");
            for (int i = 0; i < expected.itemCount(); i++)
            {
                // Missing status must agree item by item; values are compared only where expected
                // is not missing, so two missing items pass even if their raw values differ.
                bool expectedMissing = expected.isMissingValue(i);
                Assert.AreEqual(expectedMissing, actual.isMissingValue(i), message + " (missing value at item " + i + ")");
                if (!expectedMissing)
                    Assert.AreEqual(expected[i], actual[i], tolerance, message + " (item " + i + ")");
            }
        }
    }
}
