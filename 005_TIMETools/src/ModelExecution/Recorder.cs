using TIME.Tools.Reflection;
using System;
using System.Reflection;
using System.Collections.Generic;
using TIME.DataTypes;
using TIME.Core;
using TIME.Core.Metadata;

namespace TIME.Tools.ModelExecution
{
    /// <summary>
    /// A Recorder object contains all the routines and data structures to record properties
    /// </summary>
    [Serializable]
    public class Recorder : PlayerRecorder, IRecorder
    {
        List<IDataManagementItem> dataManagementItems;

        public Recorder() : base() 
        {
            dataManagementItems = new List<IDataManagementItem>();
        }

        #region IRecorder Members
        /// <summary>
        /// Adds the item to the data management items
        /// </summary>
        public void record(IDataManagementItem dmi)
        {
            dataManagementItems.Add(dmi);
        }

        override protected bool additionalFastIndexingCriteria()
        {
            return dataManagementItems.Count == 0;
        }

        public void recordValues(DateTime Now)
        {
            ReflectedItem ri;
            TemporalDataStore tds;
            foreach (KeyValuePair<ReflectedItem, TemporalDataStore> item in getKeyValuePairs())
            {
                ri = item.Key;
                tds = item.Value;
                if ( tds.flag == true)
                    tds[Now] = ri.itemValue;
            }
            foreach (IDataManagementItem dmi in dataManagementItems)
                dmi.recordValues(Now);
        }

        public void initTimeSeries(DateTime start, DateTime end, TimeStep tStep)
        {
            foreach (TemporalDataStore tss in getDataStores())
            {
                if (tss.flag == true)
                    tss.initialise(start, end, tStep);
            }
            foreach (IDataManagementItem dmi in dataManagementItems)
                dmi.initialiseDataStores(start, end, tStep);
        }

        public void record(TimeSeries ts, FieldInfo field, object obj)
        {
            record(TemporalDataStore.create(ts), field, obj);
        }

        public void record(TimeSeries ts, PropertyInfo property, object obj)
        {
            record(TemporalDataStore.create(ts), property, obj);
        }

        public void record(TimeSeries ts, ReflectedAccessor key)
        {
            setItem(key, TemporalDataStore.create(ts));
        }

        /// <summary>
        /// Associate the TimeSeries with the double field/property, or with the double at the end
        /// of the index.
        /// </summary>
        /// <param name="nameFieldOrProperty">the field or property to monitor</param>
        /// <param name="obj">object of which the properties is a member of</param>
        public void record(TimeSeries timeSeries, string nameFieldOrProperty, Object obj)
        {
            record(TemporalDataStore.create(timeSeries), nameFieldOrProperty, obj);
        }

        public void record(TemporalDataStore tds, FieldInfo field, object obj)
        {
            checkAndAssignTemporalDataStore(tds, field, obj);
        }

        public void record(TemporalDataStore tds, PropertyInfo property, object obj)
        {
            checkAndAssignTemporalDataStore(tds, property, obj);
        }

        public void record(TemporalDataStore TemporalDataStore, string nameFieldOrProperty, Object obj)
        {
            checkAndAssignTemporalDataStore(TemporalDataStore, nameFieldOrProperty, obj);
        }

        /// <summary>
        /// Create time series and associate it with the field
        /// </summary>
        public TimeSeries record(FieldInfo field, object obj)
        {
            TimeSeries ts = new TimeSeries();
            TemporalDataStore tds = TemporalDataStore.create(ts);
            if (!tdsCompatible(tds, field))
                throw (new Exception("Cannot record TimeSeries from field " + field.Name));
            checkAndAssignTemporalDataStore(tds, field, obj);
            return ts;
        }

        /// <summary>
        /// Create time series and associate it with the property
        /// </summary>
        public TimeSeries record(PropertyInfo property, object obj)
        {
            TimeSeries ts = new TimeSeries();
            TemporalDataStore tds = TemporalDataStore.create(ts);
            if (!tdsCompatible(tds, property))
                throw (new Exception("Cannot record TimeSeries from Property " + property.Name));
            checkAndAssignTemporalDataStore(tds, property, obj);
            return ts;
        }

        /// <summary>
        /// Associate the TimeSeries with the double field/property, or field/property at the end
        /// </summary>
        public TimeSeries record(string nameFieldOrProperty, object obj)
        {
            TimeSeries ts = new TimeSeries();
            checkAndAssignTemporalDataStore(TemporalDataStore.create(ts), nameFieldOrProperty, obj);
            return ts;
        }


        public TimeSeries record(ReflectedItem item)
        {
            return record(new TimeSeries(), item);
        }

        // maps any TS to an item
        public TimeSeries record(TimeSeries ts, ReflectedItem item)
        {
            if (item != null && !containsKey(item)) // do not overrite
            {
                TimeSeriesStore tss = new TimeSeriesStore(ts);
                setItem(item, tss);
            }
            return ts;
        }


        /// <summary>
        /// Tells if recorder is recording the property by nameFieldOrProperty chain
        /// </summary>
        public bool isRecording(string nameFieldOrProperty, object obj)
        {
            return contains(nameFieldOrProperty, obj);
        }

        public bool isRecording(ReflectedItem item)
        {
            return containsKey(item);
        }

        /// <summary>
        /// Stop recording the property, if possible
        /// </summary>
        public void removeRecording(ReflectedItem item)
        {
            if ((item != null)
                & containsKey(item))
            {
                remove(item);
            }
        }

        /// <summary>
        /// Stop recording the IDataManagementItem, if possible
        /// </summary>
        public void removeRecording(IDataManagementItem itemRecorder)
        {
            if (dataManagementItems.Contains(itemRecorder))
                dataManagementItems.Remove(itemRecorder);
        }

        public IDataManagementItem[] GetAllItemRecorders()
        {
            return dataManagementItems.ToArray();
        }

        /// <summary>
        /// Set the series to silence mode
        /// </summary>
        public void setSeriesSilence(bool silence)
        {
            foreach (TemporalDataStore store in this.getDataStores())
            {
                store.silence = silence;
            }
        }

        public Recorder deepCopy()
        {
            TemporalDataStore dStore;
            Recorder r = new Recorder(); // let's make a copy of the recorder
            deepCopy(r); // this will add the player recorders
            r.Clear(); // no recordings (this also clears the player)
            foreach (KeyValuePair<ReflectedItem, TemporalDataStore> item in this.getKeyValuePairs())
            {
                if (item.Value != null)
                {
                    dStore = TemporalDataStore.create(item.Value.store.copy());
                    r.setItem(item.Key, dStore);
                }
                else
                {
                    throw (new Exception("Recorder not recording into object of type TIME.Data"));
                }
            }
            return r;
        }

        override protected void onInternalAssignTemporalDataStore(TemporalDataStore tds, ReflectedItem reflectedItem)
        {
            if (tds != null && tds.store != null && reflectedItem != null)
            {
                tds.store.units = CalculationUnitsAttribute.ExpectedUnits(reflectedItem.provider);
            }
        }

        #endregion

        protected sealed override void performFastIndexingActionImpl(int index)
        {
            this.FastRecordToDataStores(index); //template method pattern with separate self and template methods
        }

        public void enableRecording(FieldInfo field)
        {
            flagTimeSeries(true, field);
        }

        public void enableRecording(FieldInfo field, object obj)
        {
            flagTimeSeries(true, field, obj);
        }

        public void enableRecording(PropertyInfo property)
        {
            flagTimeSeries(true, property);
        }

        public void enableRecording(PropertyInfo property, object obj)
        {
            flagTimeSeries(true, property, obj);
        }

        public void disableRecording(FieldInfo field)
        {
            flagTimeSeries(false, field);
        }

        public void disableRecording(FieldInfo field, object obj)
        {
            flagTimeSeries(false, field, obj);
        }

        public void disableRecording(PropertyInfo property)
        {
            flagTimeSeries(false, property);
        }

        public void disableRecording(PropertyInfo property, object obj)
        {
            flagTimeSeries(false, property, obj);
        }

    }
}
