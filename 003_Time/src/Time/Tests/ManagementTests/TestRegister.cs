/*
 * Tests the Register class against the current user's registry hive. Entries added through a named
 * Register must show up both through the object (Count, has) and as values under
 * Software\TIME\<register name> in HKEY_CURRENT_USER. SetUp and TearDown clear every scope and
 * assert emptiness, so each test starts and ends with no entries. checkEmptiness and checkAdd open
 * that raw subkey through keyFor and timeKey and compare its values with what the Register
 * reports. A second Register built with the same name is used to show that a fresh instance sees
 * entries added by the first.
 */
using System;
using NUnit.Framework;
using Microsoft.Win32;
using TIME.Management;
using System.IO;
using TIME.Core;
using TIME.Tests.TestHelpers;


namespace TIME.Tests.ManagementTests
{
	[TestFixture]
	public class TestRegister
	{
		private Register register;
				
		/// <summary>
		/// Names both the Register under test and the subkey below Software\TIME that keyFor opens,
		/// so the object and the raw registry checks look at the same key.
		/// </summary>
		private string registerName = "DummyComponents";

		/// <summary>
		/// checkAdd compares this with the stored registry value using a case-sensitive AreEqual,
		/// so the tests expect Register to store names in lower case.
		/// </summary>
		static private string expectedRegistryKey // Registry keys ignore case.
		{ get { return "DummyRegistryKeyForTestingPurposes1".ToLower(); } }
		
		[SetUp]
		protected void SetUp()
		{
			register = new Register(registerName);
			// Clearing before the emptiness check lets a run start cleanly even if an earlier run
			// left entries behind.
			register.removeAll(RegisterScope.All);
			checkEmptiness();
		}
		
		[TearDown]
		protected void TearDown()
		{
			register.removeAll(RegisterScope.All);
			checkEmptiness();
		}
		
		[Test]
		public void testEmpty()
		{
			checkEmptiness();
		}
		
		[Test]
		public void testInvalidAddScope()
		{
			bool exception = false;
			try{
				// Adding needs one concrete scope; RegisterScope.All is accepted by removeAll but
				// add must reject it with ArgumentException.
				register.add("dummycomponent", RegisterScope.All);
			}
			catch(ArgumentException){ exception = true; }
			Assert.IsTrue( exception, "Argument Exception should be thrown" );
		}
		
		[Test]
		public void testAddAndRemove()
		{
			checkAdd(RegisterScope.CurrentUser);
			// The name is passed in its original mixed case although it is stored lower-cased, so
			// remove must match regardless of case.
			register.remove("DummyRegistryKeyForTestingPurposes1");
			checkEmptiness();		
		}
		
		protected void checkEmptiness()
		{
			// OpenSubKey returns null for a missing key, and k.ValueCount would then throw, so
			// this check needs the subkey to exist even when the register holds nothing.
			RegistryKey k = keyFor(Registry.CurrentUser);			
			using (k)
			{
				Assert.AreEqual(0, register.Count, "register empty again");
				Assert.AreEqual(0, k.ValueCount, "Key {0} is empty again", k.Name);
			}
		}
		
		[Test]
		public void testAddOnlyCurrentUser()
		{
			checkAdd(RegisterScope.CurrentUser);
		}
		
		[Test]
		public void testHas()
		{
			checkAdd(RegisterScope.CurrentUser);
			Assert.IsTrue( register.has(expectedRegistryKey), "have dummyComponent");	
			Assert.IsTrue( !register.has("dc2"), "Don't have dc2");	
		}
		
		[Test]
		public void testReciprocal()
		{
			checkAdd(RegisterScope.CurrentUser);
			Register r2 = new Register(registerName);
			Assert.AreEqual(1, r2.Count, "R2 has 1 entry" );
			Assert.IsTrue( r2.has(expectedRegistryKey), "R2 has dummyComponent" );
		}
		
		protected void checkAdd(RegisterScope scope)
		{
			// Only CurrentUser is handled below; for any other scope k would stay null and the
			// using block would fail.
			Assert.True(
				(scope == RegisterScope.CurrentUser),
				"unnaceptable scope detected" );
			
			register.add("DummyRegistryKeyForTestingPurposes1", scope);			
			Assert.AreEqual( 1, register.Count, "Register has 1 entry" );
			
			RegistryKey k = null;
			if (scope == RegisterScope.CurrentUser)
			{
				 k = keyFor(Registry.CurrentUser) ;
			}			
			using (k)
			{
				Assert.AreEqual( 1, k.GetValueNames().Length, "Key {0} contains 1 value", k.Name );
				// The first entry is expected under the value name "Assembly1", holding the
				// lower-cased name that was added.
				Assert.AreEqual( expectedRegistryKey, k.GetValue("Assembly1"), "Assembly1 == dummyComponent" );
			}
		}
		
		protected RegistryKey keyFor(RegistryKey k)
		{
			// The intermediate TIME key is disposed here, but the returned register subkey belongs
			// to the caller, who must dispose it.
			using (RegistryKey t = timeKey(k))
				return t.OpenSubKey(registerName);
		}
		
		protected static RegistryKey timeKey (RegistryKey k)
		{
			// Walks Software then TIME from the given hive, closing the Software key once the
			// child is open.
			using (RegistryKey s = k.OpenSubKey("Software"))
				return s.OpenSubKey("TIME");
		}

		[Test]
		public void testRegistersPluginWhosePathHasCapitals()
		{
			string folder = Path.Combine(AllTests.BasicDataFolder, "RegisterCase/Plugins");
			// The folder and file names contain capitals, so the test covers paths whose case
			// differs from the lower-cased stored form.
			Directory.CreateDirectory(folder);
			string plugin = Path.Combine(folder, "MyModels.dll");
			File.Copy(typeof(DummyModel).Assembly.Location, plugin, true);

			// This local Register shadows the field and uses a separate name, so the finally
			// block, not TearDown, must clean it up.
			Register register = new Register("PluginPathCase");
			register.removeAll(RegisterScope.All);
			try
			{
				register.add(plugin, RegisterScope.CurrentUser);
				// Adding the same path twice must leave a single entry.
				register.add(plugin, RegisterScope.CurrentUser);
				Assert.AreEqual(1, register.Count);

				Register again = new Register("PluginPathCase");
				Assert.AreEqual(1, again.Count);
				Assert.IsTrue(again.has(plugin));
				// The copy of the test assembly must be loadable from the stored path, so
				// DummyModel is found among the Model subtypes.
				Assert.Contains(typeof(DummyModel), again.getAllTypes(typeof(Model)));
			}
			finally
			{
				register.removeAll(RegisterScope.All);
			}
		}
	}
}
