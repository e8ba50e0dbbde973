/*
 * Wraps another data management item and forwards recordValues only when the time falls within a
 * fixed window, with both ends inclusive. copy duplicates the inner item and keeps the same
 * window.
 */
using System;
using TIME.DataTypes;

namespace TIME.Tools.ModelExecution
{
    /// <summary>
    /// a specialised data management item that only records values in between the given 
    /// start and end time
    /// </summary>
    public class TimeConstrainedDataManagementItem : IDataManagementItem
    {
        public TimeConstrainedDataManagementItem(IDataManagementItem item, DateTime start, DateTime end)
        {
            _internalItem = item;
            _start = start;
            _end = end;
        }

        IDataManagementItem _internalItem;
        DateTime _start;
        DateTime _end;

        public IDataManagementItem item
        {
            get
            {
                return _internalItem;
            }
        }

        #region IDataManagementItem Members

        public void recordValues(DateTime now)
        {
            // With a start of 09:00 and an end of 09:59, times of 09:00 and 09:59 are recorded,
            // while 10:00 is not.
            if (now >= _start && now <= _end)
            {
                _internalItem.recordValues(now);
            }
        }

        /// <summary>
        /// Does nothing, so the inner item's stores are not initialised through this wrapper.
        /// </summary>
        public void initialiseDataStores(DateTime start, DateTime end, TimeStep tStep)
        {
            
        }

        public IDataManagementItem copy()
        {
            return new TimeConstrainedDataManagementItem(_internalItem.copy(), _start, _end);
        }

        #endregion
    }
}
