/*
 * Keeps a map from reflected model members (ReflectedItem) to TemporalDataStore objects, shared by
 * subclasses that either play values into members or record values from them. Items are added
 * through checked assignment methods that silently reject mismatches, and they are looked up by
 * creating equal ReflectedItem keys. Every add, remove or clear drops the fast-indexing cache and
 * raises OnChange. For fast runs, SetupFastIndexing turns the map into an array of
 * accessor/indexer pairs. Subclasses then drive that array through performFastIndexingActionImpl,
 * which calls FastPlayFromDataStores or FastRecordToDataStores.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TIME.DataTypes;
using TIME.Tools;
using TIME.Tools.Reflection;


namespace TIME.Tools.ModelExecution
{
    [Serializable]
    public abstract class PlayerRecorder : IFastIndexingSupport
    {
        /// <summary>
        /// Keyed by ReflectedItem, so lookups depend on ReflectedItem's equality and hash code: a
        /// newly created item for the same member and target must compare equal to the stored key.
        /// </summary>
        protected IDictionary<ReflectedItem, TemporalDataStore> temporalDataStores;

        /// <summary>
        /// Null until SetupFastIndexing builds it, and reset to null on every change. The fast play
        /// and record loops assume it has been built.
        /// </summary>
        private FastRecordingItemEntry[] cachedDataStores;

        protected PlayerRecorder()
        {
            temporalDataStores = new Dictionary<ReflectedItem, TemporalDataStore>();
        }

        public int id { get; set; }

        /// <summary>
        /// Copies the dictionary first, so the returned key collection is detached from later
        /// changes to the live map.
        /// </summary>
        public ICollection<ReflectedItem> items
        {
            get
            {
                Dictionary<ReflectedItem, TemporalDataStore> temp = new Dictionary<ReflectedItem, TemporalDataStore>(temporalDataStores);
                return temp.Keys;
            }
        }

        public int count
        {
            get
            {
                return temporalDataStores.Count;
            }
        }

        /// <summary>
        /// Raised from invalidateCache, so it fires once per added item, once per removed key and
        /// once per Clear.
        /// </summary>
        public event EventHandler OnChange;

        /// <summary>
        /// Uses the indexer, so registering an item that is already present replaces its store
        /// instead of throwing. The cache is dropped before the subclass hook runs.
        /// </summary>
        protected void setItem(ReflectedItem item, TemporalDataStore tds)
        {
            temporalDataStores[item] = tds;
            invalidateCache();
            onInternalAssignTemporalDataStore(tds, item);
        }

        protected bool isFieldOrProperty(MemberInfo mi)
        {
            return mi is FieldInfo || mi is PropertyInfo;
        }

        /// <summary>
        /// A null target always reports false. Otherwise an equal key is built from the member
        /// found by name and looked up in the map.
        /// </summary>
        protected bool contains(string nameFieldOrProperty, object obj)
        {
            if (obj == null)
            {
                return false;
            }
            MemberInfo mi = uniqueMember(nameFieldOrProperty, obj);
            ReflectedItem ri = ReflectedItem.NewItem(mi, obj);
            return containsItem(ri);
        }

        public bool containsItem(ReflectedItem ri)
        {
            return temporalDataStores.ContainsKey(ri);
        }

        public bool Contains(object target, MemberInfo member)
        {
            ReflectedItem ri = ReflectedItem.NewItem(member, target);
            return containsItem(ri);
        }

        public void reset()
        {
            Clear();
        }

        /// <summary>
        /// Calls notify on every registered store. Null values are skipped by the as-check.
        /// </summary>
        public void dataNotification()
        {
            TemporalDataStore tds;
            foreach (object o in temporalDataStores.Values)
            {
                tds = o as TemporalDataStore;
                if (tds != null) tds.notify();
            }
        }

        protected bool hasNullReference(TemporalDataStore tds, MemberInfo field, object obj)
        {
            if (field == null || obj == null || tds == null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// True when the member's declaring type is the object's runtime type or one of its bases,
        /// so an inherited member is accepted for a derived instance. Callers check obj for null
        /// first, because GetType would throw on null.
        /// </summary>
        protected bool consistent(MemberInfo mi, object obj)
        {
            return consistent(mi, obj.GetType());
        }

        protected bool consistent(MemberInfo mi, Type t)
        {
            return mi.DeclaringType.IsAssignableFrom(t);
        }

        /// <summary>
        /// Requires an exact type match: a store whose instant type is double is rejected for an
        /// int or float member, and a derived type does not count as a match.
        /// </summary>
        protected bool tdsCompatible(TemporalDataStore tds, MemberInfo mi)
        {
            Type targetType = null;
            if (mi is FieldInfo)
            {
                targetType = ((FieldInfo) mi).FieldType;
            }
            else if (mi is PropertyInfo)
            {
                targetType = ((PropertyInfo) mi).PropertyType;
            }
            if (tds.instantType == targetType)
            {
                return true;
            }
            return false;
        }

        protected MemberInfo uniqueMember(string nameFieldOrProperty, object obj)
        {
            return ModelTools.uniqueMember(nameFieldOrProperty, obj);
        }

        /// <summary>
        /// Reuses whatever findReflectedItem produces. Only when that is null does it build a
        /// ReflectedField or ReflectedProperty directly. Other member kinds give null.
        /// </summary>
        protected ReflectedItem createReflectedItem(MemberInfo mi, object o)
        {
            ReflectedItem candidate = findReflectedItem(mi, o);
            if (candidate != null)
            {
                return candidate;
            }
            if (mi is FieldInfo)
            {
                return new ReflectedField((FieldInfo) mi, o);
            }
            if (mi is PropertyInfo)
            {
                return new ReflectedProperty((PropertyInfo) mi, o);
            }
            return null;
        }

        protected void flagTimeSeries(bool flag, MemberInfo field, object obj)
        {
            ReflectedItem ri = findReflectedItem(field, obj);
            if (ri != null && temporalDataStores.ContainsKey(ri))
            {
                TemporalDataStore tds = temporalDataStores[ri];
                tds.flag = flag;
            }
        }

        /// <summary>
        /// Sets the flag on every registered item for this member, whatever its target object.
        /// </summary>
        protected void flagTimeSeries(bool flag, MemberInfo member)
        {
            ReflectedItem[] ri = findReflectedItems(member);
            foreach (ReflectedItem reflectedItem in ri)
            {
                TemporalDataStore tds = temporalDataStores[reflectedItem];
                tds.flag = flag;
            }
        }

        /// <summary>
        /// Gives the copy its own dictionary holding the same keys and store objects, so changing
        /// the stores' contents affects both. The cache, id and event handlers are not copied.
        /// </summary>
        protected void deepCopy(PlayerRecorder copy)
        {
            copy.temporalDataStores = new Dictionary<ReflectedItem, TemporalDataStore>(temporalDataStores);
        }
        
        protected IEnumerable<TemporalDataStore> getDataStores()
        {
            return temporalDataStores.Values;
        }

        protected IEnumerable<KeyValuePair<ReflectedItem, TemporalDataStore>> getKeyValuePairs()
        {
            return temporalDataStores;
        }

        protected bool containsKey(ReflectedItem item)
        {
            return temporalDataStores.ContainsKey(item);
        }
        
		#region Fast indexing
		
		/// <summary>
		/// Pairs a registered accessor with its store's fast indexer, so each step moves a value
		/// with one integer index instead of a date lookup.
		/// </summary>
		class FastRecordingItemEntry
		{
			public readonly ITimeSeriesFastIndexer FastAccessor;
			public readonly ReflectedAccessor ItemKey;
			
			public FastRecordingItemEntry(ReflectedAccessor itemKey, ITimeSeriesFastIndexer fastAccessor)
			{
				ItemKey = itemKey;
				FastAccessor = fastAccessor;
			}
			
			public void PlayToItem(int index)
			{
				ItemKey.itemValue = FastAccessor[index];
			}
			
			/// <summary>
			/// The unboxing cast needs itemValue to be a boxed double; any other value type throws
			/// InvalidCastException.
			/// </summary>
			public void RecordFromItem(int index)
			{
				FastAccessor[index] = (double)ItemKey.itemValue;
			}
			
			public void SetupFastIndexing(DateTime firstSimulationTime, TimeStep timeStep)
			{
				FastAccessor.InitialiseOffset(firstSimulationTime, timeStep);
			}
		}
		
		bool IFastIndexingSupport.SupportsFastIndexing
		{
			get
			{
				return supportsFastIndexing();
			}
		}
		
		/// <summary>
		/// Must be called after the last change to the map and before any fast-indexing action. It
		/// throws when any store, or the subclass's extra criteria, rules out fast indexing. Then
		/// it rebuilds the cache and aligns each indexer with the first simulation time and time
		/// step.
		/// </summary>
		void IFastIndexingSupport.SetupFastIndexing(DateTime firstSimulationTime, TimeStep timeStep)
		{
			if (!supportsFastIndexing())
			{
				throw new NotSupportedException("Fast time series indexing is not supported with the current data content");
			}
			
			cacheDataStores();
			
			for (int i = 0; i < cachedDataStores.Length; i++)
			{
				cachedDataStores[i].SetupFastIndexing(firstSimulationTime, timeStep);
			}
		}
		
		/// <summary>
		/// Casts every key to ReflectedAccessor, so a key of any other kind makes the build throw.
		/// </summary>
		void cacheDataStores()
		{
			List<FastRecordingItemEntry> entries = new List<FastRecordingItemEntry>();
			
			foreach (KeyValuePair<ReflectedItem, TemporalDataStore> entry in getKeyValuePairs())
			{
				entries.Add(new FastRecordingItemEntry((ReflectedAccessor) entry.Key, FastIndexingHelper.GetStoreAsFastIndexer(entry.Value)));
			} 
			
			cachedDataStores = entries.ToArray();
		}
		
		/// <summary>
		/// Fast indexing is used only if the helper accepts every registered store and the subclass
		/// hook also agrees.
		/// </summary>
		bool supportsFastIndexing()
		{			
			bool indexerSupport = FastIndexingHelper.SupportsFastIndexing(getDataStores());
			
			return indexerSupport && additionalFastIndexingCriteria();
		}
		
		/// <summary>
		/// Hook for subclasses to add conditions; by default it adds none.
		/// </summary>
		protected virtual bool additionalFastIndexingCriteria()
		{
			return true;
		}
		
		/// <summary>
		/// Any change to the map makes the cached pairs stale, so the cache is set to null and must
		/// be rebuilt through SetupFastIndexing.
		/// </summary>
		void invalidateCache()
		{
			cachedDataStores = null;
			if (OnChange != null) OnChange(this, EventArgs.Empty);
		}
		
		void IFastIndexingSupport.PerformFastIndexingAction(int index)
		{
			performFastIndexingActionImpl(index);
		}
		
		protected abstract void performFastIndexingActionImpl(int index);
		
		/// <summary>
		/// Copies each cached item's current value into its store at the given index. It is the
		/// recording counterpart of FastPlayFromDataStores.
		/// </summary>
		protected void FastRecordToDataStores(int index)
		{
			for (int i = 0; i < cachedDataStores.Length; i++)
			{
				cachedDataStores[i].RecordFromItem(index);
			}
		}
		
		protected void FastPlayFromDataStores(int index)
		{
			for (int i = 0; i < cachedDataStores.Length; i++)
			{
				cachedDataStores[i].PlayToItem(index);
			}
		}
		
		#endregion
		
        public TimeSeries getTimeSeries(string memberName, object obj)
        {
            MemberInfo mi = uniqueMember(memberName, obj);
            return getTimeSeries(mi, obj);
        }

        /// <summary>
        /// Collects the series of each item whose store is a TimeSeriesStore. Items with other
        /// store types are left out, so the array can be shorter than count.
        /// </summary>
        public TimeSeries[] getTimeSeries()
        {
            List<TimeSeries> list = new List<TimeSeries>();
            TimeSeries ts;
            foreach (ReflectedItem item in temporalDataStores.Keys)
            {
                ts = getTimeSeries(item);
                if (ts != null)
                {
                    list.Add(ts);
                }
            }
            return list.ToArray();
        }

        public TimeSeries getTimeSeries(MemberInfo member, object obj)
        {
            ReflectedItem item = findReflectedItem(member, obj);
            if (item != null)
            {
                return getTimeSeries(item);
            }
            return null;
        }

        /// <summary>
        /// Returns the store's Newcopy rather than the stored series. It is null when the item is
        /// absent or its store is not a TimeSeriesStore.
        /// </summary>
        public TimeSeries getNewInstanceOfTimeSeries(MemberInfo member, object obj)
        {
            ReflectedItem item = findReflectedItem(member, obj);
            if (item != null)
            {
                return getNewInstanceOfTimeSeries(item);
            }
            return null;
        }

        public TimeSeries getNewInstanceOfTimeSeries(ReflectedItem item)
        {
            TemporalDataStore tds = getDataStore(item);
            TimeSeriesStore tss = tds as TimeSeriesStore;
            if (tss != null)
            {
                return (TimeSeries) tss.Newcopy;
            }
            return null;
        }

        /// <summary>
        /// Returns the live stored series, not a copy. It is null when the item is not registered,
        /// because the as-cast of a null store gives null.
        /// </summary>
        public TimeSeries getTimeSeries(ReflectedItem item)
        {
            TemporalDataStore tdo = getDataStore(item);
            TimeSeriesStore tso = tdo as TimeSeriesStore;
            if (tso != null)
            {
                return (TimeSeries) tso.store;
            }
            return null;
        }

        public TemporalDataStore getDataStore(string memberName, object obj)
        {
            MemberInfo mi = uniqueMember(memberName, obj);
            return getDataStore(mi, obj);
        }

        public TemporalDataStore getDataStore(MemberInfo member, object obj)
        {
            ReflectedItem item = findReflectedItem(member, obj);
            if (item != null)
            {
                return getDataStore(item);
            }
            return null;
        }

        /// <summary>
        /// Returns null for an unregistered item instead of throwing KeyNotFoundException.
        /// </summary>
        public TemporalDataStore getDataStore(ReflectedItem item)
        {
            if (temporalDataStores.ContainsKey(item))
            {
                return temporalDataStores[item];
            }
            return null;
        }

        protected void checkAndAssignTemporalDataStore(TemporalDataStore tds, FieldInfo field, object obj)
        {
            internalCheckAndAssignTemporalDataStore(tds, field, obj);
        }

        protected void checkAndAssignTemporalDataStore(TemporalDataStore tds, MemberInfo member, object obj, int index)
        {
            internalCheckAndAssignTemporalDataStore(tds, member, obj, index);
        }

        /// <summary>
        /// The member is resolved by name first. A name that resolves to something other than a
        /// field or property throws; every other rejection below stays silent.
        /// </summary>
        protected void checkAndAssignTemporalDataStore(TemporalDataStore tds, string nameFieldOrProperty, object obj)
        {
            MemberInfo member = uniqueMember(nameFieldOrProperty, obj);
            if (member is FieldInfo || member is PropertyInfo)
            {
                internalCheckAndAssignTemporalDataStore(tds, member, obj);
                return;
            }
            throw new Exception("Member matching name must be either a Field or a Property");
        }

        protected void checkAndAssignTemporalDataStore(TemporalDataStore tds, PropertyInfo property, object obj)
        {
            internalCheckAndAssignTemporalDataStore(tds, property, obj);
        }

        /// <summary>
        /// The three checks return without an error, so a rejected assignment leaves the map
        /// unchanged and raises no event. Callers that need to know can test with containsItem
        /// afterwards.
        /// </summary>
        void internalCheckAndAssignTemporalDataStore(TemporalDataStore tds, MemberInfo member, object obj)
        {
            if (hasNullReference(tds, member, obj))
            {
                return;
            }
            if (!consistent(member, obj))
            {
                return;
            }
            if (!tdsCompatible(tds, member))
            {
                return;
            }
            setItem(createReflectedItem(member, obj), tds);
        }
        
        protected virtual void onInternalAssignTemporalDataStore(TemporalDataStore tds, ReflectedItem reflectedItem)
        {
        }

        /// <summary>
        /// Wraps the member's item in an IndexedReflectedItem so that each array element is a
        /// separate key. Store type is not checked here, and only negative indexes are rejected.
        /// </summary>
        void internalCheckAndAssignTemporalDataStore(TemporalDataStore tds, MemberInfo member, object obj, int index)
        {
            if (hasNullReference(tds, member, obj))
            {
                return;
            }
            if (!consistent(member, obj))
            {
                return;
            }
            if (index < 0)
            {
                return;
            }
            ReflectedItem arrayItem = createReflectedItem(member, obj);
            IndexedReflectedItem aux = new IndexedReflectedItem(arrayItem, index);
            setItem(aux, tds);
        }

        protected void remove(FieldInfo field, object obj)
        {
            remove(findReflectedItem(field, obj));
        }

        protected void remove(FieldInfo field)
        {
            ReflectedItem[] ri = findReflectedItems(field);
            foreach (ReflectedItem reflectedItem in ri)
            {
                remove(reflectedItem);
            }
        }

        protected void remove(PropertyInfo property, object obj)
        {
            remove(findReflectedItem(property, obj));
        }

        public void remove(string nameFieldOrProperty, object obj)
        {
            MemberInfo m = uniqueMember(nameFieldOrProperty, obj);
            remove(findReflectedItem(m, obj));
        }

        /// <summary>
        /// Removes every item at once. Unlike remove, it does not reset the members' values.
        /// </summary>
        public void Clear()
        {
            temporalDataStores.Clear();
            invalidateCache();
        }
        
        /// <summary>
        /// An absent key changes nothing and raises no event.
        /// </summary>
        public void remove(ReflectedItem key)
        {
            if (temporalDataStores.ContainsKey(key))
            {
                removeFromDataStore(key);
                invalidateCache();
            }
        }

        /// <summary>
        /// Works on a copy of the keys, because removing entries while enumerating the live key
        /// collection would invalidate the enumerator. Targets are matched by reference, and each
        /// match raises OnChange separately.
        /// </summary>
        public void remove(object obj)
        {
            ReflectedItem[] keys = new ReflectedItem[temporalDataStores.Keys.Count];
            temporalDataStores.Keys.CopyTo(keys, 0);
            ReflectedAccessor prop;
            for (int i = 0; i < keys.Length; i++)
            {
                prop = keys[i] as ReflectedAccessor;
                if (prop != null && prop.TargetObject == obj)
                {
                    remove(prop);
                }
            }
        }

        /// <summary>
        /// Same key-copying approach, matching targets with the list's own Contains. Items without
        /// a target object are skipped.
        /// </summary>
        public void remove(IList objects)
        {
            ReflectedItem[] keys = new ReflectedItem[temporalDataStores.Keys.Count];
            temporalDataStores.Keys.CopyTo(keys, 0);
            ReflectedAccessor prop;
            for (int i = 0; i < keys.Length; i++)
            {
                prop = keys[i] as ReflectedAccessor;
                if (prop != null)
                {
                    object o = prop.TargetObject;
                    if (o != null && objects.Contains(o))
                    {
                        remove(prop);
                    }
                }
            }
        }

        protected void remove(PropertyInfo property)
        {
            ReflectedItem[] keys = findReflectedItems(property);
            foreach (ReflectedItem reflectedItem in keys)
            {
                remove(reflectedItem);
            }
        }

        /// <summary>
        /// After removal, a double-typed member is set to 0.0 so it does not keep the last played
        /// value. Members of other types keep their current value.
        /// </summary>
        void removeFromDataStore(ReflectedItem key)
        {
            if (temporalDataStores != null && temporalDataStores.ContainsKey(key))
            {
                temporalDataStores.Remove(key);
                if (key.itemType == typeof (double))
                {
                    key.itemValue = 0.0;
                }
            }
        }

        /// <summary>
        /// A linear scan matching both the FieldInfo and the target object by reference.
        /// </summary>
        protected ReflectedItem findReflectedField(FieldInfo fi, object o)
        {
            foreach (ReflectedItem item in temporalDataStores.Keys)
            {
                if (item is ReflectedField)
                {
                    ReflectedField field = (ReflectedField) item;
                    if (field.field == fi && field.TargetObject == o)
                    {
                        return field;
                    }
                }
            }
            return null;
        }

        protected ReflectedItem findReflectedProperty(PropertyInfo pi, object o)
        {
            foreach (ReflectedItem item in temporalDataStores.Keys)
            {
                if (item is ReflectedProperty)
                {
                    ReflectedProperty property = (ReflectedProperty) item;
                    if (property.property == pi && property.TargetObject == o)
                    {
                        return property;
                    }
                }
            }
            return null;
        }


        /// <summary>
        /// Creates a new key from the member and object rather than searching the map. Lookups with
        /// it work through key equality.
        /// </summary>
        protected ReflectedItem findReflectedItem(MemberInfo member, object obj)
        {
            return ReflectedItem.NewItem(member, obj);
        }

        /// <summary>
        /// Collects every registered item for a member across all targets. Members that are neither
        /// fields nor properties give null, not an empty array.
        /// </summary>
        protected ReflectedItem[] findReflectedItems(MemberInfo mi)
        {
            if (mi is PropertyInfo)
            {
                return findReflectedProperties((PropertyInfo) mi);
            }
            if (mi is FieldInfo)
            {
                return findReflectedFields((FieldInfo) mi);
            }
            return null;
        }

        protected ReflectedItem[] findReflectedProperties(PropertyInfo pi)
        {
            List<ReflectedItem> items = new List<ReflectedItem>();
            foreach (ReflectedItem item in temporalDataStores.Keys)
            {
                if (item is ReflectedProperty)
                {
                    ReflectedProperty property = (ReflectedProperty) item;
                    if (property.property == pi)
                    {
                        items.Add(item);
                    }
                }
            }
            return items.ToArray();
        }

        protected ReflectedItem[] findReflectedFields(FieldInfo fi)
        {
            List<ReflectedItem> items = new List<ReflectedItem>();
            foreach (ReflectedItem item in temporalDataStores.Keys)
            {
                if (item is ReflectedField)
                {
                    ReflectedField field = (ReflectedField) item;
                    if (field.field == fi)
                    {
                        items.Add(item);
                    }
                }
            }
            return items.ToArray();
        }
    }
}
