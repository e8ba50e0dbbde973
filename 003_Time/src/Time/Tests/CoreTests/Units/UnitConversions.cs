using System;
using NUnit.Framework;




namespace TIME.Tests.CoreTests.Units
{
    public class UnitConversions
    {
        /// <summary>
        /// Convert a rainfall depth in mm per day falling over an area in square km
        /// to a flow rate in cubic metres per second (cumecs).
        /// mm per day multiplied by square km gives thousands of cubic metres per day,
        /// divided by the seconds per day gives cubic metres per second.
        /// </summary>
        /// <param name="mmPerDay">Depth in mm per day.</param>
        /// <param name="areaSquareKM">Area in square km.</param>
        /// <returns>Flow rate in cubic metres per second.</returns>
        public static double mmPerDayToCumecs(double mmPerDay,double areaSquareKM)
        {
            return mmPerDay * areaSquareKM * 1000 / (3600*24);
        }
    }
}
