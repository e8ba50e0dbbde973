// Stands in for Kacher.TimeSeriesThread of Kacher.dll (a cache library that no registry serves): a
// block of records x columns values of one field size, each column holding one series. A column's
// records are made when it is assigned and dropped when it is deassigned.
using System;

namespace Kacher
{
    public class TimeSeriesThread
    {
        private readonly int fieldSize;
        private readonly int records;
        private readonly double[][] columns;

        public TimeSeriesThread(int fieldSize, int records)
        {
            this.fieldSize = fieldSize;
            this.records = records;
            columns = new double[Kacher.ColumnsPerThread][];
        }

        /// <summary>The thread's number in the cache, given when it is added.</summary>
        public int KacherThread { get; internal set; }

        /// <summary>Bytes of one assigned column.</summary>
        internal long ColumnBytes
        {
            get { return (long)records * fieldSize; }
        }

        internal long Bytes
        {
            get
            {
                long n = 0;
                foreach (double[] c in columns)
                    if (c != null) n += ColumnBytes;
                return n;
            }
        }

        internal double[] Column(int column)
        {
            return columns[column];
        }

        private int freeColumn()
        {
            return Array.IndexOf(columns, null);
        }

        /// <summary>
        /// How well a series of <paramref name="count"/> records of <paramref name="fieldSize"/> bytes
        /// fits: the records to spare (0 is an exact fit), or -1 when it does not fit or no column is free.
        /// </summary>
        public int GoodMatch(int fieldSize, int count)
        {
            lock (Kacher.Threads)
                return fieldSize != this.fieldSize || count > records || freeColumn() < 0 ? -1 : records - count;
        }

        /// <summary>
        /// Gives a series of <paramref name="records"/> records a free column of <paramref name="thread"/>,
        /// or, where no thread is given, of the cache's thread that fits it best; thread and column stay
        /// as they were when none fits.
        /// </summary>
        public static void AssignKacherTSThread(int records, ref int column, ref TimeSeriesThread thread)
        {
            lock (Kacher.Threads)
            {
                TimeSeriesThread t = thread;
                int best = int.MaxValue;
                for (int i = 0; thread == null && i < Kacher.Threads.Count; i++)
                {
                    int match = Kacher.Threads[i].GoodMatch(Kacher.Threads[i].fieldSize, records);
                    if (match >= 0 && match < best)
                    {
                        best = match;
                        t = Kacher.Threads[i];
                    }
                }
                if (t == null || t.freeColumn() < 0)
                    return;
                Kacher.Reserve(t.ColumnBytes);
                column = t.freeColumn();
                t.columns[column] = new double[t.records];
                thread = t;
            }
        }

        public void DeassignTimeSeries(int column)
        {
            lock (Kacher.Threads)
                columns[column] = null;
        }
    }
}
