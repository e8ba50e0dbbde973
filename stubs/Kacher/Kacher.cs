// Stands in for Kacher.Kacher of Kacher.dll (a cache library that no registry serves): the cache's
// list of time-series threads, and the values read and written by thread, record and column.
// Everything is kept in memory.
using System;
using System.Collections.Generic;

namespace Kacher
{
    public class Kacher
    {
        internal static readonly List<TimeSeriesThread> Threads = new List<TimeSeriesThread>();
        private static int maxThreads = int.MaxValue;
        private static long maxBytes = long.MaxValue;

        /// <summary>Columns (series) that each new thread holds.</summary>
        internal static int ColumnsPerThread = 100;

        /// <summary>
        /// Starts the cache afresh: at most <paramref name="threads"/> threads of
        /// <paramref name="columns"/> columns each, and at most <paramref name="megabytes"/> MB of values.
        /// </summary>
        public Kacher(int threads, int columns, int megabytes)
        {
            lock (Threads)
            {
                Threads.Clear();
                maxThreads = threads;
                ColumnsPerThread = columns;
                maxBytes = megabytes * 1000000L;
            }
        }

        public static int TSthreadCount
        {
            get { lock (Threads) return Threads.Count; }
        }

        public static TimeSeriesThread TimeSeriesBlock(int i)
        {
            lock (Threads) return Threads[i];
        }

        public static void AddTimeSeriesThread(TimeSeriesThread thread)
        {
            lock (Threads)
            {
                if (Threads.Count >= maxThreads)
                    throw new InvalidOperationException("The cache holds no more than " + maxThreads + " threads");
                Reserve(thread.ColumnBytes);
                thread.KacherThread = Threads.Count;
                Threads.Add(thread);
            }
        }

        public static double GetDouble(int thread, int record, int column)
        {
            return TimeSeriesBlock(thread).Column(column)[record];
        }

        public static void SetDouble(int thread, int record, int column, double value)
        {
            TimeSeriesBlock(thread).Column(column)[record] = value;
        }

        /// <summary>Refuses <paramref name="bytes"/> more where the assigned columns would pass the cache's size.</summary>
        internal static void Reserve(long bytes)
        {
            long used = 0;
            foreach (TimeSeriesThread t in Threads)
                used += t.Bytes;
            if (used + bytes > maxBytes)
                throw new InvalidOperationException("The cache holds no more than " + maxBytes / 1000000 + " MB");
        }
    }
}
