/*
 * Keeps one controlling value within Min and Max and passes each change to every registered
 * TiedReflectedItem through useControllingValue. Setting either bound moves the other one where
 * needed so that Min stays at most Max. It then reassigns Value so that the items receive the
 * re-bounded value.
 */
using System;
using System.Collections.Generic;
using TIME.Science.Utils;

namespace TIME.Tools.Prototyping
{
    /// <summary>
    /// One controlling value, kept between Min and Max, that sets every <see cref="TiedReflectedItem"/> of the group
    /// (each to the value times its factor).
    /// </summary>
    public class GroupedItemsCharacteristics : IItemCharacteristics
    {
        private readonly List<TiedReflectedItem> _items = new List<TiedReflectedItem>();
        private double _min = double.NegativeInfinity;
        private double _max = double.PositiveInfinity;
        private double _value;

        public void Add(TiedReflectedItem item)
        {
            // Duplicates are skipped so that each item is updated once per change.
            if (!_items.Contains(item))
                _items.Add(item);
        }

        public double Value
        {
            get { return _value; }
            set
            {
                _value = MathUtils.bound(value, _min, _max);
                foreach (TiedReflectedItem item in _items)
                    item.useControllingValue(_value);
            }
        }

        public double Min
        {
            get { return _min; }
            set
            {
                _min = value;
                // For example, setting Min to 5 when Max is 3 lifts Max to 5 and raises Value to
                // at least 5.
                _max = Math.Max(_min, _max);
                Value = Math.Max(_min, Value);
            }
        }

        public double Max
        {
            get { return _max; }
            set
            {
                _max = value;
                _min = Math.Min(_min, _max);
                Value = Math.Min(_max, Value);
            }
        }
    }
}
