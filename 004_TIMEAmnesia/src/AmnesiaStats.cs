/*
 * Reports global usage figures for the library. Some figures are static counters kept in internal
 * fields that other code updates. The others are totals computed on demand by walking every entry
 * of AmnesiaStreamManager._streams. The populated-space totals go from each stream down into its
 * window map or shadow data map, and add up the sizes of zones marked as holding data.
 */
namespace TIME.Amnesia
{
    public class AmnesiaStats
    {
        internal static int _streamsProduced;
        internal static long _windowsTaken;
        internal static long _windowsFlushed;
        internal static long _windowsGiven;
        internal static long _windowsConstructed;
        internal static long _activeAddressSpace;
        internal static long _addressSpace;
        internal static long _usedSpace;

        public static long TotalAddressSpace()
        {
            return _addressSpace;
        }

        public static long AddressSpaceUsed()
        {
            return _usedSpace;
        }

        public static int StreamsUsed
        {
            get
            {
                // Counts list entries, which are weak references, so a stream that has been
                // collected still counts until its entry is removed.
                return AmnesiaStreamManager._streams.Count;
            }
        }

        public static int StreamsProduced
        {
            get
            {
                return _streamsProduced;
            }
        }

        public static int TotalWindowCount()
        {
            int value = 0;
            // An entry whose stream has been collected enumerates as null, and the check skips it.
            foreach (AmnesiaStream stream in AmnesiaStreamManager._streams)
                if (stream != null) value += stream._windowCount;
            return value;
        }

        public static long TotalWindowSpacePopulated()
        {
            long value = 0;
            foreach (AmnesiaStream stream in AmnesiaStreamManager._streams)
            {
                if (stream != null)
                {
                    for (int i = 0; i < stream._windowMap.ZoneCount; i++)
                    {
                        LinearMap<Window>.Zone zone = stream._windowMap.GetZoneInd(i);
                        if (zone._value != null)
                        {
                            // A window whose data has been taken counts its whole AddressSize;
                            // otherwise only the true zones of its data map count. For example, a
                            // window whose data map has zones of 4 true, 6 false and 2 true adds
                            // 6.
                            if (zone._value._dataTaken)
                            {
                                value += zone._value.AddressSize;
                            }
                            else
                            {
                                for (int j = 0; j < zone._value._dataMap.ZoneCount; j++)
                                {
                                    BooleanLinearMap.Zone dataZone = zone._value._dataMap.GetZoneInd(j);
                                    if (dataZone._value)
                                        value += dataZone._size;
                                }
                            }
                        }
                    }
                }
            }
            return value;
        }

        public static long TotalShadowSpacePopulated()
        {
            long value = 0;
            foreach (AmnesiaStream stream in AmnesiaStreamManager._streams)
            {
                if (stream != null)
                {
                    // Adds the true zones of each stream's shadow data map, in the same way as the
                    // data maps of windows.
                    for (int i = 0; i < stream._shadow.DataMap.ZoneCount; i++)
                    {
                        BooleanLinearMap.Zone dataZone = stream._shadow.DataMap.GetZoneInd(i);
                        if (dataZone._value)
                            value += dataZone._size;
                    }
                }
            }
            return value;
        }

        public static long WindowsGiven
        {
            get { return AmnesiaStats._windowsGiven; }
        }

        public static long WindowsTaken
        {
            get { return AmnesiaStats._windowsTaken; }
        }

        public static long WindowsFlushed
        {
            get { return AmnesiaStats._windowsFlushed; }
        }

    }
}
