/*
 * Runs the assembly holding this test as a child mono process with standard input closed. It
 * checks that the process exits with code 0 within 30 seconds and prints the date, time and year
 * line for some second during the run. Expected builds that line for a given time with the current
 * culture's short date and long time formats, adding a warning in 2020.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using NUnit.Framework;

namespace SmallBasicProgram.Tests
{
    [TestFixture]
    public class SmallBasicProgramTests
    {
        private static string Expected(DateTime t)
        {
            string s = "The date is " + t.ToShortDateString() + " / The time is " + t.ToLongTimeString()
                + " / The year is " + t.Year + " / ";
            return t.Year == 2020 ? s + "Year 2020 Detected! Stay indoors! " : s;
        }

        [Test]
        public void PrintsDateTimeAndYearAndReturnsWithNoInput()
        {
            var start = new ProcessStartInfo("mono", "\"" + typeof(SmallBasicProgramTests).Assembly.Location + "\"")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            };
            DateTime before = DateTime.Now.AddSeconds(-1);
            using (Process p = Process.Start(start))
            {
                p.StandardInput.Close();
                bool returned = p.WaitForExit(30000);
                if (!returned)
                    p.Kill();
                Assert.IsTrue(returned, "the program did not return");
                DateTime after = DateTime.Now;
                string printed = p.StandardOutput.ReadToEnd();

                var expected = new List<string>();
                // Every second from one before the start to one after the exit is a candidate,
                // since the printed time can fall anywhere in that window.
                for (DateTime t = before; t <= after.AddSeconds(1); t = t.AddSeconds(1))
                    expected.Add(Expected(t));
                CollectionAssert.Contains(expected, printed);
                Assert.AreEqual(0, p.ExitCode);
            }
        }
    }
}
