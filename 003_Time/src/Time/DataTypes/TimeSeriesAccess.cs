/*
 * Reads and writes single values by index or by date, and builds new series from this one: leading
 * or trailing parts, date ranges, whole calendar years, copies shaped like another series, and
 * totals per month, per year or per fixed block. Every write through the series marks the min and
 * max caches invalid. head, tail and extract copy NullValue and call copyMetadata on their result.
 * The totalling methods make any block that contains NullValue null as a whole, and every date
 * lookup goes through the state's itemForTime and timeForItem.
 */
using System;
using System.Collections.Generic;
using TIME.Core;
using TIME.DataTypes.TimeSeriesImplementation;


namespace TIME.DataTypes
{
    public partial class TimeSeries : Data
    {
        public override double this[int i]
        {
            get
            {
                return _state.item(i);
            }
            set
            {
                // Any write can change the extremes, so both cache flags are reset; writes made
                // directly on the state skip this reset.
                _state.setItem(i, value);
                minCacheValid = false;
                maxCacheValid = false;
            }
        }

        /// <summary>
        /// Returns the item (int) of the series that represents the supplied
        /// date/time value
        /// </summary>
        public int itemForTime(DateTime dt)
        {
            return _state.itemForTime(dt);
        }

        /// <summary>
        /// Returns the time (DateTime) of the series at the supplied (int) item
        /// </summary>
        public DateTime timeForItem(int i)
        {
            return _state.timeForItem(i);
        }

        /// <summary>
        /// Convenience method to get a value using a datetime.
        /// </summary>
        public virtual double getTime(DateTime dt)
        {
            // The state turns the date into an index, and the value is then read through the
            // indexer.
            return this[itemForTime(dt)];
        }

        /// <summary>
        /// Convenience method to set a value using a datetime.
        /// </summary>
        public virtual void setTime(DateTime dt, double val)
        {
            this[itemForTime(dt)] = val;
        }

        /// <summary>
        /// Convenience methods setting an item when passed a variety of primitive types.
        /// </summary>
        public virtual void setItem(int index, double value)
        {
            // Same cache reset as the indexer; the overloads differ only in which state setter
            // receives the value.
            _state.setItem(index, value);
            minCacheValid = false;
            maxCacheValid = false;
        }

        public void setItem(int index, int value)
        {
            _state.setItem(index, value);
            minCacheValid = false;
            maxCacheValid = false;
        }

        public void setItem(int index, float value)
        {
            _state.setItem(index, value);
            minCacheValid = false;
            maxCacheValid = false;
        }

        public void setItem(int index, byte value)
        {
            _state.setItem(index, value);
            minCacheValid = false;
            maxCacheValid = false;
        }

        public void setItem(int index, ushort value)
        {
            _state.setItem(index, value);
            minCacheValid = false;
            maxCacheValid = false;
        }

        public void setItem(int index, short value)
        {
            _state.setItem(index, value);
            minCacheValid = false;
            maxCacheValid = false;
        }

        public void setItem(int index, long value)
        {
            _state.setItem(index, value);
            minCacheValid = false;
            maxCacheValid = false;
        }

        /// <summary>
        /// Convenience methods getting an item when passed a variety of primitive types.
        /// </summary>
        public int getInt(int index)
        {
            // Reads go straight to the state, which converts from its stored precision to each
            // type.
            return _state.getInt(index);
        }

        public float getSingle(int index)
        {
            return _state.getSingle(index);
        }

        public byte getByte(int index)
        {
            return _state.getByte(index);
        }

        public ushort getUshort(int index)
        {
            return _state.getUshort(index);
        }

        public short getShort(int index)
        {
            return _state.getShort(index);
        }

        public long getLong(int index)
        {
            return _state.getLong(index);
        }

        /// <summary>
        /// Returns a vector consisting of the monthly totals that are valid.
        /// </summary>
        /// <param name="mth">Month to total</param>
        public ArrayedData extractMonthlyTotals(int mth)
        {
            // Totals every full month first, then keeps only the totals for calendar month mth (1
            // to 12) in time order; five years of daily data with mth 3 give five March totals, or
            // fewer where March is partial at either end.
            TimeSeries monthlyData = toMonthly();
            List<Double> values = new List<Double>();
            for (int i = 0; i < monthlyData.count(); i++)
            {
                if (monthlyData.timeForItem(i).Month == mth)
                {
                    values.Add(monthlyData[i]);
                }
            }
            return new ArrayedData(values.ToArray());
        }
        /// <summary>
        /// First version, returns up until the desired date/time.  If desired value occurs beyond the end of the series,
        /// the whole series is returned.  If it occurs before the begining, an empty data series is returned.
        /// </summary>
        public TimeSeries head(int items)
        {
            // Copies at most the whole series, and the copy starts at the same time as this one.
            int numElementsToCopy = Math.Min(items, count());

            TimeSeries newTS = new TimeSeries();
            newTS.NullValue = NullValue;
            newTS.init(Start, _state.timeStep, numElementsToCopy);

            for (int i = 0; i < newTS.count(); i++)
            {
                newTS[i] = this[i];
            }

            copyMetadata(newTS);
            return newTS;
        }

        public TimeSeries head(DateTime date)
        {
            // A date before the start gives an empty series and one after the end is moved to End;
            // item + 1 keeps the item that holds the date, so a date at index 4 yields 5 items.
            if (date < Start)
            {
                return new TimeSeries(0) { NullValue = this.NullValue };
            }
            else if (date > End)
            {
                date = End;
            }

            int item = itemForTime(date);

            return head(item + 1);
        }

        /// <summary>
        /// First version, returns an new timeseries including only the last count values from this series
        /// </summary>
        public TimeSeries tail(int items)
        {
            // Example: with 10 items, tail(3) gives an offset of 7 and copies items 7, 8 and 9,
            // with the result starting at the time of item 7.
            int numElementsToCopy = Math.Min(items, count());
            int offset = count() - numElementsToCopy;

            TimeSeries newTS = new TimeSeries();
            newTS.NullValue = this.NullValue;
            newTS.init(this.timeForItem(offset), _state.timeStep, numElementsToCopy);

            for (int i = 0; i < newTS.count(); i++)
            {
                newTS[i] = this[offset + i];
            }

            copyMetadata(newTS);
            return newTS;
        }

        public TimeSeries tail(DateTime date)
        {
            // A date before the start is moved to Start, and a date after the end gives an empty
            // series.
            if (date < Start)
            {
                date = Start;
            }
            if (date > End)
            {
                return new TimeSeries(0) { NullValue = NullValue };
            }

            int item = itemForTime(date);

            return tail(count() - item);
        }

        public TimeSeries extractFullCalendarYears()
        {
            // Moves a partial first year forward to the next 1 January and a partial last year
            // back to the previous 31 December; if no whole year remains, the result is empty.
            DateTime localStart = Start;
            DateTime localEnd = End;

            bool timeSeriesIsAlreadyAFullCalendarYear = true;

            if (!timeStep.IsFirstDateOfYear(Start))
            {
                timeSeriesIsAlreadyAFullCalendarYear = false;
                localStart = new DateTime((Start.Year + 1), 1, 1);
            }

            if (!timeStep.IsLastDateOfYear(End))
            {
                timeSeriesIsAlreadyAFullCalendarYear = false;
                localEnd = new DateTime((End.Year - 1), 12, 31);
            }

            if (localStart > End || localEnd < Start || localStart > localEnd)
            {
                return new TimeSeries(0);
            }

            // When both ends already fall on year boundaries, this same instance is returned
            // rather than a copy, so changes to the result change this series.
            if (timeSeriesIsAlreadyAFullCalendarYear)
            {
                return this;
            }
            else
            {
                return extract(localStart, localEnd);
            }
        }

        public TimeSeries extract(DateTime beginDate, DateTime endDate)
        {
            // Ranges that lie wholly outside the series, or that are reversed, throw; ranges that
            // only partly overlap are clipped to Start and End.
            if (beginDate > End)
            {
                throw new System.ArgumentException("Cannot extract time series: begin date " + beginDate + " is after the time series end date " + End);
            }
            if (endDate < Start)
            {
                throw new System.ArgumentException("Cannot extract time series: end date " + endDate + " is before the time series start date " + Start);
            }
            if (beginDate > endDate)
            {
                throw new System.ArgumentException("beginDate " + beginDate + " is after endDate " + endDate);
            }
            if (beginDate < Start)
            {
                beginDate = Start;
            }
            if (endDate > End)
            {
                endDate = End;
            }

            int beginTimeIndex = itemForTime(beginDate);
            int endTimeIndex = itemForTime(endDate);

            // Inclusive at both ends, so indices 3 to 7 give 5 items.
            int numItems = endTimeIndex - beginTimeIndex + 1;

            TimeSeries extractedTs = new TimeSeries(numItems);
            extractedTs.NullValue = NullValue;
            // Re-initialises the result over the exact dates, and the loop then uses the count
            // that init produced rather than numItems.
            extractedTs.init(beginDate, endDate, _state.timeStep);

            numItems = extractedTs.count();
            for (int i = 0; i < numItems; i++)
            {
                extractedTs[i] = this[i + beginTimeIndex];
            }

            copyMetadata(extractedTs);
            return extractedTs;
        }

        public TimeSeries extractToMatch(TimeSeries other)
        {
            // Copies other's start, step and count, then fetches each value from this series by
            // date rather than by index, so the two series may start at different times.
            TimeSeries ts = (TimeSeries)other.blankData();

            for (int i = 0; i < ts.count(); i++)
            {
                ts[i] = this[ts.timeForItem(i)];
            }

            return ts;
        }

        /// <summary>
        /// Converts a monthly timeseries to annual.  Good for prety much nothing else...
        /// This method is definitely strange, as it only works with monthly time series,
        /// and it doesn't move in big enough jumps.  A monthly time series's start date would need
        /// to be 01 month 1900 and its end date 01 month 1900 for a great result...
        /// </summary>
        public TimeSeries toAnnual()
        {
            // An empty series gives an empty result.
            if (itemCount() == 0)
            {
                return new TimeSeries(0);
            }

            TimeSeries results = new TimeSeries();
            results.NullValue = NullValue;

            if (units != null)
            {
                results.units = units.clone();
            }

            DateTime first, last;
            // first and last are 1 January of the first and last years to total. A start after 1
            // January skips that year, and the last year is dropped unless the step after End is
            // the following 1 January. Monthly data running from one March to the December two
            // years later therefore gives two annual totals.
            first = new DateTime(Start.Year, 1, 1);
            last = new DateTime(End.Year, 1, 1);

            if (first < Start)
            {
                first = first.AddYears(1);
            }

            if (this.timeStep.next(this.End) != last.AddYears(1))
            {
                last = last.AddYears(-1);
            }

            // With no full year the annual series is empty.
            if (first > last)
            {
                results.init(last, TimeStep.Annual, 0);
                return results;
            }

            results.init(first, last, TimeStep.Annual);

            double annual = 0;
            bool foundNull = false;

            // yr starts at Start's year. When that year was skipped, the first item in range
            // writes 0 to index 0, and the real total replaces it once that year ends.
            int yr = this.Start.Year;

            DateTime splitTime = results.End.AddYears(1);
            int j = 0;
            for (int i = 0; i < count(); i++)
            {
                DateTime dt = timeForItem(i);
                // Items before the first or after the last full year are skipped.
                if (dt < results.Start) continue;
                if (dt >= splitTime) continue;

                // A change of year writes the finished total at j and then moves j to the new
                // year's slot.
                if (dt.Year != yr)
                {
                    // new time step!
                    if (foundNull)
                    {
                        results[j] = results.NullValue;
                    }
                    else
                    {
                        results[j] = annual;
                    }

                    yr = dt.Year;
                    annual = 0;
                    foundNull = false;

                    j = results.itemForTime(dt);
                }

                // Once a null is seen, the rest of that year is ignored and its total becomes
                // NullValue.
                if (!foundNull)
                {
                    if (this[i] == this.NullValue)
                    {
                        foundNull = true;
                    }
                    else
                    {
                        annual += this[i];
                    }
                }
            }

            // The last year has no following change of year, so its total is written here to the
            // last slot.
            if (foundNull)
            {
                results[results.count() - 1] = results.NullValue;
            }
            else
            {
                results[results.count() - 1] = annual;
            }

            return results;
        }

        /// <summary>
        /// Converts a Daily Timeseries to Monthly
        /// </summary>
        public TimeSeries toMonthly()
        {
            TimeSeries results = new TimeSeries();
            results.NullValue = NullValue;
            DateTime first, last;

            // Trims by month in the same way as toAnnual: a start after the 1st drops that month,
            // and the last month is dropped unless the step after End begins the next month.
            // Because the test below is first > last, fewer than one full month gives an empty
            // result.
            first = new DateTime(Start.Year, Start.Month, 1);
            last = new DateTime(End.Year, End.Month, 1);

            if (first < Start)
            {
                first = first.AddMonths(1);
            }

            if (this.timeStep.next(this.End) != last.AddMonths(1))
            {
                last = last.AddMonths(-1);
            }

            if (first > last)
            {
                results.init(last, TimeStep.Monthly, 0, Precision);
                return results;
            }

            results.init(first, last, TimeStep.Monthly);

            double monthly = 0;
            bool foundNull = false;

            // yr and mth start at first, so the first item in range does not trigger a write.
            int yr = first.Year;
            int mth = first.Month;

            int j = 0;

            DateTime splitTime = results.End.AddMonths(1);

            for (int i = 0; i < count(); i++)
            {
                DateTime dt = timeForItem(i);
                if (dt < results.Start) continue;
                if (dt >= splitTime) continue;

                // If the new data is of a different timestep
                // or if the year has changed and the result of sum of last timestep has a number (not Double.NaN)
                if (dt.Month != mth || (dt.Year != yr && monthly != Double.NaN))
                {
                    // new time step!
                    if (foundNull)
                    {
                        results[j] = results.NullValue;
                    }
                    else
                    {
                        results[j] = monthly;
                    }

                    yr = dt.Year;
                    mth = dt.Month;
                    monthly = 0;
                    foundNull = false;

                    j = results.itemForTime(dt);
                }

                if (!foundNull)
                {
                    if (this[i] == this.NullValue)
                    {
                        foundNull = true;
                    }
                    else if (double.IsNaN(this[i]))
                    {
                        // A NaN input makes the month's sum NaN, and later additions leave it NaN.
                        monthly = Double.NaN; // set the result of the sum of this timestep to nan
                    }
                    else
                    {
                        monthly += this[i];
                    }
                }
            }

            // Writes the final month at j, the index of the last month that was started.
            if (foundNull)
            {
                results[j] = results.NullValue;
            }
            else
            {
                results[j] = monthly;
            }

            return results;
        }

        /// <summary>
        /// Produce an aggregate time series from a shorter time step into a longer time step.
        /// Best use case might be a monthly averaged precip, PET, etc
        /// </summary>
        /// <param name="numSteps">number of steps to aggregate</param>
        public TimeSeries aggregate(int numSteps)
        {
            // Sums each block of numSteps values and drops leftover items at the end, so 10 items
            // in blocks of 3 give 3 totals and item 9 is ignored.
            int numDataPoints = itemCount();

            // Checked before dividing, so zero cannot cause a division by zero and a negative
            // value cannot give a negative count.
            if (numSteps <= 0)
            {
                throw new ArgumentException("TimeSeries aggregate: numSteps must be strictly positive", "numSteps");
            }

            int n = numDataPoints / numSteps;

            TimeSeries result = blankForAggregate(numSteps);

            double nullValue = NullValue;

            result.NullValue = nullValue;

            double value, sum;
            for (int i = 0; i < n; i++)
            {
                sum = 0;
                for (int j = 0; j < numSteps; j++)
                {
                    value = this[(numSteps * i) + j];
                    if (value == nullValue) //if we have a null value ANYWHERE, we have a null value for the entire time period
                    {
                        sum = nullValue;
                        break; //align with Q++ model behavior...this is currently necessary for a subconcept of assessing water rights
                    }

                    sum += value;
                }
                result[i] = sum;
            }

            return result;
        }

        /// <summary>
        /// Creates a blank time series sized to hold the result of aggregating numSteps steps at a time.
        /// </summary>
        /// <param name="numSteps">number of steps to aggregate</param>
        private TimeSeries blankForAggregate(int numSteps)
        {
            // The blank series starts at Start, steps by timeStep.aggregate(numSteps) and holds
            // one item for each whole block.
            int numDataPoints = itemCount();
            int n = numDataPoints / numSteps;

            return new TimeSeries(Start, timeStep.aggregate(numSteps), n);
        }
    }
}
