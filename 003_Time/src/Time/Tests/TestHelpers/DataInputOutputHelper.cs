/*
 * Loads a file through NonInteractiveIO and returns its first data item as a time series. It
 * throws ArgumentException when the file is absent, holds no data or starts with another type, and
 * NullReferenceException when the first entry is null.
 */
using System;
using System.IO;
using TIME.Core;
using TIME.DataTypes;
using TIME.Management;

namespace TIME.Tests.TestHelpers
{
	public static class DataInputOutputHelper
	{
		#region Static Methods

		public static TimeSeries loadTimeSeries(String filename)
		{
            if (!File.Exists(filename))
                throw new ArgumentException("File does not exist: '" + filename + "'");
            Data[] data = NonInteractiveIO.Load(filename);
            if (data.Length == 0)
                throw new ArgumentException("No Data found in file '" + filename + "'");
            if (data[0] == null)
                throw new NullReferenceException("No Data found in file '" + filename + "'");
            // Exact type comparison, so a subclass of TimeSeries in first place is rejected as
            // well.
            if (data[0].GetType() != typeof(TimeSeries))
                throw new ArgumentException("Data was found in file '" + filename +
                                            "', but not a time series");
            return (TimeSeries)data[0];
		}

		#endregion Static Methods
	}
}
