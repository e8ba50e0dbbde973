/*
 * Exercises Finder and IOFinder. A small assembly with a base class and a class derived from it is
 * compiled in memory from source text, and a Finder built on the base type and that assembly is
 * expected to return both types, base first. Other tests check compatibleType against the
 * WorksWith attribute, and read Finder.AllAvailableTypes after nulling allAvailableTypes, failing
 * if anything is logged meanwhile. TestIOFinder checks that every filter string offered by
 * IOFinder's file filters maps back to a filter.
 */
using System;
using System.Reflection;
using NUnit.Framework;
using TIME.DataTypes;
using TIME.Management;
using TIME.Core.Metadata;


namespace TIME.Tests.ManagementTests
{
    [TestFixture]
    public class TestFinder
    {
        public Assembly testAssembly;
        private string logMessagesFound;
        /// <summary>
        /// The constructor runs SetUp so that testAssembly exists as soon as the fixture is built.
        /// NUnit also calls SetUp before each test, so the assembly is compiled again for every
        /// test.
        /// </summary>
        public TestFinder()
        {
            SetUp();
        }
        
        [SetUp]
        protected void SetUp()
        {
            createTestAssembly();
        }
        

        /// <summary>
        /// Create an assembly we can pass instead of Assembly.GetExecutingAssembly()
        /// , so it is possible to test the Finder with known types
        /// </summary>
        [Test]
        public void createTestAssembly()
        {
            Microsoft.CSharp.CSharpCodeProvider provider = new Microsoft.CSharp.CSharpCodeProvider();
            // References for the compiled source: the core library that holds System, and the
            // assembly that defines WorksWithAttribute.
            String[] assemblyList = new String[] { 
                typeof(object).Assembly.Location ,
                //ensure we are using TIME metadata   
                typeof(WorksWithAttribute).Assembly.Location
                };
            
            
            System.CodeDom.Compiler.CompilerParameters compilePars =
                new System.CodeDom.Compiler.CompilerParameters(assemblyList);
            // With GenerateInMemory the compiler writes no output file, and the result is loaded
            // into this process through CompiledAssembly.
            compilePars.GenerateInMemory = true; ;
            compilePars.MainClass = "mytest";
            
            System.CodeDom.Compiler.CompilerResults cr =
                provider.CompileAssemblyFromSource(compilePars,

                                                   "using System;" +
                                                   "namespace test" +
                                                   "{" +
                                                   "public class mytestbase{" +
                                                   "public mytestbase()" +
                                                   "{" +
                                                   "Console.WriteLine(\"mytestbase\");" +
                                                   "}" +
                                                   "}" +

                                                   "public class mytest:mytestbase{" +
                                                   "public mytest()" +
                                                   "{" +
                                                   "Console.WriteLine(\"mytest\");" +
                                                   "}" +
                                                   "}" +
                                                   "}"
                );
            
            testAssembly = cr.CompiledAssembly;
           
        }
        
        [Test]
        public void testFindInAssembly()
        {
            Type t = testAssembly.GetType("test.mytestbase");
            // The Finder is given the compiled assembly instead of the executing one, so the
            // expected count of 2 covers exactly mytestbase and mytest.
            Finder f = new Finder(t, testAssembly);
            Type[] found = f.types();
            Assert.AreEqual(2, found.Length, "Two types not found");
            Assert.AreEqual("mytestbase", found[0].Name, "Type is correct");
        }
        
        [Test]
        public void testCompatibleType()
        {
            // compatibleWith is marked WorksWith(typeof(testType)), so it must match testType and
            // must not match antiTestType, which it does not name.
            Assert.IsTrue(Finder.compatibleType(typeof(testType), typeof(compatibleWith)), "Test worksWith tester");
            Assert.IsFalse(Finder.compatibleType(typeof(antiTestType), typeof(compatibleWith)), "Test worksWith tester");
        }

        [Test]
        public void TestFinderExceptions()
        {
            // Removing the handler before adding it keeps a single subscription even if an earlier
            // run left one attached.
            Log.MessageRecieved -= Log_MessageRecieved;
            Log.MessageRecieved += Log_MessageRecieved;
            logMessagesFound = "";
            // The static field is nulled before the property is read, so the read cannot start
            // from a result an earlier test left there. Any message logged during that read lands
            // in logMessagesFound and fails the assertion.
            Finder.allAvailableTypes = null;
            var t = Finder.AllAvailableTypes;
            Log.MessageRecieved -= Log_MessageRecieved;
            Assert.IsTrue(
                logMessagesFound.Length==0, 
                "First chance exception in FInder introduces. o. Types found:"
                +t.Length+Environment.NewLine+ logMessagesFound
            ); 
        }

        /// <summary>
        /// Appends each message text so the assertion can show everything that was logged.
        /// </summary>
        void Log_MessageRecieved(object sender, LogMessageArgs args)
        {
            // ensure we have zero log-messages
            logMessagesFound += args.msg;
        }
    }
    
    public class testType
    {
        public testType()
        {
        }

    }
    
    public class antiTestType
    {
        public antiTestType()
        {
        }
    }

    /// <summary>
    /// Declares compatibility with testType only, which is the case that testCompatibleType relies
    /// on.
    /// </summary>
    [WorksWith(typeof(testType))]
    public class compatibleWith
    {
        public compatibleWith()
        {
        }
    }

    [TestFixture]
    public class TestIOFinder
    {

        private String[] filters;




        [SetUp]
        protected void SetUp()
        {
            // Collects the filter string of each DataFileIO that IOFinder knows, so
            // testFindFilters can look each one up again.
            DataFileIO[] fis = new IOFinder().fileFilters;
            this.filters = new String[fis.Length];
            for (int i = 0; i < fis.Length; i++)
            {
                filters[i] = fis[i].filter();
            }
        }

        [Test]
        public void testFindFilters()
        {
            foreach (String s in filters)
            {
                // A new IOFinder for each lookup, so one lookup's result does not depend on the
                // state left by another.
                IOFinder f = new IOFinder();
                Assert.IsNotNull(f.filterFor(s), "Have filter for " + s);
            }
        }
    }
}
