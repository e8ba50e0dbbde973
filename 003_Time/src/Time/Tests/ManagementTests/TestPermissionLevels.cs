/*
 * Two Windows-specific checks, both carrying NUnit's Ignore attribute, so NUnit skips them.
 * TestIRun prints every environment variable to the console and then passes. TestCanWrite reads
 * the access control of the C:\ root, walking its access and audit rules with identities given as
 * NTAccount names. It then creates a text file in that root, writes a line, reads it back,
 * compares the two and deletes the file.
 */
using System;

using NUnit.Framework;
using System.Collections;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using TIME.Core.Metadata;

namespace TIME.Tests.ManagementTests
{
    [TestFixture]
    public class TestPermissionLevels
    {
        [Test, NUnit.Framework.Ignore("not sure we should be able to write to C Drive")]
        public void TestIRun()
        {
            string userName = Environment.UserName;


            Console.WriteLine("GetEnvironmentVariables: ");
            IDictionary environmentVariables = Environment.GetEnvironmentVariables();
            foreach (DictionaryEntry de in environmentVariables)
            {
                Console.WriteLine("  {0} = {1}", de.Key, de.Value);
            }

            Assert.True(true);

        }

        [Test, Category("32 64 issues"), NUnit.Framework.Ignore("not sure we should be able to write to C Drive")]
        public void TestCanWrite()
        {
            string userName = Environment.UserName;


            // permission small changes
            DirectoryInfo di = new DirectoryInfo(@"c:\");

            Assert.True(di.Exists);

            DirectorySecurity directorySecurity = di.GetAccessControl();
            IdentityReference identityReference = directorySecurity.GetGroup(typeof(NTAccount));
            IdentityReference identityReference2 = directorySecurity.GetOwner(typeof(NTAccount));

            IdentityReference grp3 = directorySecurity.GetGroup(typeof(NTAccount));

            // iterate auth
            var a1 = directorySecurity.GetAccessRules(true, true, typeof(NTAccount));
            // GetAccessRules(true, true, …) returns explicit and inherited rules. For each rule
            // the identity is read, and for file-system rules their FileSystemRights are read too.
            foreach (AuthorizationRule rule in a1)
            {
                rule.ToString();
                var x = rule.IdentityReference;
                var fileSystemAccessRule = rule as FileSystemAccessRule;
                if (fileSystemAccessRule != null)
                {
                    // define RWX permission
                    FileSystemRights rights0 = fileSystemAccessRule.FileSystemRights;
                }
            }

            // iterate audit
            var a2 = directorySecurity.GetAuditRules(true, true, typeof(NTAccount));
            foreach (AuthorizationRule rule in a2)
            {
                rule.ToString();
                var x = rule.IdentityReference;
                var fileSystemAuditRule = rule as FileSystemAuditRule;
                if (fileSystemAuditRule != null)
                {
                    // define RWX permission
                    FileSystemRights rights0 = fileSystemAuditRule.FileSystemRights;
                }
            }








            // not allowed as administrator
            FileInfo fi = new FileInfo(di.FullName + "test_file_name.txt");

            // di.FullName for the root already ends in a backslash, so the path is
            // c:\test_file_name.txt. The test needs that file to be absent beforehand.
            Assert.True(!fi.Exists);
            // Create returns an open FileStream; closing it releases the handle so that the
            // StreamWriter below can open the same path.
            fi.Create().Close();



            {
                // The StreamWriter overwrites the empty file just created. Closing it flushes the
                // line to disk before it is read back.
                TextWriter tw = new StreamWriter(fi.FullName);

                // write a line of text to the file
                string expected = "yes";
                tw.WriteLine(expected);

                // close the stream
                tw.Close();

                {
                    // Open the stream and read it back.
                    StreamReader sr = fi.OpenText();
                    // ReadToEnd includes the line terminator that WriteLine added.
                    string s = sr.ReadToEnd();
                    sr.Close();
                    Assert.True(fi.Exists);

                    // Expects the text read back to equal the bare word written earlier.
                    Assert.AreEqual(expected, s);

                    // Deletes the file so the absence check at the start holds the next time the
                    // test runs.
                    fi.Delete();

                    Assert.True(!fi.Exists);
                }
            }
        }
    }
}
