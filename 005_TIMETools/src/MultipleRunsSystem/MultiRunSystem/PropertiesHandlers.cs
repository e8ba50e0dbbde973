using System;
using TIME.DataTypes;
using TIME.Science.Probability.RandomNumbers;
using TIME.Tools.Reflection;

namespace MultipleRunsSystem.MultiRunSystem
{
    /**
	Basic abstract property handler
	Contains the target object/element and the field accessor (reflected field)
	*/
    [Serializable]
    public abstract class PropertyHandler
    {
        protected ReflectedAccessor key;

        protected PropertyHandler(ReflectedAccessor key)
        {
            this.key = key;
        }
    }

    /// <summary>
    /// Abstract class for handling getting of properties values from a model.
    /// </summary>
    [Serializable]
    public abstract class PropertyGetter : PropertyHandler
    {
        /// <summary>
        /// Initialize the PeopertyGetter with a key (ReflectedItem).
        /// </summary>
        /// <param name="key">The key (the association reflected item - object) to monitorize.</param>
        public PropertyGetter(ReflectedAccessor key) : base(key) {}

        /// <summary>
        /// Get the value of the property for file writing on the iteration.
        /// </summary>
        /// <param name="now">The accessors offset date value used to get the value.</param>
        public void get(DateTime now)
        {
            getValue(now, key.itemValue);
        }

        protected abstract void getValue(DateTime now, object obj);
    }

    /// <summary>
    /// Abstract class for handling settting of properties values from a model.
    /// </summary>
    [Serializable]
    public abstract class PropertySetter : PropertyHandler
    {
        /// <summary>
        /// Initialize the PeopertySetter with a key (ReflectedItem).
        /// </summary>
        /// <param name="key">The key (the association reflected item - object) to monitorize.</param>
        public PropertySetter(ReflectedAccessor key) : base(key) {}

        /// <summary>
        /// Set the value of the property for file the next iteration.
        /// </summary>
        /// <param name="now">The accessors offset date value used set the value.</param>
        public void set(DateTime now)
        {
            key.itemValue = getValueToSet(now);
        }

        protected abstract Double getValueToSet(DateTime now);
    }

    [Serializable]
    public class PropertyGetterIsZero : PropertyGetter
    {
        public int counter;
        public int counterZero;

        public PropertyGetterIsZero(ReflectedAccessor key) : base(key) {}

        public void reset()
        {
            counter = 0;
            counterZero = 0;
        }

        protected override void getValue(DateTime now, object obj)
        {
            counter++;
            if (obj.Equals(0.0))
                counterZero++;
        }
    }

    [Serializable]
    public class FixedPropertySetter : PropertySetter
    {
        public Double fixedValue;

        public FixedPropertySetter(ReflectedAccessor key) : base(key) {}

        public FixedPropertySetter(ReflectedAccessor key, double value) : this(key)
        {
            fixedValue = value;
        }

        protected override Double getValueToSet(DateTime now)
        {
            return fixedValue;
        }
    }

    [Serializable]
    public class RNGPropertySetter : PropertySetter
    {
        RandomNumberGenerator generator = new GaussianGenerator();
        public int mean = 600;
        public int stddev = 200;

        public RNGPropertySetter(ReflectedAccessor key) : base(key) {}

        protected override Double getValueToSet(DateTime now)
        {
            return mean + stddev*generator.NextDouble();
        }
    }

    [Serializable]
    public class TimeSeriesSetter : PropertySetter
    {
        TimeSeries timeSeries;

        public TimeSeriesSetter(TimeSeries timeSeries, ReflectedAccessor key) : base(key)
        {
            this.timeSeries = timeSeries;
        }

        protected override double getValueToSet(DateTime now)
        {
            return timeSeries[now];
        }
    }
}
