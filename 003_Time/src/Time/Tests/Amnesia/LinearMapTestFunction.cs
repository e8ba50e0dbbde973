/*
 * Runs a long randomized stress test that applies the same operations to a LinearMap<Random> and a
 * NullMapWrapper<Random> and fails on the first point where their answers or zone contents differ.
 * A seed generator is reseeded at fixed intervals, and each seed is recorded so that a failing run
 * can be reported with its full seed history. Each iteration picks one of nine operations and runs
 * it on both maps. It then optionally checks full contents and each map's InternalTest. When the
 * duration elapses, the maps are released and the method waits for the garbage collector to
 * reclaim them. Any failure is turned into a report of thread, seeds, counters and exception
 * chain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TIME.Amnesia;

namespace TIME.Tests.Amnesia
{
    /// <summary>
    /// Holds only static members; the instance constructor does nothing.
    /// </summary>
    public class LinearMapTestFunction
    {
        public LinearMapTestFunction() { }

        /// <summary>
        /// Upper bound (exclusive) for the lengths drawn in the SetLength case, 1,048,576
        /// positions.
        /// </summary>
        private static long MaxLength = 1024 * 1024;
        /// <summary>
        /// Number of tests run under one seed before a new seed is drawn and recorded.
        /// </summary>
        private static int TestsPerSeed = 200000;
        /// <summary>
        /// Interval, within one seed, at which a progress dot is written to the console.
        /// </summary>
        private static int TestsPerDot = 10000;
        /// <summary>
        /// While no more than this many seeds have been used, every test is followed by the full
        /// consistency check; after that, only about one test in 50 is.
        /// </summary>
        private static int ForceTestThreshold = 100;

        /// <summary>
        /// randomSeed only seeds the generator that produces the recorded seeds. A duration of zero
        /// or less makes the loop run until an exception ends it. useConsole turns on progress
        /// output and the blocking error dump.
        /// </summary>
        public static void TestFunction(int randomSeed, TimeSpan duration, bool useConsole)
        {
            DateTime StartTime = DateTime.Now;
            DateTime TestTime = StartTime;
            TimeSpan Duration = new TimeSpan(0,0,0);

            Random SeedRandom = new Random(randomSeed);
            // LastTest, PostCheck, TestCount and Seeds outlive the loop so the catch block can
            // report where the failure happened.
            LinearMapFunctionTest LastTest = LinearMapFunctionTest.Undefined;
            // False while the chosen operation runs and true during the check that follows, so the
            // report shows which phase failed.
            bool PostCheck = false;
            int TestCount = 0;
            List<int> Seeds = new List<int>();

            try
            {
                LinearMap<Random> MapL = new LinearMap<Random>();
                NullMapWrapper<Random> MapN = new NullMapWrapper<Random>();

                int index;
                long start;
                long l;
                int value;
                Random w;
                // Reused buffer of existing zone values that SetValue can pick from.
                List<Random> rnd = new List<Random>();

                while (true)
                {
                    // TestCount starts at 0, so the first iteration also draws and records a seed.
                    // The counter is reset here, so it counts tests within the current seed.
                    if (TestCount % TestsPerSeed == 0)
                    {
                        randomSeed = SeedRandom.Next();
                        Seeds.Add(randomSeed);
                        SeedRandom = new Random(randomSeed);
                        TestCount = 0;

                        if (useConsole)
                        {
                            // Rate is TestsPerSeed divided by seconds since the previous seed; for
                            // example, 200000 tests in 40 s prints 5000.00. No rate is printed for
                            // the first seed because there is no earlier time mark.
                            if (Seeds.Count > 1)
                                Console.WriteLine(System.Threading.Thread.CurrentThread.ManagedThreadId.ToString() + 
                                    " " + 
                                    ((double)TestsPerSeed / ((DateTime.Now - TestTime).TotalSeconds)).ToString("f2") + 
                                    " test per seconds ");
                            else
                                Console.WriteLine(System.Threading.Thread.CurrentThread.ManagedThreadId.ToString());
                        }

                        TestTime = DateTime.Now;
                    }
                    else if (TestCount % TestsPerDot == 0)
                    {
                        if (useConsole)
                            Console.Write(".");
                    }

                    PostCheck = false;
                    // Draws 0 to 8 and casts it to the test enum; any value the switch does not
                    // handle throws in the default case.
                    LastTest = (LinearMapFunctionTest)SeedRandom.Next(9);

                    switch (LastTest)
                    {
                        case LinearMapFunctionTest.Clear:
                            // Clearing happens on only one draw in 200, so the maps usually keep
                            // growing content between clears.
                            if (SeedRandom.Next(200) == 0)
                            {
                                MapL.Clear();
                                MapN.Clear();
                            }
                            break;
                        case LinearMapFunctionTest.GetIndex:
                            // Random.Next(0) returns 0, so this draw is valid even on an empty
                            // map. It is made before the emptiness check in either case.
                            start = SeedRandom.Next((int)MapL.Length);
                            if (MapL.Length != 0)
                            {
                                int result1 = MapL.GetIndex(start);
                                int result2 = MapN.GetIndex(start);
                                if (result1 != result2)
                                    throw new Exception();
                            }
                            break;
                        case LinearMapFunctionTest.GetValue:
                            start = SeedRandom.Next((int)MapL.Length);
                            if (MapL.Length != 0)
                            {
                                Random result1 = MapL.GetValue(start);
                                Random result2 = MapN.GetValue(start);
                                if (result1 != result2)
                                    throw new Exception();
                            }
                            break;
                        case LinearMapFunctionTest.GetZone:
                            start = SeedRandom.Next((int)MapL.Length);
                            if (MapL.Length != 0)
                            {
                                LinearMap<Random>.Zone result1 = MapL.GetZone(start);
                                NullMapWrapper<Random>.Zone result2 = MapN.GetZone(start);
                                if (result1.Start != result2.Start ||
                                    result1.Size != result2.Size ||
                                    result1.Value != result2.Value)
                                    throw new Exception();
                            }

                            break;
                        case LinearMapFunctionTest.GetZoneInd:
                            // With no zones, Next(0) yields 0; the comparison is then skipped
                            // because the length is zero.
                            index = SeedRandom.Next(MapL.ZoneCount);

                            if (MapL.Length != 0)
                            {
                                LinearMap<Random>.Zone result1 = MapL.GetZoneInd(index);
                                NullMapWrapper<Random>.Zone result2 = MapN.GetZoneInd(index);
                                if (result1.Start != result2.Start ||
                                    result1.Size != result2.Size ||
                                    result1.Value != result2.Value)
                                    throw new Exception();
                            }
                            break;
                        case LinearMapFunctionTest.Length:
                            if (MapL.Length != MapN.Length)
                                throw new Exception();
                            break;
                        case LinearMapFunctionTest.SetLength:
                            // New length is in [0, MaxLength), so maps can both grow and shrink.
                            // Both maps must agree on length and on every zone afterwards.
                            start = SeedRandom.Next((int)MaxLength);
                            MapL.SetLength(start,null);
                            MapN.SetLength(start,null);
                            if (MapL.Length != MapN.Length || 
                                !TestContentsMatch(MapL, MapN))
                                throw new Exception();
                            break;
                        case LinearMapFunctionTest.SetValue:
                            // Picks a reference zone; the range to set is built relative to it so
                            // that it can start before, at or inside the zone.
                            index = SeedRandom.Next(MapL.ZoneCount);
                            if(MapL.Length > 0)
                            {
                                LinearMap<Random>.Zone hold = MapL.GetZoneInd(index);
                                switch (SeedRandom.Next(3))
                                {
                                    case 0:
                                        // Case 0 starts anywhere before the zone (0 when the zone
                                        // starts at 0). Case 1 starts exactly at the zone, and
                                        // case 2 starts inside it.
                                        start = SeedRandom.Next((int)hold.Start);
                                        break;
                                    case 1:
                                        // Extra draw so that all three start cases consume two
                                        // values from SeedRandom.
                                        SeedRandom.Next();
                                        start = hold.Start;
                                        break;
                                    case 2:
                                        start = SeedRandom.Next((int)hold.Size) + hold.Start;
                                        break;
                                    default:
                                        throw new Exception();
                                }

                                switch (SeedRandom.Next(3))
                                {
                                    case 0:
                                        // Length cases: case 0 stays short of the zone's end (may
                                        // be 0), case 1 ends exactly at it, and case 2 runs past
                                        // it by up to Length - End. For example, a zone 10 to 15
                                        // with start 12 gives l in [0,3), l = 3, or l = 3 +
                                        // Next(Length - 15).
                                        l = SeedRandom.Next((int)(hold.End - start));
                                        break;
                                    case 1:
                                        SeedRandom.Next();
                                        l = hold.End - start;
                                        break;
                                    case 2:
                                        l = SeedRandom.Next((int)(MapL.Length - hold.End)) + (hold.End - start);
                                        break;
                                    default:
                                        throw new Exception();
                                }
                            }
                            else
                            {
                                // The non-empty path draws two values for start, two for length
                                // and one for value; these five draws match that count before
                                // leaving the case.
                                SeedRandom.Next();
                                SeedRandom.Next();
                                SeedRandom.Next();
                                SeedRandom.Next();
                                SeedRandom.Next();
                                break;
                            }

                            // Non-negative, so value % rnd.Count below is always a valid index.
                            value = SeedRandom.Next();
                            switch (SeedRandom.Next(3))
                            {
                                case 0:
                                    // A fresh Random is a new reference, so it equals no value
                                    // already in the map; it is not seeded from SeedRandom and
                                    // draws nothing from it.
                                    w = new Random();
                                    break;
                                case 1:
                                    w = null;
                                    break;
                                case 2:
                                    rnd.Clear();
                                    // Collects values of every zone touching [start-1, start+l],
                                    // one position beyond each end of the range. The new value can
                                    // therefore equal a neighbour's value, not just one inside the
                                    // range. The walk advances zone by zone via each zone's End.
                                    for (long x = start > 0 ?start-1 : start; x < MapL.Length && x < start + l + 1; x = MapL.GetZone(x).End)
                                    {
                                        LinearMap<Random>.Zone zone = MapL.GetZone(x);
                                        if(zone.Value != null)
                                            rnd.Add(zone.Value);
                                    }

                                    if (rnd.Count > 0)
                                        w = rnd[value % rnd.Count];
                                    else
                                        w = null;
                                    break;
                                default:
                                    throw new Exception();
                            }

                            // Both maps must return a zone, or both null; when both return one,
                            // Start, Size and Value (compared by reference) must agree.
                            LinearMap<Random>.Zone r0 = MapL.SetValue(start, l, w);
                            NullMapWrapper<Random>.Zone z0 = MapN.SetValue(start, l, w);

                            if ((r0 == null && z0 != null) ||
                            (r0 != null && z0 == null) ||
                            (r0 != null && z0 != null &&
                            (r0.Start != z0.Start ||
                            r0.Size != z0.Size ||
                            r0.Value != z0.Value)))
                                throw new Exception();

                            if (!TestContentsMatch(MapL, MapN))
                                throw new Exception();
                            break;
                        case LinearMapFunctionTest.ZoneCount:
                            if (MapL.ZoneCount != MapN.ZoneCount)
                                throw new Exception();
                            break;
                        default:
                            throw new Exception();
                    }

                    // From here on, a failure belongs to the consistency check rather than to the
                    // operation itself.
                    PostCheck = true;

                    switch (LastTest)
                    {
                        case LinearMapFunctionTest.Length:
                        case LinearMapFunctionTest.SetLength:
                        case LinearMapFunctionTest.SetValue:
                        case LinearMapFunctionTest.GetValue:
                        case LinearMapFunctionTest.GetZone:
                        case LinearMapFunctionTest.GetIndex:
                        case LinearMapFunctionTest.ZoneCount:
                        case LinearMapFunctionTest.GetZoneInd:
                        case LinearMapFunctionTest.Clear:
                            // Short-circuit means the Next(50) draw only happens once more than
                            // ForceTestThreshold seeds are in use.
                            if (Seeds.Count <= ForceTestThreshold ||
                                SeedRandom.Next(50) == 0)
                            {
                                if (!TestContentsMatch(MapL, MapN))
                                {
                                    // Writes both maps to files before failing, so the differing
                                    // zones can be compared.
                                    DumpContents(MapL, MapN);
                                    throw new Exception();
                                }
                                if (!MapL.InternalTest()) throw new Exception();
                                if (!MapN.InternalTest()) throw new Exception();
                            }
                            break;
                        default:
                            throw new Exception();
                    }

                    TestCount++;

                    // With a non-positive duration the elapsed-time check is skipped and the loop
                    // never breaks on its own.
                    if (duration <= new TimeSpan(0, 0, 0))
                        continue;

                    Duration = DateTime.Now - StartTime;
                    if (Duration >= duration)
                        break;
                }

                // Drops the only strong references to both maps and repeats full collections until
                // both weak references report the objects reclaimed; the loop keeps going as long
                // as either map stays reachable.
                WeakReference wp = new WeakReference(MapL);
                WeakReference wn = new WeakReference(MapN);
                MapL = null;
                MapN = null;

                do
                {
                    GC.Collect();
                    GC.GetTotalMemory(true);
                }
                while (wp.IsAlive || wn.IsAlive);
            }
            catch (Exception e)
            {
                string Contents = "";

                Contents += "Linear Map Error:" + Environment.NewLine;
                Contents += Environment.NewLine;

                Contents += "Thread: \t" + System.Threading.Thread.CurrentThread.ManagedThreadId + Environment.NewLine;
                Contents += "Time: \t" + DateTime.Now.ToString("yy-MM-dd-hh-mm-ss") + Environment.NewLine;
                Contents += "Last Seed \t" + randomSeed + Environment.NewLine;
                Contents += "Seed Count \t" + Seeds.Count + Environment.NewLine;
                Contents += "Test Count \t" + TestCount.ToString().PadLeft(3) + Environment.NewLine;
                Contents += "Testing \t" + LastTest + Environment.NewLine;
                Contents += "PostTest: \t" + PostCheck + Environment.NewLine;

                Contents += Environment.NewLine;

                Contents += "Seeds" + Environment.NewLine;
                Contents += "#".PadLeft(5) + " " + "Seed".PadLeft(16) + " " + "Stream Count".PadLeft(8) + Environment.NewLine;
                for (int x = 0; x < Seeds.Count; x++)
                {
                    Contents += x.ToString().PadLeft(5) + " " + Seeds[x].ToString().PadLeft(16) + " " + Environment.NewLine;
                }

                Contents += Environment.NewLine;

                // Snapshot taken before the exception text is added. The rethrown exception
                // carries the header and seed list in its message, while the console copy also
                // lists every message and stack trace in the inner-exception chain.
                string new_exception = Contents;
                Contents += "Exception: " + Environment.NewLine;

                Exception q = e;
                while (q != null)
                {
                    Contents += q.Message + Environment.NewLine;
                    Contents += q.StackTrace + Environment.NewLine;
                    q = q.InnerException;
                }

                Contents += Environment.NewLine;

                if (useConsole)
                {
                    Console.WriteLine("");
                    Console.WriteLine(Contents);
                    // Blocks until a line is entered so the console report stays visible.
                    Console.ReadLine();
                }

                throw new Exception(new_exception, e);
            }
            finally
            {
                // Runs on both the normal and failing paths, after the maps are out of reach.
                GC.Collect();
                GC.GetTotalMemory(true);
            }
        }

        /// <summary>
        /// Compares zones pairwise by index for each of mapL's ZoneCount zones, requiring equal
        /// Start, Size and same Value reference. It returns true when mapL has no zones.
        /// </summary>
        private static bool TestContentsMatch(LinearMap<Random> mapL, NullMapWrapper<Random> mapN)
        {
            for (int x = 0; x < mapL.ZoneCount; x++)
            {
                LinearMap<Random>.Zone rangeL = mapL.GetZoneInd(x);
                NullMapWrapper<Random>.Zone rangeN = mapN.GetZoneInd(x);

                if (rangeL.Start != rangeN.Start ||
                    rangeL.Size != rangeN.Size ||
                    rangeL.Value != rangeN.Value)
                    return false;
            }

            return true;
        }

        private static void DumpContents(LinearMap<Random> mapL,NullMapWrapper<Random> mapN)
        {
            // Base file name is the whole number of seconds since midnight, incremented until no
            // "Map L" file with that number exists.
            double count = ((int)DateTime.Now.TimeOfDay.TotalSeconds);

            while (true)
            {
                if (!System.IO.File.Exists(count.ToString() + " Map L.txt"))
                    break;

                count++;
            }

            System.IO.FileStream s = new System.IO.FileStream(count.ToString() + " Map L.txt", System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.Write);

            // Walks mapL from position 0 by jumping to each zone's End. It writes one
            // tab-separated line per zone with start, size, and either "w-" plus the value or
            // "null".
            for (long e = 0; e < mapL.Length; )
            {
                LinearMap<Random>.Zone rangeL = mapL.GetZone(e);

                byte[] line = Encoding.ASCII.GetBytes(
                    rangeL.Start + "\t" +
                    rangeL.Size + "\t" +
                    (rangeL.Value != null ? "w-" + rangeL.Value : "null") + Environment.NewLine);

                s.Write(line, 0, line.Length);
                e = rangeL.End;
            }

            s.Close();

            s = new System.IO.FileStream(count.ToString() + " Map N.txt", System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.Write);

            for (long e = 0; e < mapN.Length; )
            {
                NullMapWrapper<Random>.Zone rangeN = mapN.GetZone(e);

                byte[] line = Encoding.ASCII.GetBytes(
                    rangeN.Start + "\t" +
                    rangeN.Size + "\t" +
                    (rangeN.Value != null ?"w-" + rangeN.Value : "null") + Environment.NewLine);

                s.Write(line, 0, line.Length);
                // The second map is walked the same way, with the next position computed as Start
                // + Size.
                e = rangeN.Start + rangeN.Size;
            }

            s.Close();
        }
    }
}
