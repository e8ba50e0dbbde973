/*
 * Global static pool that hands out memory windows to streams and takes them back. GetWindow sizes
 * a request, evicts windows through ReduceMemoryUse when the footprint would pass the manager's
 * limit, then reuses a reserve window of the same length or constructs a new one, retrying after a
 * garbage collection, clearing the reserve or swapping everything out if construction throws.
 * ReturnWindow moves a window into the reserve list keyed by length and trims the reserve once it
 * passes its own limit. _memoryFootprint tracks the lengths of windows in _windows, and
 * _reserveMemoryFootprint those in _reserveList, so every move between the two must update both.
 */
using System;
using System.Collections.Generic;

namespace TIME.Amnesia
{
    internal static class WindowManager
    {
        /// <summary>
        /// Windows currently handed out to streams; ReduceMemoryUse scans this list to pick
        /// eviction victims.
        /// </summary>
        static System.Collections.Generic.List<Window> _windows = new System.Collections.Generic.List<Window>();
        /// <summary>
        /// Logical clock starting at Int64.MinValue; GetTime hands out successive ticks that stamp
        /// window ages.
        /// </summary>
        static long _time = System.Int64.MinValue; //WindowAge
        /// <summary>
        /// Idle windows grouped by length, so a request for an exact length is served without
        /// allocating; a key is removed as soon as its list would become empty.
        /// </summary>
        static System.Collections.Generic.SortedList<int, System.Collections.Generic.List<Window>> _reserveList
            = new System.Collections.Generic.SortedList<int, System.Collections.Generic.List<Window>>();
        static long _reserveMemoryFootprint = 0;
        /// <summary>
        /// Ceiling for the reserve footprint, replaced by SetMemoryLimit; GetWindowSize also uses
        /// it as the largest standard window size.
        /// </summary>
        static long _reserveLimit = 16777216;
        /// <summary>
        /// Seeded from the clock; within this class it feeds only the two auto swap point methods.
        /// </summary>
        static Random rand = new Random((int)System.DateTime.Now.Ticks);

        /// <summary>
        /// Sum of _length over _windows: raised in GetWindow, lowered in ReturnWindow.
        /// </summary>
        internal static long _memoryFootprint = 0;
        internal static int _returnedWindowCount = 0;

        /// <summary>
        /// Lowers _memoryFootprint to at most limit, first by asking active streams in order to
        /// swap out old windows, then by evicting single windows chosen by score.
        /// </summary>
        internal static void ReduceMemoryUse(long limit)
        {
            int i = 0;

            // Each stream is asked at most once; the loop stops as soon as the footprint fits or
            // the streams run out.
            while (_memoryFootprint > limit)
            {
                if (i < AmnesiaStreamManager._activeStreams.Count)
                {
                    AmnesiaStreamManager._activeStreams[i].SwapOutOldWindows();
                    i++;
                }
                else
                {
                    break;
                }
            }

            // Evicts the window with the highest score, age squared times length. Example: a
            // window 3 ticks old with length 4096 scores 3*3*4096 = 36864 and loses to one 2 ticks
            // old with length 16384, which scores 65536.
            while (_memoryFootprint > limit)
            {
                Window w = _windows[0];
                long t = _time - w._age;
                t = t * t * w._length;
                for (i = 1; i < _windows.Count; i++)
                {
                    Window w2 = _windows[i];
                    long t2 = _time - w2._age;
                    t2 = t2 * t2 * w2._length;
                    // A window whose map is one zone with a false value and whose data was never
                    // taken scores double, so it goes before an equally old, equally long window
                    // holding data.
                    if (w2._dataMap.ZoneCount == 1 && w2._dataMap.GetZoneInd(0)._value == false && w2._dataTaken == false)
                    {
                        t2 = t2 * 2;
                    }
                    // Strict comparison keeps the earlier window in _windows on ties.
                    if (t2 > t)
                    {
                        t = t2;
                        w = w2;
                    }
                }
                w.Stream.ReturnWindow(w);
            }
        }

        /// <summary>
        /// Returns a window sized for the stream, at most the standard size from GetWindowSize, or
        /// null once every recovery step has failed to make construction succeed.
        /// </summary>
        internal static Window GetWindow(AmnesiaStream stream, int size)
        {
            if (stream == null)
            {
                throw new AmnesiaException("Stream invalid");
            }
            // Requests smaller than the standard size get a window fitted to the request; larger
            // ones are capped at the standard size.
            int i = WindowManager.GetWindowSize();
            if (size < i)
            {
                i = Window.ValidSize(size);
            }
            else
            {
                i = Window.ValidSize(i);
            }
            // Makes room before allocating; if the window alone is at least the whole limit,
            // eviction targets zero and everything given out goes.
            if (_memoryFootprint + i > AmnesiaStreamManager._memoryLimit)
            {
                if (i < AmnesiaStreamManager._memoryLimit)
                {
                    WindowManager.ReduceMemoryUse(AmnesiaStreamManager._memoryLimit - i);
                }
                else
                {
                    WindowManager.ReduceMemoryUse(0);
                }
            }
            Window w;
            // 0 is a first attempt, 1 an attempt after a forced collection, 2 means give up and
            // return null.
            int constuctionStrategy = 0;
            while (true)
            {
                // A reserve window of exactly this length is reused instead of allocating a new
                // buffer.
                if (_reserveList.ContainsKey(i))
                {
                    w = WindowManager.RemoveReserveList(i);
                    w.SetParent(stream);
                    // Reused windows are zeroed here, since ReturnWindow puts them into the
                    // reserve without clearing them.
                    w.ZeroBuffer();
                }
                else
                {
                    try
                    {
                        if (constuctionStrategy == 0 || constuctionStrategy == 1)
                        {
                            w = new Window();
                            if (size >= i)
                            {
                                w.SetLength(i);
                            }
                            else
                            {
                                w.SetLength(i);
                            }
                            w.SetParent(stream);
                            AmnesiaStats._windowsConstructed++;
                        }
                        else
                        {
                            //Not enough memory to construct new window
                            return null;
                        }
                    }
                    catch
                    {
                        // Recovery ladder: the first failure forces a full collection and retries
                        // at strategy 1; a later failure disposes the reserve, or else swaps out
                        // every stream's windows, each time restarting at 0; with nothing left to
                        // free, strategy 2 makes the next pass return null.
                        if (constuctionStrategy == 0)
                        {
#pragma warning disable 0618
                            GC.Collect();
                            GC.GetTotalMemory(true);
#pragma warning restore 0618
                            constuctionStrategy = 1;
                            continue;
                        }
                        if (WindowManager._reserveMemoryFootprint > 0)
                        {
                            WindowManager.ClearReserveList();
                            constuctionStrategy = 0;
                            continue;
                        }
                        if (WindowManager._memoryFootprint > 0)
                        {
                            AmnesiaStreamManager.SwapOutAllWindows();
                            constuctionStrategy = 0;
                            continue;
                        }
                        if (constuctionStrategy == 1)
                        {
                            constuctionStrategy = 2;
                            continue;
                        }
                        throw;
                    }
                }
                break;
            }

            // The list and footprint change only after a window is secured, so the null return
            // leaves them untouched.
            _windows.Add(w);
            _memoryFootprint += w._length;

            w.Stream = stream;
            w.SetAddressSize(0);
            // A fresh tick restarts the window's age, so eviction scoring measures from this
            // handover.
            w._age = GetTime();
            w._dataTaken = false;

            AmnesiaStats._windowsGiven++;

            return w;
        }

        /// <summary>
        /// Moves a window from use into the reserve under the cleaner parent, keeping its buffer,
        /// and trims the reserve when it exceeds _reserveLimit.
        /// </summary>
        internal static void ReturnWindow(Window window)
        {
            _returnedWindowCount++;
            window.SetParent(AmnesiaStreamManager._cleaner);
            AddReserveList(window);
            _memoryFootprint -= window._length;
            _windows.Remove(window);
            window.Stream = null;
            if (_reserveMemoryFootprint > _reserveLimit)
            {
                WindowManager.ReduceReserveMemoryUse(_reserveLimit);
            }
        }

        /// <summary>
        /// Returns the current tick and then advances the clock, so successive calls get distinct,
        /// increasing values.
        /// </summary>
        internal static long GetTime()
        {
            long t = _time;
            _time = t + 1;
            return t;
        }

        /// <summary>
        /// Clamps limit, evicts down to it if needed, then sets the reserve limit from one eighth
        /// of it. Example: 67108864 gives 8388608, already a power of two, as the new reserve
        /// limit.
        /// </summary>
        internal static void SetMemoryLimit(int limit)
        {
            limit = ValidStreamMemoryLimit(limit);
            // Compared after clamping, so any request that clamps to the current limit does
            // nothing.
            if (limit == AmnesiaStreamManager._memoryLimit)
            {
                return;
            }
            if (_memoryFootprint > limit)
            {
                ReduceMemoryUse(limit);
            }
            AmnesiaStreamManager._memoryLimit = limit;
            int newReserveMemoryLimit = ValidReserveLimit(limit >> 3);
            if (_reserveMemoryFootprint > newReserveMemoryLimit)
            {
                ReduceReserveMemoryUse(newReserveMemoryLimit);
            }
            _reserveLimit = newReserveMemoryLimit;
        }

        /// <summary>
        /// Disposes reserve windows one at a time, each taken from the length bucket
        /// MostSurplusWindowSize picks, until the reserve fits limit.
        /// </summary>
        static void ReduceReserveMemoryUse(long limit)
        {
            while (_reserveMemoryFootprint > limit)
            {
                int i = MostSurplusWindowSize();
                Window w = RemoveReserveList(i);
                w.Dispose();
            }
        }

        /// <summary>
        /// Buckets are created on demand; the reserve footprint grows by the window's length.
        /// </summary>
        internal static void AddReserveList(Window window)
        {
            if (!_reserveList.ContainsKey(window._length))
            {
                _reserveList.Add(window._length, new List<Window>());
            }
            _reserveList[window._length].Add(window);
            _reserveMemoryFootprint += window._length;
        }

        /// <summary>
        /// Takes the last window of the bucket; length must be a present key, or the SortedList
        /// indexer throws. Dropping the key instead of emptying the list keeps ContainsKey meaning
        /// at least one window is available.
        /// </summary>
        static Window RemoveReserveList(int length)
        {
            List<Window> list = _reserveList[length];
            Window w = list[list.Count - 1];
            if (list.Count > 1)
            {
                list.RemoveAt(list.Count - 1);
            }
            else
            {
                _reserveList.Remove(length);
            }
            _reserveMemoryFootprint -= length;
            return w;
        }

        /// <summary>
        /// Disposes every reserve window and zeroes the reserve footprint; windows given out are
        /// not touched.
        /// </summary>
        static void ClearReserveList()
        {
            for (int i = 0; i < _reserveList.Count; i++)
            {
                List<Window> list = _reserveList[_reserveList.Keys[i]];
                for (int j = 0; j < list.Count; j++)
                {
                    list[j].Dispose();
                }
            }
            _reserveList.Clear();
            _reserveMemoryFootprint = 0;
        }

        /// <summary>
        /// Picks the bucket length with the largest length*count*count, favouring sizes with many
        /// idle copies; returns 0 on an empty reserve. Example: 3 windows of 4096 score 36864 and
        /// beat 1 window of 16384 scoring 16384; ties keep the smaller length.
        /// </summary>
        static int MostSurplusWindowSize()
        {
            if (_reserveList.Count == 0)
            {
                return 0;
            }

            int i = _reserveList.Keys[0];
            long t = _reserveList[i].Count;

            t = i * t * t;

            for (int j = 0; j < _reserveList.Count; j++)
            {
                int k = _reserveList.Keys[j];
                long l = _reserveList[k].Count;
                l = k * l * l;
                if (l > t)
                {
                    i = k;
                    t = l;
                }
            }

            return i;
        }

        /// <summary>
        /// Classifies overall access as Many or Complete from each active stream's current window:
        /// access age, window size and how many streams move linearly. Streams without a current
        /// zone are skipped.
        /// </summary>
        internal static AmnesiaUseMode DetectUseMode()
        {
            long TotalWindowLength = 0,
                 TotalWindowAverageAge = 0,
                 TotalWindowReadWriteLength = 0,
                 TotalWindowReadWriteCount = 0,
                 MaxWindowLength = 0,
                 MaxWindowAverageAge = 0,
                 MaxWindowReadWriteLength = 0,
                 MaxWindowReadWriteCount = 0;
            int WindowReadCount = 0,
                 WindowWriteCount = 0,
                 LinearForwardCount = 0,
                 LinearReverseCount = 0,
                 OtherCount = 0;

            for (int i = 0; i < AmnesiaStreamManager._activeStreams.Count; i++)
            {
                var s = AmnesiaStreamManager._activeStreams[i];

                if (s == null || s._currentZone == null)
                {
                    continue;
                }

                var w = s._currentZone._value;

                // Ticks between the window's age and when the stream got it, averaged over the
                // stream's accesses to it.
                long avAge = (w._age - s._currentWindowGetAge) / s._currentWindowAccessCount;
                TotalWindowLength += w.AddressSize;
                TotalWindowAverageAge += avAge;
                TotalWindowReadWriteLength += s._currentWindowAccessBytes;
                TotalWindowReadWriteCount += s._currentWindowAccessCount;

                if (w.AddressSize > MaxWindowLength)
                {
                    MaxWindowLength = w.AddressSize;
                }
                if (avAge > MaxWindowAverageAge)
                {
                    MaxWindowAverageAge = avAge;
                }
                if (s._currentWindowAccessBytes > MaxWindowReadWriteLength)
                {
                    MaxWindowReadWriteLength = s._currentWindowAccessBytes;
                }
                if (s._currentWindowAccessCount > MaxWindowReadWriteCount)
                {
                    MaxWindowReadWriteCount = s._currentWindowAccessCount;
                }

                if (s._currentWindowRead)
                {
                    WindowReadCount++;
                }
                if (s._currentWindowWrite)
                {
                    WindowWriteCount++;
                }
                switch (s.UseMode)
                {
                    case AmnesiaStreamUseMode.LinearForward:
                        LinearForwardCount++;
                        break;
                    case AmnesiaStreamUseMode.LinearReverse:
                        LinearReverseCount++;
                        break;
                    case AmnesiaStreamUseMode.Other:
                        OtherCount++;
                        break;
                }
            }

            // Streams in Unknown mode are summed into the totals above but counted in neither
            // group here.
            int LinearCount = LinearForwardCount + LinearReverseCount;
            int TotalStreamCount = LinearCount + OtherCount;

            AmnesiaUseMode mode;
            if (TotalStreamCount > 0)
            {
                double m = MaxWindowAverageAge / 2.0;
                // avWRL is the mean window address size, avRatio2 is (avWRL-1)/avWRL and avRatio3
                // is that times the stream count. Example: two streams with mean size 4 give
                // avRatio2 0.75 and avRatio3 1.5.
                double av = (double)TotalWindowAverageAge / (double)TotalStreamCount,
                     avWRL = (double)TotalWindowLength / (double)TotalStreamCount,
                     avRatio3 = (avWRL - 1) * TotalStreamCount / avWRL,
                     avRatio2 = (avWRL - 1) / avWRL,
                     f2 = Math.Log((av - avRatio2) / (avRatio3 - avRatio2));
                // When linear streams outnumber the rest, the mean age and then half the maximum
                // age are each matched within 5 of the two references, Complete checked first;
                // failing that, f2 below 1 means Many, and a NaN f2 from a non-positive log
                // argument fails the test and gives Complete.
                if (LinearCount > OtherCount)
                {
                    double ratioBar = 5;
                    if (Math.Abs(av - avRatio2) < ratioBar)
                    {
                        mode = AmnesiaUseMode.Complete;
                    }
                    else if (Math.Abs(av - avRatio3) < ratioBar)
                    {
                        mode = AmnesiaUseMode.Many;
                    }
                    else if (Math.Abs(m - avRatio2) < ratioBar)
                    {
                        mode = AmnesiaUseMode.Complete;
                    }
                    else if (Math.Abs(m - avRatio3) < ratioBar)
                    {
                        mode = AmnesiaUseMode.Many;
                    }
                    else if (f2 < 1)
                    {
                        mode = AmnesiaUseMode.Many;
                    }
                    else
                    {
                        mode = AmnesiaUseMode.Complete;
                    }
                }
                else
                {
                    mode = AmnesiaUseMode.Complete;
                }
            }
            else
            {
                mode = AmnesiaUseMode.Complete;
            }

            return mode;
        }

        /// <summary>
        /// Clamps the stream memory limit to the range 33554432 to 536870912.
        /// </summary>
        static int ValidStreamMemoryLimit(int limit)
        {
            if (limit <= 33554432)
            {
                return 33554432;
            }
            if (limit >= 536870912)
            {
                return 536870912;
            }
            return limit;
        }

        /// <summary>
        /// Clamps to 524288..67108864 and rounds up to a power of two by doubling from 524288.
        /// Example: 3000000 doubles through 1048576 and 2097152 to 4194304.
        /// </summary>
        static int ValidReserveLimit(int limit)
        {
            if (limit <= 524288)
            {
                return 524288;
            }
            if (limit >= 67108864)
            {
                return 67108864;
            }

            int m = 524288;
            while (limit > m)
            {
                m <<= 1;
            }
            return m;
        }

        /// <summary>
        /// Halves the size, then adds a random offset below that half. Example: 8192 gives a point
        /// from 4096 to 8191.
        /// </summary>
        internal static long GetAuotSwapInPoint(int windowSize)
        {
            windowSize = windowSize / 2;
            return windowSize + rand.Next(windowSize);
        }

        /// <summary>
        /// Random point below half the size. Example: 8192 gives 0 to 4095.
        /// </summary>
        internal static long GetAuotSwapOutPoint(int windowSize)
        {
            return rand.Next(windowSize / 2);
        }

        /// <summary>
        /// Disposes all given-out windows and then the reserve; any exception is swallowed, so a
        /// failure part way ends the pack-up silently.
        /// </summary>
        internal static void PackUp()
        {
            try
            {
                for (int i = 0; i < _windows.Count; i++)
                {
                    var w = _windows[i];
                    w.Dispose();
                    w.Stream = null;
                }

                ClearReserveList();
            }
            catch { }
        }

        /// <summary>
        /// Standard window size: the memory limit split over active streams and divided by 5, kept
        /// between 1024 and _reserveLimit, or _reserveLimit with no streams. Example: limit
        /// 33554432 with 4 streams gives 1677721, under a reserve limit of 4194304, so ValidSize
        /// adjusts it.
        /// </summary>
        internal static int GetWindowSize()
        {
            if (AmnesiaStreamManager._activeStreams.Count == 0)
            {
                return (int)_reserveLimit;
            }
            int size = AmnesiaStreamManager._memoryLimit / AmnesiaStreamManager._activeStreams.Count / 5;
            // The capped and floored results are returned without passing through ValidSize.
            if (size > _reserveLimit)
            {
                return (int)_reserveLimit;
            }
            else if (size < 1024)
            {
                return 1024;
            }
            else
            {
                return Window.ValidSize(size);
            }
        }
    }

    /// <summary>
    /// Whole-program pattern produced by DetectUseMode, which never returns Unknown.
    /// </summary>
    internal enum AmnesiaUseMode
    {
        Unknown = 0,
        Many = 1,
        Complete = 2
    }

    /// <summary>
    /// Per-stream pattern read from each stream's UseMode; DetectUseMode counts only the three
    /// values other than Unknown.
    /// </summary>
    internal enum AmnesiaStreamUseMode
    {
        Unknown = 0,
        LinearForward = 1,
        LinearReverse = 2,
        Other = 3
    }
}
