/*
 * Builds and fills data objects for tests: blank time series copies, seeded random fills, randomly
 * blanked entries, ramps, shuffles, and small demo rasters, series, networks and site sets. Most
 * random helpers create a fresh generator with a fixed seed, so their output repeats from run to
 * run. randomiseRamped uses an unseeded generator and differs on each run. The demo builders share
 * one seeded generator, so the values a demo object receives depend on how many demo values were
 * drawn before it in the process.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TIME.Core;
using TIME.DataTypes;
using TIME.DataTypes.NodeLinkNetwork;
using TIME.DataTypes.Polygons;

namespace TIME.Tests.TestHelpers
{
	public static class DataGenerationHelper
	{
		#region Static methods

        /// <summary>
        /// Seed 0 makes every caller start the same sequence. As a result, randomise(Data), the
        /// min/max variant, RandomShuffle and addMissingValuesRandom give identical results for
        /// data of equal length.
        /// </summary>
        static Random newSeededRandom()
        {
            return new Random(0);
        }

        /// <summary>
        /// Every series built here shares one fixed start time, so only the step and the length
        /// vary.
        /// </summary>
        static TimeSeries getTimeSeries(TimeStep tstep, int numEntries)
        {
            return new TimeSeries(new DateTime(2000, 1, 1), tstep, numEntries);
        }

        public static TimeSeries[] blankTimeSeries(int numSeries, DateTime start, TimeStep timeStep, int length)
        {
            TimeSeries template = new TimeSeries(start, timeStep, length);
            return blankCopies(numSeries, template);
        }

        public static TimeSeries[] blankTimeSeries(int numSeries, DateTime start, DateTime end, TimeStep timeStep)
        {
            TimeSeries template = new TimeSeries(start,end,timeStep);
            return blankCopies(numSeries, template);
        }

        /// <summary>
        /// Each slot receives its own template.copy() result, cast back to TimeSeries. A numSeries
        /// of zero gives an empty array.
        /// </summary>
        static TimeSeries[] blankCopies(int numSeries, TimeSeries template) {
           TimeSeries[] result = new TimeSeries[numSeries];
           for (int i = 0; i < result.Length; i++)
               result[i] = (TimeSeries)template.copy();
           return result;
        }


        /// <summary>
        /// Seed 123 goes to the array overload, which threads one generator through all series. The
        /// series therefore differ from each other, but the whole set repeats between runs.
        /// </summary>
        public static TimeSeries[] randomisedTimeseries(int numSeries, DateTime start, TimeStep timeStep, int length)
        {
            TimeSeries[] result = DataGenerationHelper.blankTimeSeries(numSeries, start, timeStep, length);
            DataGenerationHelper.randomise(result, 123);
            return result;
        }

        public static void randomise(Data d, int seedRNGenerator)
        {
            randomise(d, new Random(seedRNGenerator));
        }

        /// <summary>
        /// One generator is shared across the array, so each item continues the sequence where the
        /// previous one stopped instead of repeating it.
        /// </summary>
        public static void randomise(Data[] data, int seedRNGenerator) {
            Random r = new Random(seedRNGenerator);
            foreach (Data d in data)
              randomise(d, r);
        }

        /// <summary>
        /// Same threading as the Data[] overload, for arrays typed as TimeSeries[].
        /// </summary>
        public static void randomise(TimeSeries[] data, int seedRNGenerator)
        {
            Random r = new Random(seedRNGenerator);
            foreach (Data d in data)
              randomise(d, r);
        }

        /// <summary>
        /// Overwrites every item with a value in [0, 1) drawn from the supplied generator,
        /// advancing its state.
        /// </summary>
        static void randomise(Data data, Random r)
        {
            for (int i = 0; i < data.itemCount(); i++)
                data[i] = r.NextDouble();
        }

        public static TimeSeries[] randomisedTimeseries(int numSeries, DateTime start, DateTime end, TimeStep timeStep)
        {
            TimeSeries[] result = DataGenerationHelper.blankTimeSeries(numSeries, start, end, timeStep);
            DataGenerationHelper.randomise(result, 123);
            return result;
        }

        public static TimeSeries[] randomisedTimeseries(int numSeries, int length)
        {
            return DataGenerationHelper.randomisedTimeseries(numSeries, TestCaseHelper.FIRST_JAN_2000, TimeStep.Daily, length);
        }

        /// <summary>
        /// Fills the series, then blanks about one entry in ten. Both steps make their own seed-0
        /// generator, so the blanked positions depend only on the length, not on the values.
        /// </summary>
        public static TimeSeries getRandomisedTimeSeries(TimeStep tstep, int numEntries)
        {
            TimeSeries result = getTimeSeries(tstep, numEntries);
            randomise(result);
            addMissingValuesRandom(result);
            return result;
        }

        public static TimeSeries getRandomisedTimeSeries(int numEntries)
        {
            return getRandomisedTimeSeries(TimeStep.Daily, numEntries);
        }

        /// <summary>
        /// Same as above, but the values lie in [min, max) before some are blanked.
        /// </summary>
        public static TimeSeries getRandomisedTimeSeries(TimeStep tstep, int numEntries, Double min, Double max)
        {
            TimeSeries result = getTimeSeries(tstep, numEntries);
            randomise(result, min, max);
            addMissingValuesRandom(result);
            return result;
        }

        static Raster getRaster(int rows, int cols)
        {
            return new Raster(rows, cols);
        }

        public static Raster getRandomisedRaster(int rows, int cols)
        {
            Raster result = getRaster(rows, cols);
            randomise(result);
            addMissingValuesRandom(result);
            return result;
        }

        /// <summary>
        /// Unlike randomise(Data, int), this always uses seed 0, so two objects of equal length
        /// receive identical values.
        /// </summary>
        public static void randomise(Data d)
        {
            Random r = newSeededRandom();
            for (int i = 0; i < d.itemCount(); i++)
                d[i] = r.NextDouble();
        }

        /// <summary>
        /// Draws without replacement: each step picks a random index among the values still unused,
        /// writes that value and removes it. The result is therefore a permutation of the input
        /// placed into blank data of the same geometry. For [1, 2, 3], the index is drawn from 3,
        /// then 2, then 1 remaining values.
        /// </summary>
        public static Data RandomShuffle(Data data)
        {
            Random random = newSeededRandom();
            Data result = data.geometry.blankData();
            List<Double> unsampled = new List<double>(data.ToArray());
            int count = data.itemCount();
            for (int i = 0; i < count; i++)
            {
                int index = random.Next(unsampled.Count);
                result[i] = unsampled[index];
                unsampled.RemoveAt(index);
            }
            return result;
        }

        /// <summary>
        /// The end index is inclusive, so start 2 and end 4 set three items. A start past the end
        /// sets nothing.
        /// </summary>
        public static void SetUniformInterval(Data data, int startIndex, int inclusiveEndIndex, double value) {
          for (int i = startIndex; i <= inclusiveEndIndex; i++) {
            data[i] = value;
          }
        }

        /// <summary>
        /// Both dates are mapped to item indexes through itemForTime, and the resulting inclusive
        /// interval is then filled.
        /// </summary>
        public static void SetUniformInterval(TimeSeries timeSeries, DateTime startDate, DateTime endDate, double value) {
          SetUniformInterval(timeSeries, timeSeries.itemForTime(startDate), timeSeries.itemForTime(endDate), value);
        }

        /// <summary>
        /// Scales each draw into [min, max). For example, min 5, max 10 and a draw of 0.4 give 5 +
        /// 0.4 × 5 = 7.
        /// </summary>
        public static void randomise(Data d, double min, double max)
        {
            Random r = newSeededRandom();
            for (int i = 0; i < d.itemCount(); i++)
                d[i] = min + r.NextDouble() * (max - min);
        }

        /// <summary>
        /// Next(0, 10) yields 0 to 9, so matching 1 blanks roughly 10% of the items, replacing them
        /// with the data's NullValue.
        /// </summary>
        public static void addMissingValuesRandom(Data d)
        {
            Random r = newSeededRandom();
            for (int i = 0; i < d.itemCount(); i++)
                if (r.Next(0, 10) == 1)
                    d[i] = d.NullValue;
        }

        /// <summary>
        /// Produces the values 0 to n−1, each exactly once, in a random order. The unseeded
        /// generator makes the order change from run to run.
        /// </summary>
        public static void randomiseRamped(Data d)
        {
            ramp(d);
            ArrayList vals = new ArrayList();

            for(int i = 0; i < d.itemCount();i++)
                vals.Add(d[i]);


            Random r = new Random();

            for (int i = 0; i < d.itemCount(); i++)
            {
                int next = r.Next(vals.Count);
                d[i] = (double)vals[next];
                vals.RemoveAt(next);
            }
        }

        /// <summary>
        /// Writes 0, 1, … into count items starting at index. For example, index 3 and count 2 set
        /// d[3] = 0 and d[4] = 1.
        /// </summary>
        public static void ramp(Data d, int index, int count)
        {
            for (int i = index; i < index + count; i++)
            {
                d[i] = i - index;
            }
        }

        public static void ramp(Data d)
        {
            for (int i = 0; i < d.itemCount(); i++)
                d[i] = i;
        }

        /// <summary>
        /// Seed 500 shared by all demo builders, so demo values depend on how many earlier demo
        /// calls drew from it.
        /// </summary>
        static readonly Random randomDemoData = new Random(500);

        /// <summary>
        /// Compares exact types, so subclasses and any other type fall through to null.
        /// </summary>
        public static Data demoDataOfType(Type t)
        {
            if (t == typeof(Raster))
                return demoRaster(); 
            if (t == typeof(TimeSeries))            
                return demoTimeSeries();
            
            if (t == typeof(NetworkData))
                return demoNetwork();
            
            if (t == typeof(SiteData)) 
                return demoSites();
            
            return null;
        }

        /// <summary>
        /// A 3 × 4 raster whose 12 cells hold whole numbers from 0 to 19.
        /// </summary>
        public static Raster demoRaster()
        {
            Raster demoRaster = new Raster(3,4);
            for (int i = 0; i < demoRaster.count(); i++)
            {
                demoRaster[i] = randomDemoData.Next(0, 20);
            }
            return demoRaster;
        }

        public static TimeSeries demoTimeSeries()
        {
            // Six entries, each a whole number from 0 to 19.
            TimeSeries demoTimeSeries = new TimeSeries(6);
            for (int i = 0; i < demoTimeSeries.count(); i++)
            {
                demoTimeSeries[i] = randomDemoData.Next(0, 20);
            }
            return demoTimeSeries;
        }

        /// <summary>
        /// Four nodes joined by three links: node1 and node2 both link to node3, which links to
        /// node4. Every item then gets a whole number from 1 to 9.
        /// </summary>
        public static NetworkData demoNetwork()
        {
            Network network = new Network();
            Node node1 = new Node(new Coordinate(1, 5), 5, "test", 0);
            Node node2 = new Node(new Coordinate(1, 1), 4, "test", 0);
            Node node3 = new Node(new Coordinate(2, 3), 3, "test", 0);
            Node node4 = new Node(new Coordinate(4, 3), 2, "test", 0);
            network.Add(node1);
            network.Add(node2);
            network.Add(node3);
            network.Add(node4);
            network.Add(new Link(node1, node3));
            network.Add(new Link(node2, node3));
            network.Add(new Link(node3, node4));
            NetworkData demoNetwork = new NetworkData(network);
            for(int i=0; i<demoNetwork.itemCount();i++)
            {
                demoNetwork[i] = randomDemoData.Next(1, 10);
            }
            return demoNetwork;
        }

        /// <summary>
        /// Three sites, each given a whole number from 0 to 19.
        /// </summary>
        public static SiteData demoSites()
        {
            Sites sites = new Sites();
            sites.add(new Coordinate(1, 5));
            sites.add(new Coordinate(2, 3));
            sites.add(new Coordinate(5, 2));
            SiteData demoSites = new SiteData(sites);
            for (int i = 0; i < demoSites.itemCount(); i++)
            {
                demoSites[i] = randomDemoData.Next(0, 20);
            }
            return demoSites;
        }
		#endregion
	}
}
