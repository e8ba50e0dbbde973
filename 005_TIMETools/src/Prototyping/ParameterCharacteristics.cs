/*
 * Caches a reflected parameter's value, minimum, maximum and fixed flag. Each value change is
 * clamped to the bounds and pushed into the underlying member. Changing a bound also adjusts the
 * other bound and the current value, so min ≤ max holds and the value stays in range.
 */
using System;
using TIME.Core.Metadata;
using TIME.Science.Utils;
using TIME.Tools.Reflection;

namespace TIME.Tools.Prototyping
{
    [Obsolete("No longer maintained")]
    public class ParameterCharacteristics : IItemCharacteristics
    {
        //cache
        private bool _fixed;
        private double _max;
        private double _min;
        private ReflectedAccessor _reflectedItem;
        private double _value;

        protected ParameterCharacteristics()
        {
        }

        public ParameterCharacteristics(ReflectedAccessor reflectedItem)
        {
            // The item's value must box a double, otherwise the cast throws InvalidCastException.
            // Bounds and the fixed flag are read from attributes on the item's provider.
            _value = (double) reflectedItem.itemValue;
            _min = MinimumAttribute.MinimumFor(reflectedItem.provider);
            _max = MaximumAttribute.MaximumFor(reflectedItem.provider);
            _fixed = ParameterAttribute.Isfixed(reflectedItem.provider);
            _reflectedItem = reflectedItem;
        }

        protected ReflectedAccessor reflectedItem
        {
            get { return _reflectedItem; }
        }

        #region IItemCharacteristics Members

        public virtual double Value
        {
            get { return _value; }
            set
            {
                // For example, with bounds 0 and 10, setting 12 writes 10 to the member.
                double adjvalue = MathUtils.bound(value, _min, _max);
                _reflectedItem.itemValue = adjvalue;
                // The cache is refreshed from the member after writing, so Value reports what the
                // member actually holds.
                _value = (double) _reflectedItem.itemValue;
            }
        }

        public virtual double Min
        {
            get { return _min; }
            set
            {
                _min = value;
                // For example, min 0, max 5, value 3: setting Min to 7 raises max to 7 and value
                // to 7.
                _max = Math.Max(_min, _max);
                Value = Math.Max(_min, Value);
            }
        }

        public virtual double Max
        {
            get { return _max; }
            set
            {
                _max = value;
                // For example, min 2, max 8, value 6: setting Max to 1 lowers min to 1 and value
                // to 1.
                _min = Math.Min(_min, _max);
                Value = Math.Min(_max, Value);
            }
        }

        public virtual bool Fixed
        {
            get { return _fixed; }
            set { _fixed = value; }
        }

        #endregion
    }
}
