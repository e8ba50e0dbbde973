/*
 * Tests TimeSeries under the KacherTimeSeries and AmnesiaTimeSeries state types, beside ignored
 * timing runs that read and write a fixed local directory. The ramp helpers build every series so
 * that item i holds i + startVal, which lets expected values be worked out by hand. Several tests
 * construct a Kacher.Kacher first and keep no reference to it. Tests that change the static
 * TimeSeries.DefaultStateType affect every later test unless they restore it, as
 * RefusedSeriesLeavesTheCacheAsItWas does in its finally block.
 */
using System;
using System.IO;
using System.Reflection;
using System.Collections.Generic;
using NUnit.Framework;
using TIME.DataTypes;
using TIME.DataTypes.IO;
using TIME.Core;
using TIME.Management;

namespace TIME.Tests.DataTypesTests.TimeSeriesTests
{
    [TestFixtureAttribute]
    public class TestKacherTimeSeries
    {
        [Test]
        [Ignore]
        public void makeTSs()
        {
            Kacher.Kacher k = new Kacher.Kacher(100, 300, 100);
            Random r = new Random();
            for (int tsnum = 0; tsnum < 1000 ; tsnum++)
            {
                DateTime start = new DateTime(1900, 1, 1);
                DateTime end = new DateTime(2009, 12, 1);
                TimeSeries ts = new TimeSeries(start, end, TimeStep.Daily);
                for (int i = 0; i < ts.count(); i++)
                {
                    ts[i] = i * r.Next(1000000);
                }
                NonInteractiveIO.Save(@"d:\temp\TS\ts_" + tsnum + ".csv", ts);
                // for memory management
                ts = null;
            }
        }

        [Test]
        [Ignore("Kacher being introduced by Alex")]
        public void Ross11()
        {
            // Only "Amnesia" is added, so the loop runs once and takes the Amnesia branch, which
            // sets DefaultStateType and does not restore it.
            List<String> choosers = new List<String>();
            choosers.Add("Amnesia");

            for (int l = 0; l < choosers.Count; l++)
            {
                // Do our thing
                switch (choosers[l])
                {
                    case "Kacher":
                        Kacher.Kacher kacher = new Kacher.Kacher(100, 300, 100);
                        break;
                    case "Amnesia":
                        TimeSeries.DefaultStateType = TimeSeries.TimeSeriesStateType.AmnesiaTimeSeries;
                        break;
                }

                DateTime startTime = DateTime.Now;
                int loopcount = 10;

                // Get the list of timeseries to add.
                DirectoryInfo dinfo = new DirectoryInfo(@"D:\temp\TS");
                FileInfo[] finfo = dinfo.GetFiles();

                int k = 0;
                // Every file is loaded loopcount (10) times, so the array has ten entries per
                // file; for example, 1000 files give 10000 series.
                TimeSeries[] alltimes = new TimeSeries[dinfo.GetFiles().Length * loopcount];
                for (int j = 0; j < loopcount; j++)
                    foreach (FileInfo f in dinfo.GetFiles())
                    {
                        TimeSeries loaded = NonInteractiveIO.LoadSingleTimeSeries(f.FullName);
                        alltimes[k] = loaded;
                        k++;
                        loaded = null;
                    }

                // Add
                TimeSeries accum = new TimeSeries(alltimes[0]);
                // Item i of accum is the sum of item i across all loaded series, counting only as
                // many items as the first series has.
                for (int i = 0; i < alltimes[0].count(); i++)
                {
                    double tempsum = 0;
                    for (int j = 0; j < alltimes.Length; j++)
                    {
                        tempsum += alltimes[j][i];
                    }
                    accum[i] = tempsum;
                }

                // Finished
                DateTime endTime = DateTime.Now;
                TimeSpan ts = new TimeSpan();
                // The elapsed time is computed but never asserted, so the test always passes if
                // nothing throws.
                ts = endTime - startTime;
            }
        }
        
        [Test]
        [Ignore]
        public void KacherTest1()
        {
            Kacher.Kacher k = new Kacher.Kacher(100, 300, 100);
            DateTime start = new DateTime(1992, 1, 1);
            DateTime end = new DateTime(1992, 12, 31);
            TimeSeries ts = ramp(start, end, TimeStep.Daily, 10);

            Assert.AreEqual(TimeStep.Daily, ts.timeStep, "Time step");
            // 1992 is a leap year, so Jan 1 to Dec 31 inclusive gives 366 items, indexed 0 to 365.
            Assert.AreEqual(366, ts.count(), "count == 366");
            
            Assert.AreEqual(0, ts.itemForTime(new DateTime(1992, 1, 1)), "Find index Address for Jan 1");
            Assert.AreEqual(new DateTime(1992, 1, 1), ts.timeForItem(0), "Find time for item 0");

            Assert.AreEqual(365, ts.itemForTime(new DateTime(1992, 12, 31)), "Find index Address for Dec 31");
            Assert.AreEqual(new DateTime(1992, 12, 31), ts.timeForItem(365), "Find time for item 365");

            // January fills indices 0 to 30, so Feb 28 is index 31 + 27 = 58, Feb 29 is 59 and Mar
            // 1 is 60.
            Assert.AreEqual(58, ts.itemForTime(new DateTime(1992, 2, 28)), "Find index Address for Feb 28");
            Assert.AreEqual(new DateTime(1992, 2, 28), ts.timeForItem(58), "Find time for item 58");

            Assert.AreEqual(59, ts.itemForTime(new DateTime(1992, 2, 29)), "Find index Address for Feb 29");
            Assert.AreEqual(new DateTime(1992, 2, 29), ts.timeForItem(59), "Find time for item 59");

            Assert.AreEqual(60, ts.itemForTime(new DateTime(1992, 3, 1)), "Find index Address for Mar 1");
            Assert.AreEqual(new DateTime(1992, 3, 1), ts.timeForItem(60), "Find time for item 60");
        }

        [Test]
        [Ignore]
        public void KacherTest2()
        {
            Kacher.Kacher k = new Kacher.Kacher(100, 300, 639);
            DateTime start = new DateTime(1960, 1, 1);
            DateTime end = new DateTime(2010, 12, 31);

            TimeSeries _ts = ramp(start, end, TimeStep.Daily, 10);
            Assert.AreEqual(TimeStep.Daily, _ts.timeStep, "Time step");

            TimeSeries ts;
            TimeSeries[] alltimes = new TimeSeries[4000];
            // Series i holds n + i at item n, so the 4000 series differ only by their offset.
            for (int i = 0; i < alltimes.Length; i++)
            {
                ts = ramp(start, end, TimeStep.Daily, i);
                alltimes[i] = ts;
            }

            // At each item, series j is swapped with series 3999 - j for j below 2000, so each
            // pair is swapped once; afterwards alltimes[j] holds the values of the original series
            // 3999 - j.
            for (int i = 0; i < alltimes[0].count(); i++)
            {
                for (int j = 0; j < (alltimes.Length / 2); j++)
                {
                    double value = alltimes[j][i];
                    alltimes[j].setItem(i, alltimes[alltimes.Length - j - 1][i]);
                    alltimes[alltimes.Length - j - 1].setItem(i, value);
                }
            }

            ts = alltimes[500];
            double val = alltimes[500][4];
            // alltimes[500] now holds the original series 3499, so item 3 is 3 + 3499 = 3502;
            // alltimes[400] holds series 3599, giving 3000 + 3599 = 6599; alltimes[499] holds
            // series 3500, giving 2999 + 3500 = 6499.
            Assert.AreEqual(3502, ts[3], "element 3 of TS 500");
            Assert.AreEqual(3503, ts[4], "element 4 of TS 500");

            ts = alltimes[400];
            Assert.AreEqual(6599, ts[3000], "element 3000 of TS 400");
            Assert.AreEqual(6598, ts[2999], "element 2999 of TS 400");

            Assert.AreEqual(6499, alltimes[499][2999], "element 2999 of TS 499");
        }

        [Test]
        public void KacherStateHoldsTheMemoryStatesValues()
        {
            DateTime start = new DateTime(1992, 1, 1);
            // the longer second series shares the first one's thread, in a column of its own
            TimeSeries[] memory = { ramp(start, new DateTime(1992, 12, 30), TimeStep.Daily, 10), ramp(start, new DateTime(1992, 12, 31), TimeStep.Daily, 500) };
            foreach (TimeSeries m in memory)
            {
                TimeSeries kacher = new TimeSeries();
                // StateType is set before init, the call that gives the series its range and step.
                kacher.StateType = TimeSeries.TimeSeriesStateType.KacherTimeSeries;
                kacher.init(m.Start, m.End, TimeStep.Daily);
                // Before any write, item 5 reads back as the series' NullValue.
                Assert.AreEqual(kacher.NullValue, kacher[5], "nulls to begin with");
                for (int i = 0; i < m.count(); i++)
                    kacher[i] = m[i];
                // Both series are padded to 1993-01-10 and compared item by item, so the padded
                // items must match the default-state series as well as the copied ones; for the
                // first series, padding from Dec 30 adds 11 items.
                m.padEnd(new DateTime(1993, 1, 10));
                kacher.padEnd(new DateTime(1993, 1, 10));
                Assert.AreEqual(m.count(), kacher.count());
                for (int i = 0; i < m.count(); i++)
                    Assert.AreEqual(m[i], kacher[i], "item " + i);
            }
        }

        [Test]
        public void RefusedSeriesLeavesTheCacheAsItWas()
        {
            // Saved so that the finally block can restore it whatever the test does.
            TimeSeries.TimeSeriesStateType before = TimeSeries.DefaultStateType;
            new Kacher.Kacher(10, 10, 1);
            TimeSeries.DefaultStateType = TimeSeries.TimeSeriesStateType.KacherTimeSeries;
            try
            {
                DateTime start = new DateTime(2000, 1, 1);
                // Start through start plus 199999 hours inclusive is 200000 hourly items, and ramp
                // must throw before it returns.
                Assert.Throws<InvalidOperationException>(() => ramp(start, start.AddHours(199999), TimeStep.Hourly, 0), "more than 1 MB");
                // The refusal above leaves room for a later series: ten daily items ramped from 0
                // put 9 at index 9.
                Assert.AreEqual(9, ramp(start, start.AddDays(9), TimeStep.Daily, 0)[9], "a small series still fits");

                // the second series fits the first one's thread but not the cache: its state gets no column
                TimeSeries first = ramp(start, start.AddHours(89999), TimeStep.Hourly, 0);
                TimeSeries second = new TimeSeries();
                Assert.Throws<InvalidOperationException>(() => second.init(start, start.AddHours(89999), TimeStep.Hourly));
                // what the garbage collector runs for the refused state
                second.state.GetType().GetMethod("Finalize", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(second.state, null);
                // The finalizer was already run by hand above, so this keeps the garbage collector
                // from running it a second time.
                GC.SuppressFinalize(second.state);
                // Item 89999 of first is still 89999 + 0, so finalizing the refused state left
                // first's values intact.
                Assert.AreEqual(89999, first[89999]);
            }
            finally
            {
                // Runs even when an assert fails: the saved default state type is restored and a
                // new Kacher.Kacher is constructed with int.MaxValue arguments.
                TimeSeries.DefaultStateType = before;
                new Kacher.Kacher(int.MaxValue, 100, int.MaxValue);
            }
        }

        [Test]
        [Ignore("Alex should look into this as part of DORMEVIK merge")]
        public void AmnesiaSpeed()
        {
            // Repeats the KacherTest2 sums without constructing a Kacher.Kacher, so it runs under
            // whatever DefaultStateType earlier tests left set.
            DateTime start = new DateTime(1960, 1, 1);
            DateTime end = new DateTime(2009, 12, 31);

            TimeSeries _ts = ramp(start, end, TimeStep.Daily, 10);
            Assert.AreEqual(TimeStep.Daily, _ts.timeStep, "Time step");

            TimeSeries ts;
            TimeSeries[] alltimes = new TimeSeries[4000];
            for (int i = 0; i < alltimes.Length; i++)
            {
                ts = ramp(start, end, TimeStep.Daily, i);
                alltimes[i] = ts;
            }

            for (int i = 0; i < alltimes[0].count(); i++)
            {
                for (int j = 0; j < (alltimes.Length / 2); j++)
                {
                    double value = alltimes[j][i];
                    alltimes[j].setItem(i, alltimes[alltimes.Length - j - 1][i]);
                    alltimes[alltimes.Length - j - 1].setItem(i, value);
                }
            }

            ts = alltimes[500];
            double val = alltimes[500][4];
            Assert.AreEqual(3502, ts[3], "element 3000 of TS 500");
            Assert.AreEqual(3503, ts[4], "element 2999 of TS 500");

            ts = alltimes[400];
            Assert.AreEqual(6599, ts[3000], "element 3000 of TS 400");
            Assert.AreEqual(6598, ts[2999], "element 2999 of TS 400");

            Assert.AreEqual(6499, alltimes[499][2999], "element 2999 of TS 499");
        }


        /// <summary>
        /// The series is built with init and then filled by the Data overload; for example,
        /// startVal 10 gives 10, 11, 12 and so on.
        /// </summary>
        protected TimeSeries ramp(DateTime start, DateTime end, TimeStep t, int startVal)
        {
            TimeSeries ts = new TimeSeries();
            ts.init(start, end, t);
            ramp(ts, startVal);
            return ts;
        }

        protected void init1990(TimeSeries ts)
        {
            // 1990 is not a leap year, so the year has 365 daily items.
            ts.init(new DateTime(1990, 1, 1), new DateTime(1990, 12, 31), TimeStep.Daily);
            Assert.AreEqual(365, ts.count(), "count == 365");
        }
        protected void init1990_95(TimeSeries ts)
        {
            ts.init(new DateTime(1990, 1, 1), new DateTime(1995, 12, 31), TimeStep.Daily);
            // Six years with one leap year (1992) give 6 × 365 + 1 = 2191 daily items.
            Assert.AreEqual(2191, ts.count(), "count == 2191");
        }

        protected void ramp(Data d, int startVal)
        {
            // Works for any Data, because it uses only itemCount and the indexer.
            for (int i = 0; i < d.itemCount(); i++)
                d[i] = i + startVal;
        }
    }
}
