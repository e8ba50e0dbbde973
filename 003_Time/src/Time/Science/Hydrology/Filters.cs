/*
 * Two static recursive baseflow filters. Each builds a new series shaped like the input flow,
 * starts at zero baseflow, and caps every later value at that step's flow. A null flow value is
 * copied through as null, and the next step then restarts from zero baseflow.
 */
using System;
using TIME.Core;
using TIME.Core.Metadata;

namespace TIME.Science.Hydrology
{
    public class Filters
    {
        public Filters()
        {
        }

		public static Data baseflow_1(Data flow, double k)
		{
			if (flow == null)
				return null;

			int n = flow.itemCount();
			// Returns null when k is 2, because the divisor 2 - k would be zero.
			if (k == 2)
				return null;

			double nullValue = flow.NullValue;
			Data ds = flow.geometry.blankData();
			ds.NullValue = nullValue;

			if (ds.itemCount() == 0)
				return ds;
			ds[0] = 0.0;

			for (int i = 1; i < n; i++)
			{
				double q = flow[i];
				if (q == nullValue) { 
					ds[i] = nullValue;
					continue;
				}

				double b = ds[i - 1];
				if (b == nullValue)
					b = 0.0;

				ds[i] = Math.Min(q, ((k * b) + (1.0 - k) * (q)) / (2.0 - k));
			}
			return ds;
		}

		public static Data baseflow_2(Data flow, double k, double C)
		{
			if (flow == null)
				return null;

			int n = flow.itemCount();
			double nullValue = flow.NullValue;
			Data ds = flow.geometry.blankData();
			ds.NullValue = nullValue;

			if (ds.itemCount() == 0)
				return ds;
			ds[0] = 0.0;

			for (int i = 1; i < n; i++)
			{
				double q = flow[i];
				if (q == nullValue)
				{
					ds[i] = nullValue;
					continue;
				}

				double b = ds[i - 1];
				if (b == nullValue)
					b = 0.0;

				// Example: k = 0.9, C = 0.1, b = 2, q = 5 gives (1.8 + 0.5) / 1.1 ≈ 2.09, which is
				// below q and so is kept.
				ds[i] = Math.Min(q, (k * b + C * q) / (1.0 + C));
			}
			return ds;
		}
	}
}
