/*
 * Checks that an event built without a value reads as the series null value, and that series whose
 * events fall at other times are not comparable.
 */
using System;
using NUnit.Framework;
using TIME.DataTypes.Events;

namespace TIME.Tests.DataTypesTests.Events
{
    [TestFixture]
    public class TestEventValues
    {
        [Test]
        public void testEventsWithoutValueAreNull()
        {
            DateTime start = new DateTime(2000, 1, 1);
            EventTimeSeries s = new EventTimeSeries(new Event[] {
                new Event(start, TimeSpan.FromHours(2), 4), new Event(start.AddDays(1), TimeSpan.FromHours(1)) });
            Assert.AreEqual(4, s[0]);
            Assert.AreEqual(s.NullValue, s[1]);
            // The count is the same, but the second event falls two days after the start instead
            // of one.
            EventTimeSeries shifted = new EventTimeSeries(new Event[] {
                new Event(start, TimeSpan.FromHours(2)), new Event(start.AddDays(2), TimeSpan.FromHours(1)) });
            Assert.IsFalse(s.comparable(shifted), "events at other times");
        }
    }
}
