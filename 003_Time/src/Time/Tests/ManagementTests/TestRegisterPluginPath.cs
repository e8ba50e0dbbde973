using System.IO;
using NUnit.Framework;
using TIME.Core;
using TIME.Management;
using TIME.Tests.TestHelpers;

namespace TIME.Tests.ManagementTests
{
    [TestFixture]
    public class TestRegisterPluginPath
    {
        [Test]
        public void testRegistersPluginWhosePathHasCapitals()
        {
            string folder = Path.Combine(AllTests.BasicDataFolder, "RegisterCase/Plugins");
            Directory.CreateDirectory(folder);
            string plugin = Path.Combine(folder, "MyModels.dll");
            File.Copy(typeof(DummyModel).Assembly.Location, plugin, true);

            Register register = new Register("PluginPathCase");
            register.removeAll(RegisterScope.All);
            try
            {
                register.add(plugin, RegisterScope.CurrentUser);
                register.add(plugin, RegisterScope.CurrentUser);
                Assert.AreEqual(1, register.Count);

                Register again = new Register("PluginPathCase");
                Assert.AreEqual(1, again.Count);
                Assert.IsTrue(again.has(plugin));
                Assert.Contains(typeof(DummyModel), again.getAllTypes(typeof(Model)));
            }
            finally
            {
                register.removeAll(RegisterScope.All);
            }
        }
    }
}
