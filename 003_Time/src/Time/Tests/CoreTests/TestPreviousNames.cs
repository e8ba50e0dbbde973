/*
 * Tests PreviousNamesAttribute. WasNamed must accept each former name listed on a class and reject
 * any other, and FindType must return null for an unknown name while a dynamic assembly is loaded
 * in the current AppDomain.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;
using TIME.Core.Metadata;
using TIME.Tests.TestHelpers;
using NUnit.Framework;

namespace TIME.Tests.CoreTests
{
    /// <summary>
    /// Tests PreviousNames attribute
    /// </summary>
    [TestFixture]
    public class TestPreviousNames : TIMETestCase
    {
        /// <summary>
        /// These constants are shared with the attribute on TestRenamedClass below, so the test and
        /// the attribute cannot drift apart.
        /// </summary>
        public const string PREVIOUS_NAME_1 = "BlahNamespace.A.B.C.ClassName";
        public const string PREVIOUS_NAME_2 = "BlahNamespace.Prototype.ClassName";
        public const string INVALID_PREVIOUS_NAME = "OtherNamespace.ClassName";
        [Test]
        public void testPreviousNamesAttribute()
        {
            Type renamedClass = typeof(TestRenamedClass);
            string[] previousNames = new string[] {PREVIOUS_NAME_1, PREVIOUS_NAME_2};
            foreach (string previousName in previousNames)
            {
                Assert.IsTrue(
                    TIME.Core.Metadata.PreviousNamesAttribute.WasNamed(renamedClass, previousName),
                    previousName + " should have been recognized as a former class name");
            }
            Assert.IsFalse(PreviousNamesAttribute.WasNamed(renamedClass, INVALID_PREVIOUS_NAME),
                "Invalid name recognised as former name of class");
        }

        [Test]
        public void testFindTypeSkipsDynamicAssemblies()
        {
            // Adds a run-only dynamic assembly to the current AppDomain before the lookup, so
            // FindType runs with such an assembly present.
            AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("TestPreviousNamesDynamic"), AssemblyBuilderAccess.Run);
            Assert.IsNull(PreviousNamesAttribute.FindType(INVALID_PREVIOUS_NAME));
        }
    }

    /// <summary>
    /// Fixture class whose only purpose is to carry the two former names checked above.
    /// </summary>
    [PreviousNames(new string[]{TestPreviousNames.PREVIOUS_NAME_1, TestPreviousNames.PREVIOUS_NAME_2})]
    class TestRenamedClass
    {}
}
