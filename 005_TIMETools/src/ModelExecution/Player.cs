/*
 * Replays recorded or supplied temporal data into model members: each registered ReflectedItem is
 * paired with a TemporalDataStore, and every setInputs call writes the store's value for the
 * requested time into the item. The play overloads register pairs through the base class's checked
 * assignment paths. Initialise builds a second, time-shifted map for items whose target implements
 * ITemporalOffset, and once that map is non-empty setInputs reads from it instead of the base map.
 * The fast-indexing path bypasses both maps and plays by integer index from the base class's
 * cache.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using TIME.DataTypes;
using TIME.Tools.Reflection;


namespace TIME.Tools.ModelExecution
{
    [Serializable]
    public class Player : PlayerRecorder, IPlayer
    {
        /// <summary>
        /// Returns the base class's items, which is a snapshot of the registered keys, so
        /// registering or removing items later does not change a collection already returned.
        /// </summary>
        public ICollection<ReflectedItem> playedItems { get
            {
                return items;
            } }
		
		/// <summary>
		/// Filled only by Initialise and read through getActiveTemporalDataStores; while empty,
		/// setInputs falls back to the base map.
		/// </summary>
		Dictionary<ReflectedItem, TemporalDataStore> offsetTemporalDataStores = new Dictionary<ReflectedItem, TemporalDataStore>();

        /// <summary>
        /// Must run after all play calls and before setInputs for offsets to take effect. Clearing
        /// first makes repeated calls rebuild the map from the current registrations instead of
        /// adding duplicates, which Dictionary.Add would reject by throwing.
        /// </summary>
        public void Initialise()
        {
            offsetTemporalDataStores.Clear();
            
            foreach (KeyValuePair<ReflectedItem, TemporalDataStore> entry in getKeyValuePairs())
            {
            	ReflectedItem reflectedItem = entry.Key;
            	
            	// Items whose target type does not implement ITemporalOffset are copied unchanged,
            	// so the map holds every registered item and can replace the base map wholesale.
            	if (!typeof(ITemporalOffset).IsAssignableFrom(reflectedItem.targetType()))
            	{
            		offsetTemporalDataStores.Add(reflectedItem, entry.Value);
            		continue;
            	}
            	
            	// Offset items must be ReflectedAccessor instances, because only those expose
            	// GetTemporalOffset; any other kind makes Initialise throw.
            	ReflectedAccessor ra = reflectedItem as ReflectedAccessor;
            	if (ra == null)
            	{
            		throw new Exception("Temporal offsets are only supported through ReflectedAccessor or inheriting classes");
            	}
            	
            	// Only a TimeSeriesStore exposes a TimeSeries that can be shifted, so any other
            	// store type for an offset item also throws.
            	TimeSeriesStore tds = entry.Value as TimeSeriesStore;
            	if (tds == null)
            	{
            		throw new Exception("Temporal offsets are only supported for TemporalDataStores of type TimeSeriesStore");
            	}
            	
            	// A shifted copy is built and the original series is left as it is. For example,
            	// with an offset of one day the copy's start is one day after the original series'
            	// start, and the original store stays in the base map.
            	TimeSeries tsCopy = tds.timeSeries.offsetPadded(tds.timeSeries.Start.Add(ra.GetTemporalOffset()));
            	TimeSeriesStore tdsCopy = new TimeSeriesStore(tsCopy);
            	offsetTemporalDataStores.Add(reflectedItem, tdsCopy);
            }
        }

        /// <summary>
        /// Uses tds[now, timeStepInSeconds], so the store can take the step length into account
        /// when choosing a value. Items registered after a non-empty Initialise are not played here
        /// until Initialise runs again.
        /// </summary>
        public void setInputs(DateTime now, double timeStepInSeconds)
        {        
            IEnumerable<KeyValuePair<ReflectedItem, TemporalDataStore>> pairs = getActiveTemporalDataStores();
            
            foreach (KeyValuePair<ReflectedItem, TemporalDataStore> entry in pairs)
            {
                ReflectedItem item = entry.Key;
                TemporalDataStore tds = entry.Value;
                item.itemValue = tds[now, timeStepInSeconds];
            }
        }

        /// <summary>
        /// Skips any item whose series is in unUsedTimeSeries, leaving that member's current value
        /// untouched for this step.
        /// </summary>
        public void setInputs(DateTime now, double timeStepInSeconds, List<TimeSeries> unUsedTimeSeries)
        {
            IEnumerable<KeyValuePair<ReflectedItem, TemporalDataStore>> pairs = getActiveTemporalDataStores();
            foreach (KeyValuePair<ReflectedItem, TemporalDataStore> entry in pairs)
            {
                ReflectedItem item = entry.Key;
                TemporalDataStore tds = entry.Value;
                // getTimeSeries reads the base map, so the match is against the series originally
                // played, not against an offset copy. It is null for stores that are not
                // TimeSeriesStore.
                TimeSeries ts = getTimeSeries(item);
                if (!unUsedTimeSeries.Contains(ts))
                {
                    item.itemValue = tds[now, timeStepInSeconds];
                }
            }
        }

        /// <summary>
        /// Looks up the value by time alone, without a step length.
        /// </summary>
        public void setInputs(DateTime now)
        {
            IEnumerable<KeyValuePair<ReflectedItem, TemporalDataStore>> pairs = getActiveTemporalDataStores();
            foreach (KeyValuePair<ReflectedItem, TemporalDataStore> entry in pairs)
            {
                ReflectedItem item = entry.Key;
                TemporalDataStore tds = entry.Value;
                item.itemValue = tds[now];
            }
        }
        
        /// <summary>
        /// Chooses between the two maps only on whether the offset map has entries.
        /// </summary>
        IEnumerable<KeyValuePair<ReflectedItem, TemporalDataStore>> getActiveTemporalDataStores()
        {
        	IEnumerable<KeyValuePair<ReflectedItem, TemporalDataStore>> pairs;
        	
         	if (offsetTemporalDataStores.Count > 0)
        	{
        		pairs = offsetTemporalDataStores;
        	}
        	else
        	{
        		pairs = getKeyValuePairs();
        	}

        	return pairs;
        }

        /// <summary>
        /// Applies one store to the same member on several target objects. Members that are neither
        /// fields nor properties are ignored without an error.
        /// </summary>
        void checkAndAssignPlayedTemporalDataStore(TemporalDataStore ts, MemberInfo member, object[] objects)
        {
            if (member is FieldInfo)
            {
                foreach (object o in objects)
                {
                    checkAndAssignTemporalDataStore(ts, (FieldInfo) member, o);
                }
                return;
            }
            if (member is PropertyInfo)
            {
                foreach (object o in objects)
                {
                    checkAndAssignTemporalDataStore(ts, (PropertyInfo) member, o);
                }
            }
        }

        /// <summary>
        /// Shares the same ReflectedItem and store references as this player. The offset map is not
        /// copied, so the copy needs its own Initialise before any offsets apply.
        /// </summary>
        public Player deepCopy()
        {
            Player copy = new Player();
            deepCopy(copy);
            return copy;
        }

        /// <summary>
        /// Plays the cached base-map stores at the given step index. This path never reads the
        /// offset copies made by Initialise.
        /// </summary>
        protected sealed override void performFastIndexingActionImpl(int index)
        {
       		FastPlayFromDataStores(index);
        }

        #region Main play functions

        /// <summary>
        /// Each TimeSeries overload wraps the series with TemporalDataStore.create and forwards to
        /// the matching TemporalDataStore overload.
        /// </summary>
        public void play(TimeSeries ts, string nameFieldOrProperty, object obj)
        {
            play(TemporalDataStore.create(ts), nameFieldOrProperty, obj);
        }

        public void play(TimeSeries ts, FieldInfo field, object obj)
        {
            play(TemporalDataStore.create(ts), field, obj);
        }

        public void play(TimeSeries ts, PropertyInfo property, object obj)
        {
            play(TemporalDataStore.create(ts), property, obj);
        }

        public void play(TimeSeries ts, FieldInfo field, object[] objects)
        {
            play(TemporalDataStore.create(ts), field, objects);
        }

        public void play(TimeSeries ts, PropertyInfo property, object[] objects)
        {
            play(TemporalDataStore.create(ts), property, objects);
        }

        public void play(TimeSeries ts, FieldInfo field, object obj, int index)
        {
            play(TemporalDataStore.create(ts), field, obj, index);
        }

        public void play(TimeSeries ts, PropertyInfo property, object obj, int index)
        {
            play(TemporalDataStore.create(ts), property, obj, index);
        }

        public void play(TimeSeries ts, ReflectedItem item)
        {
            play(TemporalDataStore.create(ts), item);
        }

        /// <summary>
        /// Registration by name or by member returns silently when the store, member or target is
        /// null, when the target's type does not declare the member, or when the store's instant
        /// type differs from the member's type.
        /// </summary>
        public void play(TemporalDataStore tds, string nameFieldOrProperty, object obj)
        {
            checkAndAssignTemporalDataStore(tds, nameFieldOrProperty, obj);
        }

        public void play(TemporalDataStore tds, FieldInfo field, object obj)
        {
            checkAndAssignTemporalDataStore(tds, field, obj);
        }

        public void play(TemporalDataStore tds, PropertyInfo property, object obj)
        {
            checkAndAssignTemporalDataStore(tds, property, obj);
        }

        public void play(TemporalDataStore tds, FieldInfo field, object[] objects)
        {
            checkAndAssignPlayedTemporalDataStore(tds, field, objects);
        }

        public void play(TemporalDataStore tds, PropertyInfo property, object[] objects)
        {
            checkAndAssignPlayedTemporalDataStore(tds, property, objects);
        }

        /// <summary>
        /// Plays into one element of an array member. The array check throws, but the store's type
        /// is not compared with the element type, and a negative index is ignored without an error.
        /// </summary>
        public void play(TemporalDataStore tds, FieldInfo field, object obj, int index)
        {
            if (!field.FieldType.IsArray)
            {
                throw new ArgumentException("The property must be an array for the index to index into it", "field");
            }
            checkAndAssignTemporalDataStore(tds, field, obj, index);
        }

        public void play(TemporalDataStore tds, PropertyInfo property, object obj, int index)
        {
            if (!property.PropertyType.IsArray)
            {
                throw new ArgumentException("The property must be an array for the index to index into it", "property");
            }
            checkAndAssignTemporalDataStore(tds, property, obj, index);
        }

        /// <summary>
        /// Registers the item directly through setItem, with none of the null, declaring-type or
        /// store-type checks.
        /// </summary>
        public void play(TemporalDataStore tds, ReflectedItem item)
        {
            setItem(item, tds);
        }

        #endregion
    }
}
