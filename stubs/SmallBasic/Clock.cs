// Stands in for Microsoft.SmallBasic.Library.Clock (Small Basic runtime, not served by any registry):
// today's date, the time of day and the year from the machine's clock.
using System;

namespace Microsoft.SmallBasic.Library
{
    public static class Clock
    {
        public static Primitive Date
        {
            get { return DateTime.Now.ToShortDateString(); }
        }

        public static Primitive Time
        {
            get { return DateTime.Now.ToLongTimeString(); }
        }

        public static Primitive Year
        {
            get { return DateTime.Now.Year; }
        }
    }
}
