using System;
using NUnit.Framework;
using TIME.DataTypes.Events;

namespace TIME.Tests.DataTypesTests.Events
{
    [TestFixture]
    public class TestEventSeries : GenericDataTests
    {
        /// <summary>
        /// Field initialisers run before the constructor body, so DATE_ONE and the three spans are
        /// already set when the later dates are derived from them.
        /// </summary>
        protected DateTime DATE_ONE = new DateTime(2000, 01, 01);
        protected DateTime DATE_TWO;
        protected DateTime DATE_THREE;
        protected DateTime DATE_FOUR;

        protected TimeSpan TEN_HOURS = new TimeSpan(10, 0, 0);
        protected TimeSpan FOUR_DAYS = new TimeSpan(4, 0, 0, 0);
        protected TimeSpan FIVE_HOURS = new TimeSpan(5, 0, 0);
  
        /// <summary>
        /// Each date is the previous date plus one span: DATE_TWO is 1 Jan 2000 10:00, DATE_THREE
        /// is 5 Jan 10:00 and DATE_FOUR is 5 Jan 15:00.
        /// </summary>
        public TestEventSeries()
        {
            this.DATE_TWO = DATE_ONE + TEN_HOURS;
            this.DATE_THREE = DATE_TWO + FOUR_DAYS;
            this.DATE_FOUR = DATE_THREE + FIVE_HOURS;
        }

        #region overrides
        private EventTimeSeries _series;
        private EventTimeSeries _seriesCopy;


        [SetUp]
        protected override void SetUp()
        {
            // Each event lasts exactly until the next event's start, for example DATE_ONE plus
            // TEN_HOURS is DATE_TWO, so the four events run back to back with no gaps.
            _series
                = new EventTimeSeries(
                    new Event[] {
                        new Event(DATE_ONE, TEN_HOURS, 2),
                        new Event(DATE_TWO, FOUR_DAYS),
                        new Event(DATE_THREE, FIVE_HOURS, 3),
                        new Event(DATE_FOUR, TEN_HOURS)
            });
            // lhs is a blank series made from _series, so the base tests fill it through setAll
            // and compare it with the populated series on the rhs.
            _seriesCopy = (EventTimeSeries)(_series.blankData());
        }

        [TearDown]
        protected override void TearDown()
        {
            _series = null;
        }


        protected override TIME.Core.Data lhs()
        {
            return _seriesCopy;
        }

        protected override TIME.Core.Data rhs()
        {
            return _series;
        }

        [Test]
        public void testSpecific()
        {
            
        }

        #endregion
    }
}
