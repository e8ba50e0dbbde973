/*
 * Splits a run into one time window per step and gives each window its own copy of a template
 * item, so values are kept separately for each step.
 */
using System;
using System.Collections;
using TIME.DataTypes;

namespace TIME.Tools.ModelExecution
{
    public class TimeStepAggregatedDataManagementItem : IDataManagementItem
    {
        #region Constructors and destructors

        public TimeStepAggregatedDataManagementItem(IDataManagementItem item, TimeStep timeStep)
        {
            _internalItem = item;
            _timeStep = timeStep;
        }

        private IDataManagementItem _internalItem;
        private TimeStep _timeStep;
        private ArrayList items;

        #endregion

        public IDataManagementItem item(int i)
        {
            TimeConstrainedDataManagementItem mItem
                 = (TimeConstrainedDataManagementItem)(items[i]);
        
            return mItem.item;
        }

        #region IDataManagementItem Members

        /// <summary>
        /// Every window item sees each time, but only the one whose window contains that time
        /// records. items stays null until initialiseDataStores has run.
        /// </summary>
        public void recordValues(DateTime now)
        {
            foreach (IDataManagementItem item in items)
            {
                item.recordValues(now);
            }
        }

        public void initialiseDataStores(DateTime start, DateTime end, TimeStep tStep)
        {
            // Each window runs from now to one tick before the next step. For example, a daily
            // step over days 1 to 3 builds three items covering day 1, day 2 and day 3, with no
            // gaps or overlaps. The template item itself never records.
            items = new ArrayList();

            DateTime now = start;
            while (now <= end)
            {
                TimeConstrainedDataManagementItem item
                    = new TimeConstrainedDataManagementItem(_internalItem.copy(), 
                        now, _timeStep.next(now).Subtract(TimeSpan.FromTicks(1)));
                now = _timeStep.next(now);
                
                items.Add(item);
            }
        }

        public IDataManagementItem copy()
        {
            return new TimeStepAggregatedDataManagementItem(_internalItem, _timeStep);
        }

        #endregion
    }
}
