/*
 * Holds one timestamped double value; both fields are public and may be set directly.
 */
using System;

namespace TIME.DataTypes.IO
{
    class Entry
    {
        public DateTime when;
        public double val;

        public Entry()
        {
        }

        public Entry(DateTime when, double value)
        {
            this.when = when;
            this.val = value;
        }
    }
}
